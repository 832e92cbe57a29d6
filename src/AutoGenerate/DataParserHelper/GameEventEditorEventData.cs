/*
 * Turns event rows into GameEventEditorEvent records and serializes them. FillDbData adds rows to
 * db_manager, and WriteProperties rebuilds the record list from those rows. Serialize and
 * DeSerialize use a matching layout of a short count followed by the records.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class GameEventEditorEventData : DataBase
    {
        public DbClass.db_Event_manager db_manager = new DbClass.db_Event_manager();
        public List<AutoGenerate.Data.GameEventEditorEvent> GameEventEditorEventList = new List<AutoGenerate.Data.GameEventEditorEvent>();

        public GameEventEditorEventData() : base() { }
        public GameEventEditorEventData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            // The foreach casts entries to db_Event, so any other row type throws
            // InvalidCastException.
            foreach (DbClass.db_Event tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Without this Clear, a second call would append a second copy of every record.
            GameEventEditorEventList.Clear();
            List<DbClass.db_Event> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_Event db_data in tmp_list)
            {
                AutoGenerate.Data.GameEventEditorEvent tmp = new AutoGenerate.Data.GameEventEditorEvent();
                tmp.FillByDb(db_data);
                this.GameEventEditorEventList.Add(tmp);
            }

        }
        public AutoGenerate.Data.GameEventEditorEvent GetPropertyByKeyName(System.Int32 key)
        {
            // Searches by EventID in list order and returns the first match, or the type's default
            // when none exists.
            AutoGenerate.Data.GameEventEditorEvent ret = GameEventEditorEventList.Find(tmp => (tmp.EventID == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)GameEventEditorEventList.Count);
            foreach (AutoGenerate.Data.GameEventEditorEvent tmp in GameEventEditorEventList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            int Count = RecordHelper.ReadShort(stream);
            // A fresh list replaces the previous one; db_manager keeps its rows, so calling
            // WriteProperties afterwards overwrites the deserialized records.
            this.GameEventEditorEventList = new List<Data.GameEventEditorEvent>();
            for(int i = 0; i < Count; i++)
            {
                Data.GameEventEditorEvent tmp = new Data.GameEventEditorEvent();
                tmp.DeSerialize(stream);
                this.GameEventEditorEventList.Add(tmp);
            }
        }
    }
}
