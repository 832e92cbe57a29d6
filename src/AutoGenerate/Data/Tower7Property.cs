/*
 * Holds one level's stats for a tower kind as public fields: hit points, upgrade cost and time,
 * targeting, damage and attack figures, plus a PauseTime. FillByDb copies every field from a
 * db_tower7 row. Serialize and DeSerialize move the same fields through a MemoryStream with
 * RecordHelper, one value after another with no tags or lengths. The write order is the record
 * layout, so DeSerialize must read the same fields in the same order, with the same int or float
 * call at each position.
 */
using System.IO;
using System;
using AutoGenerate.Type;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
		/// <summary>
		/// The attribute lets the runtime serialize the public fields. The stream format below is
		/// written out field by field and does not depend on it.
		/// </summary>
		[Serializable]
    public class Tower7Property : PropertyBase
    {
        //塔防等级
        public int Level;
        //建筑物的生命力
        public int Hitpoints;
        //升级建筑物所需的资源
        public int UpgradingCostGold;
        //升级建筑所需的时间量
        public int UpgradingTime;
        /// <summary>
        /// This field has no description. FillByDb copies it from the row's field of the same name,
        /// and the stream carries it as the fifth int, after UpgradingTime.
        /// </summary>
        public int MainBuildingLv;
        //可以攻击的目标类型
        public TargetType TargetType;
        //防御设施造成的损害类型
        public DamageType DamageType;
        //每秒伤害
        public int Dps;
        //防御设施的射程
        public int Range;
        //阻止阻力的时间量
        public int Rate;
        //防御设施的爆炸半径
        public float Radius;
        //单次最大影响目标数量(AOE伤害的目标数量)
        public int AoeLimit;
        //攻击单位可以拥有的经验总量
        public int Exp;
        //每秒攻击
        public float AttackPerSecond;
        //暂停时间
        public float PauseTime;
        /// <summary>
        /// Until FillByDb or DeSerialize runs, every field keeps its default: 0, 0f, or the enum's
        /// zero value.
        /// </summary>
        public Tower7Property()
        {
        }

        //填装属性数据
        public void FillByDb(db_base data)
        {
            // The as-cast gives null for any argument that is not a db_tower7, so the first member
            // read below then throws a NullReferenceException.
            var src = data as db_tower7;
            Level = src.Level;
            Hitpoints = src.Hitpoints;
            UpgradingCostGold = src.UpgradingCostGold;
            UpgradingTime = src.UpgradingTime;
            MainBuildingLv = src.MainBuildingLv;
            TargetType = src.TargetType;
            DamageType = src.DamageType;
            Dps = src.Dps;
            Range = src.Range;
            Rate = src.Rate;
            Radius = src.Radius;
            AoeLimit = src.AoeLimit;
            Exp = src.Exp;
            AttackPerSecond = src.AttackPerSecond;
            PauseTime = src.PauseTime;

        }

        public override void Serialize(MemoryStream stream)
        {

            RecordHelper.WriteInt(stream, Level);
            RecordHelper.WriteInt(stream, Hitpoints);
            RecordHelper.WriteInt(stream, UpgradingCostGold);
            RecordHelper.WriteInt(stream, UpgradingTime);
            RecordHelper.WriteInt(stream, MainBuildingLv);
            // Both enums are written as their underlying int, so renumbering TargetType or
            // DamageType members changes what stored records mean.
            RecordHelper.WriteInt(stream, (int)TargetType);
            RecordHelper.WriteInt(stream, (int)DamageType);
            RecordHelper.WriteInt(stream, Dps);
            RecordHelper.WriteInt(stream, Range);
            RecordHelper.WriteInt(stream, Rate);
            RecordHelper.WriteFloat(stream, Radius);
            RecordHelper.WriteInt(stream, AoeLimit);
            RecordHelper.WriteInt(stream, Exp);
            RecordHelper.WriteFloat(stream, AttackPerSecond);
            // PauseTime comes last, after AttackPerSecond. This makes the record one float longer
            // than the Tower4 to Tower6 records, which otherwise share this exact order.
            RecordHelper.WriteFloat(stream, PauseTime);

        }

        public override void DeSerialize(MemoryStream stream)
        {
            Level = RecordHelper.ReadInt(stream);
            Hitpoints = RecordHelper.ReadInt(stream);
            UpgradingCostGold = RecordHelper.ReadInt(stream);
            UpgradingTime = RecordHelper.ReadInt(stream);
            MainBuildingLv = RecordHelper.ReadInt(stream);
            // A cast from int to an enum succeeds for any number, so a value with no named member
            // comes back as that number rather than failing.
            TargetType = (TargetType)RecordHelper.ReadInt(stream);
            DamageType = (DamageType)RecordHelper.ReadInt(stream);
            Dps = RecordHelper.ReadInt(stream);
            Range = RecordHelper.ReadInt(stream);
            Rate = RecordHelper.ReadInt(stream);
            Radius = RecordHelper.ReadFloat(stream);
            AoeLimit = RecordHelper.ReadInt(stream);
            Exp = RecordHelper.ReadInt(stream);
            AttackPerSecond = RecordHelper.ReadFloat(stream);
            // This is the third float read, matching the third WriteFloat. Radius and
            // AttackPerSecond are the other two, and they sit at the same positions as in
            // Serialize.
            PauseTime = RecordHelper.ReadFloat(stream);

        }
    }
}
