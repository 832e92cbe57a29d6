/*
 * Builds PlayerLevelInfo objects from db_playerLevelData entries held in db_manager, and saves or
 * loads that list as a count-prefixed binary block. FillDbData must run before WriteProperties for
 * the list to match the staged entries. Serialize, DeSerialize and the Level lookup all use
 * PlayerLevelInfoList alone.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class PlayerLevelInfoData : DataBase
    {
        public DbClass.db_playerLevelData_manager db_manager = new AutoGenerate.DbClass.db_playerLevelData_manager();
        public List<AutoGenerate.Data.PlayerLevelInfo> PlayerLevelInfoList = new List<AutoGenerate.Data.PlayerLevelInfo>();

        public PlayerLevelInfoData() { }
        public PlayerLevelInfoData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // The implicit foreach cast to db_playerLevelData throws InvalidCastException on any
            // other element type. Nothing is cleared, so batches accumulate.
            foreach (DbClass.db_playerLevelData dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // Clearing first means repeated calls rebuild the list instead of appending to it.
            PlayerLevelInfoList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.PlayerLevelInfo property = new AutoGenerate.Data.PlayerLevelInfo();
			    property.FillByDb(info);
			    PlayerLevelInfoList.Add(property);
	        }
        }

        public AutoGenerate.Data.PlayerLevelInfo GetPropertyByKeyName(int key)
        {
            // Returns the first PlayerLevelInfo with a matching Level, found by a linear scan. If
            // several share a level, only the earliest is reachable.
            AutoGenerate.Data.PlayerLevelInfo item = PlayerLevelInfoList.Find(tmp=>tmp.Level == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // For example, 10 levels write the short 10 and then ten records in list order. Counts
            // over 32767 wrap.
            RecordHelper.WriteShort(stream, (short)PlayerLevelInfoList.Count);
            foreach (var item in PlayerLevelInfoList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            int count = RecordHelper.ReadShort(stream);
            // Assigns a fresh list. A zero or negative count leaves it empty because the loop
            // never runs.
            PlayerLevelInfoList = new List<AutoGenerate.Data.PlayerLevelInfo>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.PlayerLevelInfo item = new AutoGenerate.Data.PlayerLevelInfo();
                item.DeSerialize(stream);
                PlayerLevelInfoList.Add(item);
            }
        }
    }
}
