/*
 * Holds one level row of VIP effect settings. FillByDb copies a db_vipAffectContent row into the
 * nine public fields. Serialize writes them through RecordHelper as an unlabeled mix of ints and
 * floats, and DeSerialize reads them back. Both stream methods must list the fields in the same
 * order with the same int or float call at each position, or every later value is misread.
 */
using System;
using System.IO;
using AutoGenerate.Type;
using AutoGenerate.DataParserHelper;

namespace AutoGenerate.Data
{
  [Serializable]
  public class VipAffectContent : PropertyBase
  {
    public int Level;

    public int Points;

    public float HeroPvpExpEnhance;

    public int HeroPvpExpEnhanceNumPerDay;

    public int LuckyEnhance;

    public float LootAmountEnhance;

    public int LootAmountEnhanceNumPerDay;

    public int BonusPointsForLoginPerDay;

    public int PenaltyPointsForExpirePerDay;

    public VipAffectContent()
    {
    }

    public void FillByDb(AutoGenerate.DbClass.db_base data)
    {
      // The as cast leaves tbl null for null input or for any other db_base subtype, and the first
      // assignment then throws NullReferenceException.
      AutoGenerate.DbClass.db_vipAffectContent tbl = data as AutoGenerate.DbClass.db_vipAffectContent;
       this.Level = tbl.Level;
       this.Points = tbl.Points;
       this.HeroPvpExpEnhance = tbl.HeroPvpExpEnhance;
       this.HeroPvpExpEnhanceNumPerDay = tbl.HeroPvpExpEnhanceNumPerDay;
       this.LuckyEnhance = tbl.LuckyEnhance;
       this.LootAmountEnhance = tbl.LootAmountEnhance;
       this.LootAmountEnhanceNumPerDay = tbl.LootAmountEnhanceNumPerDay;
       this.BonusPointsForLoginPerDay = tbl.BonusPointsForLoginPerDay;
       this.PenaltyPointsForExpirePerDay = tbl.PenaltyPointsForExpirePerDay;
    }

    public override void Serialize(MemoryStream stream)
    {
      RecordHelper.WriteInt(stream, Level);
      RecordHelper.WriteInt(stream, Points);
      // The floats sit third and sixth, HeroPvpExpEnhance and LootAmountEnhance; the other seven
      // values are ints, and DeSerialize must use ReadFloat at exactly these two positions.
      RecordHelper.WriteFloat(stream, HeroPvpExpEnhance);
      RecordHelper.WriteInt(stream, HeroPvpExpEnhanceNumPerDay);
      RecordHelper.WriteInt(stream, LuckyEnhance);
      RecordHelper.WriteFloat(stream, LootAmountEnhance);
      RecordHelper.WriteInt(stream, LootAmountEnhanceNumPerDay);
      RecordHelper.WriteInt(stream, BonusPointsForLoginPerDay);
      RecordHelper.WriteInt(stream, PenaltyPointsForExpirePerDay);
    }

    public override void DeSerialize(MemoryStream stream)
    {
      // This order mirrors Serialize exactly; it is the only thing that links each stored value to
      // its field.
      Level = RecordHelper.ReadInt(stream);
      Points = RecordHelper.ReadInt(stream);
      HeroPvpExpEnhance = RecordHelper.ReadFloat(stream);
      HeroPvpExpEnhanceNumPerDay = RecordHelper.ReadInt(stream);
      LuckyEnhance = RecordHelper.ReadInt(stream);
      LootAmountEnhance = RecordHelper.ReadFloat(stream);
      LootAmountEnhanceNumPerDay = RecordHelper.ReadInt(stream);
      BonusPointsForLoginPerDay = RecordHelper.ReadInt(stream);
      PenaltyPointsForExpirePerDay = RecordHelper.ReadInt(stream);
    }

  }
}
