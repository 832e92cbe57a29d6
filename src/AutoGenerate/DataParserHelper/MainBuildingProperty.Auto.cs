/*
 * Maps main building rows (db_mainbuilding) to MainBuildingProperty entries, one per row, and
 * looks them up by Level. Calls go FillDbData, then WriteProperties, then lookups or Serialize. A
 * list restored by DeSerialize also serves lookups, but it is loaded without touching db_manager.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class MainBuildingPropertyData : DataBase
    {
        /// <summary>
        /// Receives rows from FillDbData and supplies them to WriteProperties.
        /// </summary>
        public db_mainbuilding_manager db_manager = new db_mainbuilding_manager();
        public List<MainBuildingProperty> MainBuildingPropertyList = new List<MainBuildingProperty>();

        public MainBuildingPropertyData()
        { }

        public MainBuildingPropertyData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_mainbuilding i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            MainBuildingPropertyList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                MainBuildingProperty property = new MainBuildingProperty();
                property.FillByDb(i);
                MainBuildingPropertyList.Add(property);
            }
        }
        
        public MainBuildingProperty GetPropertyByKeyName(int key)
        {
            // A linear scan by Level. With ten levels, key 3 returns the first entry whose Level
            // is 3, and key 11 returns the default value.
            MainBuildingProperty result = MainBuildingPropertyList.Find((tmp) => { return tmp.Level == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)MainBuildingPropertyList.Count);
            foreach (var i in MainBuildingPropertyList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            // Reads the count written by Serialize, then calls DeSerialize on that many new
            // entries in a row, so the per-entry format must match its Serialize exactly.
            var size  = RecordHelper.ReadShort(stream);
            MainBuildingPropertyList = new List<MainBuildingProperty>();
            for(int index = 0; index < size; index ++)
            {
                MainBuildingProperty a = new MainBuildingProperty();
                a.DeSerialize(stream);
                MainBuildingPropertyList.Add(a);
            }
        }
    }
}
