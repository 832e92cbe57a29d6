/*
 * Builds the mana storage table. FillDbData adds each db_mana_storage row to db_manager, and
 * WriteProperties turns the manager's rows into ManaStorageProperty entries searchable by Level.
 * Serialize and DeSerialize move the list through a MemoryStream as a short count plus each entry,
 * in the same order both ways.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class ManaStoragePropertyData : DataBase
    {
        public db_mana_storage_manager db_manager = new db_mana_storage_manager();
        public List<ManaStorageProperty> ManaStoragePropertyList = new List<ManaStorageProperty>();

        public ManaStoragePropertyData()
        { }

        /// <summary>
        /// Passes the manager to DataBase. The parameterless constructor skips this and leaves base
        /// initialization to DataBase's own default.
        /// </summary>
        public ManaStoragePropertyData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_mana_storage i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            ManaStoragePropertyList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                ManaStorageProperty property = new ManaStorageProperty();
                property.FillByDb(i);
                ManaStoragePropertyList.Add(property);
            }
        }
        
        public ManaStorageProperty GetPropertyByKeyName(int key)
        {
            ManaStorageProperty result = ManaStoragePropertyList.Find((tmp) => { return tmp.Level == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The short count prefix caps this layout at 32767 entries, and each entry then writes
            // itself in list order.
            RecordHelper.WriteShort(stream, (short)ManaStoragePropertyList.Count);
            foreach (var i in ManaStoragePropertyList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            // Reads the count back as a short, so Serialize and DeSerialize must agree on that
            // width.
            var size  = RecordHelper.ReadShort(stream);
            ManaStoragePropertyList = new List<ManaStorageProperty>();
            for(int index = 0; index < size; index ++)
            {
                ManaStorageProperty a = new ManaStorageProperty();
                a.DeSerialize(stream);
                ManaStoragePropertyList.Add(a);
            }
        }
    }
}
