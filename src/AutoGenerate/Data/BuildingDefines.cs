/*
 * Holds one building type definition, copied from a db_building_defines row by FillByDb or read
 * from a stream by DeSerialize, and written by Serialize. Fields go out in declaration order, with
 * enums cast to int and AnimationBaseName as the single string, and the reader consumes the same
 * sequence. Target is declared with the Favorite enum, so it is written and read through that
 * enum's int values.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region building_defines
    [System.Serializable]
    public class BuildingDefines : PropertyBase
    {
        public BuildingType BuildingType;
        public BuildingSort Sort;
        public int BuildSize;
        public int BlockSize;
        public string AnimationBaseName;
        public int RepairSpeed;
        public Favorite Target;
        public BulletName BulletName;
        public int BuildingCost;
        public CostType CostType;
        public int BuildingTime;
        public int StoreOrder;

        public BuildingDefines()
        {
        }

        /// <summary>
        /// The `as` cast returns null for any other row type, and the first access of m then
        /// throws.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_building_defines;
            BuildingType = m.BuildingType;
            Sort = m.Sort;
            BuildSize = m.BuildSize;
            BlockSize = m.BlockSize;
            AnimationBaseName = m.AnimationBaseName;
            RepairSpeed = m.RepairSpeed;
            Target = m.Target;
            BulletName = m.BulletName;
            BuildingCost = m.BuildingCost;
            CostType = m.CostType;
            BuildingTime = m.BuildingTime;
            StoreOrder = m.StoreOrder;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, (int)BuildingType);
            RecordHelper.WriteInt(stream, (int)Sort);
            RecordHelper.WriteInt(stream, BuildSize);
            RecordHelper.WriteInt(stream, BlockSize);
            // AnimationBaseName is the only string in the record. Its stream form is whatever
            // RecordHelper.WriteString produces, matched by ReadString on the way back.
            RecordHelper.WriteString(stream, AnimationBaseName);
            RecordHelper.WriteInt(stream, RepairSpeed);
            RecordHelper.WriteInt(stream, (int)Target);
            RecordHelper.WriteInt(stream, (int)BulletName);
            RecordHelper.WriteInt(stream, BuildingCost);
            RecordHelper.WriteInt(stream, (int)CostType);
            RecordHelper.WriteInt(stream, BuildingTime);
            RecordHelper.WriteInt(stream, StoreOrder);
        }

        /// <summary>
        /// Reads the twelve fields in the order Serialize writes them. The stream has no tags, so a
        /// mismatch shifts every later value.
        /// </summary>
        public override void DeSerialize(MemoryStream stream)
        {
            BuildingType = (BuildingType)RecordHelper.ReadInt(stream);
            Sort = (BuildingSort)RecordHelper.ReadInt(stream);
            BuildSize = RecordHelper.ReadInt(stream);
            BlockSize = RecordHelper.ReadInt(stream);
            AnimationBaseName = RecordHelper.ReadString(stream);;
            RepairSpeed = RecordHelper.ReadInt(stream);
            Target = (Favorite)RecordHelper.ReadInt(stream);
            BulletName = (BulletName)RecordHelper.ReadInt(stream);
            BuildingCost = RecordHelper.ReadInt(stream);
            CostType = (CostType)RecordHelper.ReadInt(stream);
            BuildingTime = RecordHelper.ReadInt(stream);
            StoreOrder = RecordHelper.ReadInt(stream);
        }
    }
    #endregion
}
