/*
 * Holds one role row: five ints, then two floats. FillByDb copies it from a db_RoleProperty
 * record. Serialize and DeSerialize pass the fields through a MemoryStream in declaration order,
 * using int calls for the first five and float calls for the last two.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class RoleProperty : PropertyBase
	{
        public System.Int32 Id;

        public System.Int32 InventoryMin;

        public System.Int32 InventoryMax;

        public System.Int32 PVPSearchCostInitial;

        public System.Int32 PVPSearchCostDelta;

        public System.Single ExpRatioHeroYield;

        public System.Single ExpRatioSoldierYield;

		public RoleProperty() { }

		public void FillByDb(db_base data)
		{
			// If data is not a db_RoleProperty, the cast gives null and the next access throws
			// NullReferenceException.
			db_RoleProperty temp = data as db_RoleProperty;
			this.Id = temp.Id;
			this.InventoryMin = temp.InventoryMin;
			this.InventoryMax = temp.InventoryMax;
			this.PVPSearchCostInitial = temp.PVPSearchCostInitial;
			this.PVPSearchCostDelta = temp.PVPSearchCostDelta;
			this.ExpRatioHeroYield = temp.ExpRatioHeroYield;
			this.ExpRatioSoldierYield = temp.ExpRatioSoldierYield;
		}
        public override void Serialize(MemoryStream stream)
        {
            // The five int fields come first; all have the same kind, so only their order tells
            // them apart in the stream.
            RecordHelper.WriteInt(stream, this.Id);
            RecordHelper.WriteInt(stream, this.InventoryMin);
            RecordHelper.WriteInt(stream, this.InventoryMax);
            RecordHelper.WriteInt(stream, this.PVPSearchCostInitial);
            RecordHelper.WriteInt(stream, this.PVPSearchCostDelta);
            // The switch from int to float calls happens here, and DeSerialize must switch at the
            // same position or both float fields are misread.
            RecordHelper.WriteFloat(stream, this.ExpRatioHeroYield);
            RecordHelper.WriteFloat(stream, this.ExpRatioSoldierYield);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // Reads values in the same order and with the same kinds as Serialize.
            this.Id = RecordHelper.ReadInt(stream);
            this.InventoryMin = RecordHelper.ReadInt(stream);
            this.InventoryMax = RecordHelper.ReadInt(stream);
            this.PVPSearchCostInitial = RecordHelper.ReadInt(stream);
            this.PVPSearchCostDelta = RecordHelper.ReadInt(stream);
            this.ExpRatioHeroYield = RecordHelper.ReadFloat(stream);
            this.ExpRatioSoldierYield = RecordHelper.ReadFloat(stream);
        }
	}
}
