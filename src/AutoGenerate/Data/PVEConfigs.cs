/*
 * Holds one PVE level row: ids, map and icon names, a variable-length NextLevel int array, two
 * float additions and three reward strings. FillByDb copies the row from a db_pve_info record.
 * Serialize writes the fields in declaration order, putting a short element count in front of the
 * array. DeSerialize reads that count first to know how many ints follow.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class PVEConfigs : PropertyBase
	{
        public System.Int32 LevelID;

        public System.String MapName;

        /// <summary>
        /// The only variable-length field; its size travels in the stream as a short count.
        /// </summary>
        public System.Int32[] NextLevel;

        public System.String levelIcon;

        public System.Single GoldAddition;

        public System.Single EnergyAddition;

        public System.Int32 EventID;

        public System.String RewardOne;

        public System.String RewardTwo;

        public System.String RewardThree;

		public PVEConfigs() { }

		public void FillByDb(db_base data)
		{
			db_pve_info temp = data as db_pve_info;
			this.LevelID = temp.LevelID;
			this.MapName = temp.MapName;
			// Arrays are reference types, so this stores the same array object as the database
			// row; changing an element through either one is seen by both.
			this.NextLevel = temp.NextLevel;
			this.levelIcon = temp.levelIcon;
			this.GoldAddition = temp.GoldAddition;
			this.EnergyAddition = temp.EnergyAddition;
			this.EventID = temp.EventID;
			this.RewardOne = temp.RewardOne;
			this.RewardTwo = temp.RewardTwo;
			this.RewardThree = temp.RewardThree;
		}
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, this.LevelID);
            RecordHelper.WriteString(stream, this.MapName);
            // Writes the count as a short so DeSerialize knows how many ints to read. For example,
            // NextLevel {3, 5} becomes count 2, then 3, then 5. A null array throws here. A length
            // above 32767 does not fit the short and wraps in the default unchecked context.
            RecordHelper.WriteShort(stream, (short)this.NextLevel.Length);
            foreach (var item1 in this.NextLevel)
            {
                RecordHelper.WriteInt(stream, item1);
            }
            RecordHelper.WriteString(stream, this.levelIcon);
            RecordHelper.WriteFloat(stream, this.GoldAddition);
            RecordHelper.WriteFloat(stream, this.EnergyAddition);
            RecordHelper.WriteInt(stream, this.EventID);
            RecordHelper.WriteString(stream, this.RewardOne);
            RecordHelper.WriteString(stream, this.RewardTwo);
            RecordHelper.WriteString(stream, this.RewardThree);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.LevelID = RecordHelper.ReadInt(stream);
            this.MapName = RecordHelper.ReadString(stream);
            // The count has to be read before the array can be sized, which is why the length
            // prefix sits ahead of the elements.
            var num1 = RecordHelper.ReadShort(stream);
            // A count of 0 allocates an empty array rather than leaving null, so a record written
            // with an empty array is read back as empty.
            this.NextLevel = new int[num1];
			for (int i = 0; i < num1; i++)
			{
                this.NextLevel[i] = RecordHelper.ReadInt(stream);
			}
            this.levelIcon = RecordHelper.ReadString(stream);
            this.GoldAddition = RecordHelper.ReadFloat(stream);
            this.EnergyAddition = RecordHelper.ReadFloat(stream);
            this.EventID = RecordHelper.ReadInt(stream);
            this.RewardOne = RecordHelper.ReadString(stream);
            this.RewardTwo = RecordHelper.ReadString(stream);
            this.RewardThree = RecordHelper.ReadString(stream);
        }
	}
}
