/*
 * Holds one level row of wall data with six int fields. FillByDb copies them from a db_wall.
 * Serialize and DeSerialize stream the fields in a single fixed order that both methods must keep.
 */
using System;
using System.IO;
using AutoGenerate.Type;
using AutoGenerate.DataParserHelper;

namespace AutoGenerate.Data
{
  [Serializable]
  public class WallProperty : PropertyBase
  {
    public int Level;

    public int Hitpoints;

    public int UpgradingCostGold;

    public int UpgradingTime;

    public int MainBuildingLv;

    public int Exp;

    public WallProperty()
    {
    }

    public void FillByDb(AutoGenerate.DbClass.db_base data)
    {
      // tbl is null when data is null or not a db_wall, and the first copy then throws
      // NullReferenceException.
      AutoGenerate.DbClass.db_wall tbl = data as AutoGenerate.DbClass.db_wall;
       this.Level = tbl.Level;
       this.Hitpoints = tbl.Hitpoints;
       this.UpgradingCostGold = tbl.UpgradingCostGold;
       this.UpgradingTime = tbl.UpgradingTime;
       this.MainBuildingLv = tbl.MainBuildingLv;
       this.Exp = tbl.Exp;
    }

    public override void Serialize(MemoryStream stream)
    {
      RecordHelper.WriteInt(stream, Level);
      RecordHelper.WriteInt(stream, Hitpoints);
      RecordHelper.WriteInt(stream, UpgradingCostGold);
      RecordHelper.WriteInt(stream, UpgradingTime);
      RecordHelper.WriteInt(stream, MainBuildingLv);
      RecordHelper.WriteInt(stream, Exp);
    }

    public override void DeSerialize(MemoryStream stream)
    {
      // Each ReadInt takes the next value Serialize wrote, so the field order here must stay
      // identical to Serialize's.
      Level = RecordHelper.ReadInt(stream);
      Hitpoints = RecordHelper.ReadInt(stream);
      UpgradingCostGold = RecordHelper.ReadInt(stream);
      UpgradingTime = RecordHelper.ReadInt(stream);
      MainBuildingLv = RecordHelper.ReadInt(stream);
      Exp = RecordHelper.ReadInt(stream);
    }

  }
}
