/*
 * Holds one level's stats for a trap as public fields. Unlike the tower records, it has a single
 * Damage int instead of Dps, a Delay float, and no Rate or AttackPerSecond. FillByDb copies every
 * field from a db_trap row. Serialize and DeSerialize stream the thirteen values through
 * RecordHelper in one fixed order, and that order is the record layout, so both methods must
 * change together.
 */
using System.IO;
using System;
using AutoGenerate.Type;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
		/// <summary>
		/// The attribute lets the runtime serialize the public fields. The stream format below is
		/// written out by hand and does not depend on it.
		/// </summary>
		[Serializable]
    public class TrapProperty : PropertyBase
    {
        //防御设施等级
        public int Level;
        //防御设施的生命力
        public int Hitpoints;
        //升级防御设施所需的资源
        public int UpgradingCostGold;
        //升级防御设施所需的时间量
        public int UpgradingTime;
        /// <summary>
        /// This field has no description. FillByDb copies it from the row's field of the same name,
        /// and the stream carries it as the fifth int.
        /// </summary>
        public int MainBuildingLv;
        //可以攻击的目标类型
        public TargetType TargetType;
        //防御设施造成的损害类型
        public DamageType DamageType;
        //防御的损害
        public int Damage;
        //防御设施的射程
        public int Range;
        //防御设施的爆炸半径
        public float Radius;
        //阻止阻力的时间量
        public float Delay;
        //单次最大影响目标数量(AOE伤害的目标数量)
        public int AoeLimit;
        //攻击单位可以拥有的经验总量
        public int Exp;
        /// <summary>
        /// Until FillByDb or DeSerialize runs, every field keeps its default: 0, 0f, or the enum's
        /// zero value.
        /// </summary>
        public TrapProperty()
        {
        }

        //填装属性数据
        public void FillByDb(db_base data)
        {
            // The as-cast gives null for any argument that is not a db_trap, so the first member
            // read below then throws a NullReferenceException.
            var src = data as db_trap;
            Level = src.Level;
            Hitpoints = src.Hitpoints;
            UpgradingCostGold = src.UpgradingCostGold;
            UpgradingTime = src.UpgradingTime;
            MainBuildingLv = src.MainBuildingLv;
            TargetType = src.TargetType;
            DamageType = src.DamageType;
            Damage = src.Damage;
            Range = src.Range;
            Radius = src.Radius;
            Delay = src.Delay;
            AoeLimit = src.AoeLimit;
            Exp = src.Exp;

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
            RecordHelper.WriteInt(stream, Damage);
            RecordHelper.WriteInt(stream, Range);
            // Radius and Delay are adjacent floats. Swapping them in only one of the two methods
            // would silently exchange their values, because both are read with the same call.
            RecordHelper.WriteFloat(stream, Radius);
            RecordHelper.WriteFloat(stream, Delay);
            RecordHelper.WriteInt(stream, AoeLimit);
            RecordHelper.WriteInt(stream, Exp);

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
            Damage = RecordHelper.ReadInt(stream);
            Range = RecordHelper.ReadInt(stream);
            Radius = RecordHelper.ReadFloat(stream);
            Delay = RecordHelper.ReadFloat(stream);
            AoeLimit = RecordHelper.ReadInt(stream);
            Exp = RecordHelper.ReadInt(stream);

        }
    }
}
