/*
 * Holds one obstacle definition: two enums, ObstacleType and CostType, plus four ints. FillByDb
 * copies them from a db_obstacle_defines record. Serialize writes all six fields as ints in
 * declaration order, and DeSerialize reads them back in the same order, casting the two enum
 * positions back to their types.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class ObstacleDefines : PropertyBase
	{
        public AutoGenerate.Type.ObstacleType ObstacleType;

        public System.Int32 ObstacleSize;

        public System.Int32 BlockSize;

        public AutoGenerate.Type.CostType CostType;

        public System.Int32 Cost;

        public System.Int32 RemoveTime;

		public ObstacleDefines() { }

		public void FillByDb(db_base data)
		{
			// The `as` cast returns null for a row of another type, so the following line would
			// throw NullReferenceException.
			db_obstacle_defines temp = data as db_obstacle_defines;
			this.ObstacleType = temp.ObstacleType;
			this.ObstacleSize = temp.ObstacleSize;
			this.BlockSize = temp.BlockSize;
			this.CostType = temp.CostType;
			this.Cost = temp.Cost;
			this.RemoveTime = temp.RemoveTime;
		}
        public override void Serialize(MemoryStream stream)
        {
            // Enums are stored as their int values; changing the numbering of ObstacleType or
            // CostType changes what old records decode to.
            RecordHelper.WriteInt(stream, (int)this.ObstacleType);
            RecordHelper.WriteInt(stream, this.ObstacleSize);
            RecordHelper.WriteInt(stream, this.BlockSize);
            RecordHelper.WriteInt(stream, (int)this.CostType);
            RecordHelper.WriteInt(stream, this.Cost);
            RecordHelper.WriteInt(stream, this.RemoveTime);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.ObstacleType = (AutoGenerate.Type.ObstacleType)RecordHelper.ReadInt(stream);
            this.ObstacleSize = RecordHelper.ReadInt(stream);
            this.BlockSize = RecordHelper.ReadInt(stream);
            // The cast accepts any int, so a value with no matching CostType member comes through
            // unchanged.
            this.CostType = (AutoGenerate.Type.CostType)RecordHelper.ReadInt(stream);
            this.Cost = RecordHelper.ReadInt(stream);
            this.RemoveTime = RecordHelper.ReadInt(stream);
        }
	}
}
