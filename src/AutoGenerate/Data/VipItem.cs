/*
 * Holds one VIP item row with six int fields. FillByDb copies them from a db_vipItem, and
 * Serialize and DeSerialize stream them in one fixed order, with Id first.
 */
using System;
using System.IO;
using AutoGenerate.Type;
using AutoGenerate.DataParserHelper;

namespace AutoGenerate.Data
{
  [Serializable]
  public class VipItem : PropertyBase
  {
    public int Id;

    public int PeriodDay;

    public int Cost;

    public int BackCrystalPerDay;

    public int BackCycleDay;

    public int BonusPointsForBought;

    public VipItem()
    {
    }

    public void FillByDb(AutoGenerate.DbClass.db_base data)
    {
      // A null argument or another db_base subtype leaves tbl null, and the next line then throws
      // NullReferenceException.
      AutoGenerate.DbClass.db_vipItem tbl = data as AutoGenerate.DbClass.db_vipItem;
       this.Id = tbl.Id;
       this.PeriodDay = tbl.PeriodDay;
       this.Cost = tbl.Cost;
       this.BackCrystalPerDay = tbl.BackCrystalPerDay;
       this.BackCycleDay = tbl.BackCycleDay;
       this.BonusPointsForBought = tbl.BonusPointsForBought;
    }

    public override void Serialize(MemoryStream stream)
    {
      RecordHelper.WriteInt(stream, Id);
      RecordHelper.WriteInt(stream, PeriodDay);
      RecordHelper.WriteInt(stream, Cost);
      RecordHelper.WriteInt(stream, BackCrystalPerDay);
      RecordHelper.WriteInt(stream, BackCycleDay);
      RecordHelper.WriteInt(stream, BonusPointsForBought);
    }

    public override void DeSerialize(MemoryStream stream)
    {
      // Read order matches the write order in Serialize; the stream has no tags, so a change to
      // one method must be made in both.
      Id = RecordHelper.ReadInt(stream);
      PeriodDay = RecordHelper.ReadInt(stream);
      Cost = RecordHelper.ReadInt(stream);
      BackCrystalPerDay = RecordHelper.ReadInt(stream);
      BackCycleDay = RecordHelper.ReadInt(stream);
      BonusPointsForBought = RecordHelper.ReadInt(stream);
    }

  }
}
