/*
 * Builds ObstacleDefines objects from db_obstacle_defines entries staged in db_manager, and saves
 * or loads them as a short-count-prefixed block. WriteProperties must follow FillDbData. Lookups
 * go by ObstacleType rather than a numeric key, and they use only the list that Serialize and
 * DeSerialize handle.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class ObstacleDefinesData : DataBase
    {
        public DbClass.db_obstacle_defines_manager db_manager = new AutoGenerate.DbClass.db_obstacle_defines_manager();
        public List<AutoGenerate.Data.ObstacleDefines> ObstacleDefinesList = new List<AutoGenerate.Data.ObstacleDefines>();

        public ObstacleDefinesData() { }
        public ObstacleDefinesData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // Each element is cast to db_obstacle_defines, so another db_base type throws
            // InvalidCastException. Batches from separate calls pile up in db_manager.
            foreach (DbClass.db_obstacle_defines dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // The list is rebuilt from empty, so it holds one ObstacleDefines per staged entry.
            ObstacleDefinesList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.ObstacleDefines property = new AutoGenerate.Data.ObstacleDefines();
			    property.FillByDb(info);
			    ObstacleDefinesList.Add(property);
	        }
        }

        public AutoGenerate.Data.ObstacleDefines GetPropertyByKeyName(AutoGenerate.Type.ObstacleType key)
        {
            // Compares each entry's ObstacleType with key using == and returns the first match.
            // Two entries of the same type leave the later one unreachable.
            AutoGenerate.Data.ObstacleDefines item = ObstacleDefinesList.Find(tmp=>tmp.ObstacleType == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The short cast means the count reads back correctly only for up to 32767 entries.
            RecordHelper.WriteShort(stream, (short)ObstacleDefinesList.Count);
            foreach (var item in ObstacleDefinesList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            int count = RecordHelper.ReadShort(stream);
            // A fresh list replaces the old one. If the count read is zero or negative, no records
            // are read.
            ObstacleDefinesList = new List<AutoGenerate.Data.ObstacleDefines>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.ObstacleDefines item = new AutoGenerate.Data.ObstacleDefines();
                item.DeSerialize(stream);
                ObstacleDefinesList.Add(item);
            }
        }
    }
}
