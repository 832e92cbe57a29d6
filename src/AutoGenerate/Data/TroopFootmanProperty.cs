/*
 * Holds one level row of footman troop stats. FillByDb fills the public fields from a
 * db_troop_footman row. Serialize and DeSerialize move the same nine values to and from a stream
 * as an unlabeled sequence. Because nothing in the stream marks where a field begins, the write
 * order and the read order must stay identical.
 */
using System;
using System.IO;
using AutoGenerate.Type;
using AutoGenerate.DataParserHelper;

namespace AutoGenerate.Data
{
  [Serializable]
  public class TroopFootmanProperty : PropertyBase
  {
    public int Level;

    public int Life;

    public int Dps;

    public int DamagePerAttack;

    public float AttackPerSecond;

    public int TrainingCost;

    public int ResearchCost;

    public int LaboratoryLevelRequired;

    public int ResearchTime;

    public TroopFootmanProperty()
    {
    }

    public void FillByDb(AutoGenerate.DbClass.db_base data)
    {
      // A null argument or a row of another db_base subtype makes tbl null, and the first
      // assignment below then throws NullReferenceException.
      AutoGenerate.DbClass.db_troop_footman tbl = data as AutoGenerate.DbClass.db_troop_footman;
       this.Level = tbl.Level;
       this.Life = tbl.Life;
       this.Dps = tbl.Dps;
       this.DamagePerAttack = tbl.DamagePerAttack;
       this.AttackPerSecond = tbl.AttackPerSecond;
       this.TrainingCost = tbl.TrainingCost;
       this.ResearchCost = tbl.ResearchCost;
       this.LaboratoryLevelRequired = tbl.LaboratoryLevelRequired;
       this.ResearchTime = tbl.ResearchTime;
    }

    public override void Serialize(MemoryStream stream)
    {
      RecordHelper.WriteInt(stream, Level);
      RecordHelper.WriteInt(stream, Life);
      RecordHelper.WriteInt(stream, Dps);
      RecordHelper.WriteInt(stream, DamagePerAttack);
      // This is the single float in the record, written with WriteFloat between the int fields, so
      // its slot is fifth in both methods.
      RecordHelper.WriteFloat(stream, AttackPerSecond);
      RecordHelper.WriteInt(stream, TrainingCost);
      RecordHelper.WriteInt(stream, ResearchCost);
      RecordHelper.WriteInt(stream, LaboratoryLevelRequired);
      RecordHelper.WriteInt(stream, ResearchTime);
    }

    public override void DeSerialize(MemoryStream stream)
    {
      // Values come back in the same order Serialize wrote them; adding or moving a field in only
      // one method misaligns the rest.
      Level = RecordHelper.ReadInt(stream);
      Life = RecordHelper.ReadInt(stream);
      Dps = RecordHelper.ReadInt(stream);
      DamagePerAttack = RecordHelper.ReadInt(stream);
      AttackPerSecond = RecordHelper.ReadFloat(stream);
      TrainingCost = RecordHelper.ReadInt(stream);
      ResearchCost = RecordHelper.ReadInt(stream);
      LaboratoryLevelRequired = RecordHelper.ReadInt(stream);
      ResearchTime = RecordHelper.ReadInt(stream);
    }

  }
}
