/*
 * Holds one level row of worker shack data with six int fields, including a crystal upgrade cost.
 * FillByDb copies them from a db_worker_shack, and Serialize and DeSerialize stream them in one
 * shared fixed order.
 */
using System;
using System.IO;
using AutoGenerate.Type;
using AutoGenerate.DataParserHelper;

namespace AutoGenerate.Data
{
  [Serializable]
  public class WorkerShackProperty : PropertyBase
  {
    public int Level;

    public int Hitpoints;

    public int UpgradingCostCrystal;

    public int UpgradingTime;

    public int MainBuildingLv;

    public int Exp;

    public WorkerShackProperty()
    {
    }

    public void FillByDb(AutoGenerate.DbClass.db_base data)
    {
      // If data is null or not a db_worker_shack, the as cast gives null and the next line throws
      // NullReferenceException.
      AutoGenerate.DbClass.db_worker_shack tbl = data as AutoGenerate.DbClass.db_worker_shack;
       this.Level = tbl.Level;
       this.Hitpoints = tbl.Hitpoints;
       this.UpgradingCostCrystal = tbl.UpgradingCostCrystal;
       this.UpgradingTime = tbl.UpgradingTime;
       this.MainBuildingLv = tbl.MainBuildingLv;
       this.Exp = tbl.Exp;
    }

    public override void Serialize(MemoryStream stream)
    {
      RecordHelper.WriteInt(stream, Level);
      RecordHelper.WriteInt(stream, Hitpoints);
      RecordHelper.WriteInt(stream, UpgradingCostCrystal);
      RecordHelper.WriteInt(stream, UpgradingTime);
      RecordHelper.WriteInt(stream, MainBuildingLv);
      RecordHelper.WriteInt(stream, Exp);
    }

    public override void DeSerialize(MemoryStream stream)
    {
      // The stream has no field markers, so these reads must follow the same sequence as the
      // writes in Serialize.
      Level = RecordHelper.ReadInt(stream);
      Hitpoints = RecordHelper.ReadInt(stream);
      UpgradingCostCrystal = RecordHelper.ReadInt(stream);
      UpgradingTime = RecordHelper.ReadInt(stream);
      MainBuildingLv = RecordHelper.ReadInt(stream);
      Exp = RecordHelper.ReadInt(stream);
    }

  }
}
