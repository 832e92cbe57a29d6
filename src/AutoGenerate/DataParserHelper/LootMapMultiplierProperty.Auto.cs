/*
 * Turns LootMapMultiplier database rows into a list of property objects and moves that list
 * through a binary stream. Rows enter through FillDbData into db_manager, WriteProperties rebuilds
 * the list from the manager's data, and lookups scan that list by ID. Serialize writes a short
 * count followed by each entry, and DeSerialize reads the same layout back, so the two must stay
 * in step.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class LootMapMultiplierPropertyData : DataBase
    {
        public db_LootMapMultiplier_manager db_manager = new db_LootMapMultiplier_manager();
        public List<LootMapMultiplierProperty> LootMapMultiplierPropertyList = new List<LootMapMultiplierProperty>();

        public LootMapMultiplierPropertyData()
        { }

        public LootMapMultiplierPropertyData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            // The foreach casts each db_base to db_LootMapMultiplier. A row of any other type
            // throws InvalidCastException partway through, and the rows before it have already
            // been added to the manager.
            foreach (db_LootMapMultiplier i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            LootMapMultiplierPropertyList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                LootMapMultiplierProperty property = new LootMapMultiplierProperty();
                property.FillByDb(i);
                LootMapMultiplierPropertyList.Add(property);
            }
        }
        
        public LootMapMultiplierProperty GetPropertyByKeyName(int key)
        {
            // A linear scan in list order: with duplicate IDs the first one wins, and an ID that
            // is not present yields the type's default value.
            LootMapMultiplierProperty result = LootMapMultiplierPropertyList.Find((tmp) => { return tmp.ID == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)LootMapMultiplierPropertyList.Count);
            foreach (var i in LootMapMultiplierPropertyList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            var size  = RecordHelper.ReadShort(stream);
            LootMapMultiplierPropertyList = new List<LootMapMultiplierProperty>();
            for(int index = 0; index < size; index ++)
            {
                LootMapMultiplierProperty a = new LootMapMultiplierProperty();
                a.DeSerialize(stream);
                LootMapMultiplierPropertyList.Add(a);
            }
        }
    }
}
