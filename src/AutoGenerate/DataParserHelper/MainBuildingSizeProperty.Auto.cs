/*
 * Provides main building size data by level. FillDbData gathers db_mainbuildingSize rows in
 * db_manager, and WriteProperties converts them into MainBuildingSizeProperty entries. The
 * resulting list is what lookups search and what Serialize and DeSerialize move through a
 * MemoryStream, as a short count followed by the entries in list order.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class MainBuildingSizePropertyData : DataBase
    {
        public db_mainbuildingSize_manager db_manager = new db_mainbuildingSize_manager();
        public List<MainBuildingSizeProperty> MainBuildingSizePropertyList = new List<MainBuildingSizeProperty>();

        public MainBuildingSizePropertyData()
        { }

        public MainBuildingSizePropertyData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            // The loop casts each element, so passing rows of another table's type throws
            // InvalidCastException.
            foreach (db_mainbuildingSize i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            MainBuildingSizePropertyList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                MainBuildingSizeProperty property = new MainBuildingSizeProperty();
                property.FillByDb(i);
                MainBuildingSizePropertyList.Add(property);
            }
        }
        
        public MainBuildingSizeProperty GetPropertyByKeyName(int key)
        {
            // Find returns the first entry whose Level equals key, or the default value if none
            // does.
            MainBuildingSizeProperty result = MainBuildingSizePropertyList.Find((tmp) => { return tmp.Level == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            // For an empty list only the count of 0 is written, and DeSerialize then builds an
            // empty list.
            RecordHelper.WriteShort(stream, (short)MainBuildingSizePropertyList.Count);
            foreach (var i in MainBuildingSizePropertyList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            var size  = RecordHelper.ReadShort(stream);
            MainBuildingSizePropertyList = new List<MainBuildingSizeProperty>();
            for(int index = 0; index < size; index ++)
            {
                MainBuildingSizeProperty a = new MainBuildingSizeProperty();
                a.DeSerialize(stream);
                MainBuildingSizePropertyList.Add(a);
            }
        }
    }
}
