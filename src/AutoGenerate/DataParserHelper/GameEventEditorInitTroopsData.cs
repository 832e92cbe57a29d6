/*
 * Converts initial troop rows into GameEventEditorInitTroops records and streams them in binary
 * form. WriteProperties draws only from db_manager, so rows must first arrive through FillDbData.
 * DeSerialize, by contrast, fills the list straight from a stream without touching db_manager.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class GameEventEditorInitTroopsData : DataBase
    {
        public DbClass.db_InitTroops_manager db_manager = new DbClass.db_InitTroops_manager();
        public List<AutoGenerate.Data.GameEventEditorInitTroops> GameEventEditorInitTroopsList = new List<AutoGenerate.Data.GameEventEditorInitTroops>();

        public GameEventEditorInitTroopsData() : base() { }
        public GameEventEditorInitTroopsData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            // Each entry is cast to db_InitTroops; an entry of another row class throws
            // InvalidCastException.
            foreach (DbClass.db_InitTroops tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            GameEventEditorInitTroopsList.Clear();
            List<DbClass.db_InitTroops> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_InitTroops db_data in tmp_list)
            {
                AutoGenerate.Data.GameEventEditorInitTroops tmp = new AutoGenerate.Data.GameEventEditorInitTroops();
                tmp.FillByDb(db_data);
                this.GameEventEditorInitTroopsList.Add(tmp);
            }

        }
        public AutoGenerate.Data.GameEventEditorInitTroops GetPropertyByKeyName(System.Int32 key)
        {
            // Matches on ActionType: the first record with that value comes back, and later
            // records sharing it are never returned by this method; no match gives the type's
            // default.
            AutoGenerate.Data.GameEventEditorInitTroops ret = GameEventEditorInitTroopsList.Find(tmp => (tmp.ActionType == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            // The 16-bit count caps the layout at 32767 records; four records produce the short 4
            // then four blocks.
            RecordHelper.WriteShort(stream, (short)GameEventEditorInitTroopsList.Count);
            foreach (AutoGenerate.Data.GameEventEditorInitTroops tmp in GameEventEditorInitTroopsList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // Reads back exactly the layout Serialize produced, records in their written order.
            int Count = RecordHelper.ReadShort(stream);
            this.GameEventEditorInitTroopsList = new List<Data.GameEventEditorInitTroops>();
            for(int i = 0; i < Count; i++)
            {
                Data.GameEventEditorInitTroops tmp = new Data.GameEventEditorInitTroops();
                tmp.DeSerialize(stream);
                this.GameEventEditorInitTroopsList.Add(tmp);
            }
        }
    }
}
