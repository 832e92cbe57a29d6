/*
 * Holds one level's stats for a bomb troop as public fields: life, damage, attack rate, training
 * and research cost, laboratory level and research time. FillByDb copies all nine from a
 * db_troop_bomb row. Serialize and DeSerialize move them through a MemoryStream via RecordHelper
 * in one fixed order, so both methods must change together. The layout matches the aircraft troop
 * record field for field.
 */
using System.IO;
using System;

namespace AutoGenerate.Data
{
		/// <summary>
		/// The attribute lets the runtime serialize the public fields. The stream format below is
		/// written out field by field and does not depend on it.
		/// </summary>
		[Serializable]
    public class TroopBombProperty : PropertyBase
    {
        //炸弹部分级别
        public int Level;
        //炸弹部分生命力
        public int Life;
        //每秒伤害
        public int Dps;
        //每个攻击伤害
        public int DamagePerAttack;
        //每秒攻击
        public float AttackPerSecond;
        //炸弹部分训练成本
        public int TrainingCost;
        //炸弹部分研究成本
        public int ResearchCost;
        //炸弹部分实验室所需级别
        public int LaboratoryLevelRequired;
        //炸弹部分研究时间
        public int ResearchTime;
        /// <summary>
        /// Until a fill or read runs, every field keeps its default: 0 or 0f.
        /// </summary>
        public TroopBombProperty()
        {
        }

        //填装属性数据
        public void FillByDb(AutoGenerate.DbClass.db_base data)
        {
            // Any argument that is not a db_troop_bomb makes src null, and the first member access
            // below then throws a NullReferenceException.
            var src = data as AutoGenerate.DbClass.db_troop_bomb;
            Level = src.Level;
            Life = src.Life;
            Dps = src.Dps;
            DamagePerAttack = src.DamagePerAttack;
            AttackPerSecond = src.AttackPerSecond;
            TrainingCost = src.TrainingCost;
            ResearchCost = src.ResearchCost;
            LaboratoryLevelRequired = src.LaboratoryLevelRequired;
            ResearchTime = src.ResearchTime;

        }

        public override void Serialize(MemoryStream stream)
        {

            // Eight ints and one float are written. AttackPerSecond is the fifth value and the
            // only float, so DeSerialize must call ReadFloat exactly there.
            RecordHelper.WriteInt(stream, Level);
            RecordHelper.WriteInt(stream, Life);
            RecordHelper.WriteInt(stream, Dps);
            RecordHelper.WriteInt(stream, DamagePerAttack);
            RecordHelper.WriteFloat(stream, AttackPerSecond);
            RecordHelper.WriteInt(stream, TrainingCost);
            RecordHelper.WriteInt(stream, ResearchCost);
            RecordHelper.WriteInt(stream, LaboratoryLevelRequired);
            RecordHelper.WriteInt(stream, ResearchTime);

        }

        public override void DeSerialize(MemoryStream stream)
        {
            // Reading starts at the stream's current position, so the caller must place it at the
            // start of a record written by Serialize.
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
