/*
 * Turns db_title entries into PlayerTitleBase objects and moves that list to and from a binary
 * stream with a short count prefix. Entries are staged by FillDbData and converted by
 * WriteProperties, which must come after it. DeSerialize refills only PlayerTitleBaseList, which
 * the Id lookup searches.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class PlayerTitleBaseData : DataBase
    {
        public DbClass.db_title_manager db_manager = new AutoGenerate.DbClass.db_title_manager();
        public List<AutoGenerate.Data.PlayerTitleBase> PlayerTitleBaseList = new List<AutoGenerate.Data.PlayerTitleBase>();

        public PlayerTitleBaseData() { }
        public PlayerTitleBaseData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // Each element is cast to db_title during the loop, so another db_base type throws
            // InvalidCastException. Entries from every call stay in db_manager.
            foreach (DbClass.db_title dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // Emptying the list first keeps it at one PlayerTitleBase per staged entry, in
            // GetDataList order.
            PlayerTitleBaseList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.PlayerTitleBase property = new AutoGenerate.Data.PlayerTitleBase();
			    property.FillByDb(info);
			    PlayerTitleBaseList.Add(property);
	        }
        }

        public AutoGenerate.Data.PlayerTitleBase GetPropertyByKeyName(int key)
        {
            // Returns the earliest title whose Id equals key, or the type's default value when
            // none matches.
            AutoGenerate.Data.PlayerTitleBase item = PlayerTitleBaseList.Find(tmp=>tmp.Id == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The count goes out as a short, so a correct round trip needs 32767 entries or fewer.
            RecordHelper.WriteShort(stream, (short)PlayerTitleBaseList.Count);
            foreach (var item in PlayerTitleBaseList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            // Reads the short count and then exactly that many records, the same layout Serialize
            // writes.
            int count = RecordHelper.ReadShort(stream);
            // Replaces rather than clears the list, so references to the old list keep their old
            // items.
            PlayerTitleBaseList = new List<AutoGenerate.Data.PlayerTitleBase>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.PlayerTitleBase item = new AutoGenerate.Data.PlayerTitleBase();
                item.DeSerialize(stream);
                PlayerTitleBaseList.Add(item);
            }
        }
    }
}
