/*
 * Turns db_MatchPlayers entries into MatchPlayersSettings objects and writes or reads that list as
 * a count-prefixed binary block. FillDbData stages entries in db_manager, and WriteProperties,
 * called afterwards, rebuilds MatchPlayersSettingsList from them. DeSerialize restores only the
 * list, and GetPropertyByKeyName looks items up there by ID.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class MatchPlayersSettingsData : DataBase
    {
        public DbClass.db_MatchPlayers_manager db_manager = new AutoGenerate.DbClass.db_MatchPlayers_manager();
        public List<AutoGenerate.Data.MatchPlayersSettings> MatchPlayersSettingsList = new List<AutoGenerate.Data.MatchPlayersSettings>();

        public MatchPlayersSettingsData() { }
        public MatchPlayersSettingsData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // The loop variable's type forces a cast on each element, so a db_base of another kind
            // throws InvalidCastException. Repeated calls keep adding to db_manager.
            foreach (DbClass.db_MatchPlayers dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // Clearing before refilling keeps the list at one entry per staged item across
            // repeated calls.
            MatchPlayersSettingsList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.MatchPlayersSettings property = new AutoGenerate.Data.MatchPlayersSettings();
			    property.FillByDb(info);
			    MatchPlayersSettingsList.Add(property);
	        }
        }

        public AutoGenerate.Data.MatchPlayersSettings GetPropertyByKeyName(int key)
        {
            // A linear scan by ID that returns the first match, or the type's default value if no
            // ID matches.
            AutoGenerate.Data.MatchPlayersSettings item = MatchPlayersSettingsList.Find(tmp=>tmp.ID == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The short cast limits a faithful round trip to 32767 entries. After the count, each
            // item writes its own record in list order.
            RecordHelper.WriteShort(stream, (short)MatchPlayersSettingsList.Count);
            foreach (var item in MatchPlayersSettingsList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            // Reads back the same layout: the short count first, then exactly that many records.
            int count = RecordHelper.ReadShort(stream);
            // A new list object replaces the old one. A negative or zero count yields an empty
            // list.
            MatchPlayersSettingsList = new List<AutoGenerate.Data.MatchPlayersSettings>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.MatchPlayersSettings item = new AutoGenerate.Data.MatchPlayersSettings();
                item.DeSerialize(stream);
                MatchPlayersSettingsList.Add(item);
            }
        }
    }
}
