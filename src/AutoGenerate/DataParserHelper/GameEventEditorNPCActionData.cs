/*
 * Maps NPC action rows to GameEventEditorNPCAction records and reads or writes them as a binary
 * block. db_manager collects rows from FillDbData, and WriteProperties rebuilds
 * GameEventEditorNPCActionList from them. Serialize writes that list as a short count followed by
 * the records, which DeSerialize reads back into a new list.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class GameEventEditorNPCActionData : DataBase
    {
        public DbClass.db_NPCAction_manager db_manager = new DbClass.db_NPCAction_manager();
        public List<AutoGenerate.Data.GameEventEditorNPCAction> GameEventEditorNPCActionList = new List<AutoGenerate.Data.GameEventEditorNPCAction>();

        public GameEventEditorNPCActionData() : base() { }
        public GameEventEditorNPCActionData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            // The foreach casts each entry to db_NPCAction, so another row type throws
            // InvalidCastException.
            foreach (DbClass.db_NPCAction tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            GameEventEditorNPCActionList.Clear();
            List<DbClass.db_NPCAction> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_NPCAction db_data in tmp_list)
            {
                AutoGenerate.Data.GameEventEditorNPCAction tmp = new AutoGenerate.Data.GameEventEditorNPCAction();
                tmp.FillByDb(db_data);
                this.GameEventEditorNPCActionList.Add(tmp);
            }

        }
        public AutoGenerate.Data.GameEventEditorNPCAction GetPropertyByKeyName(System.Int32 key)
        {
            // Keyed by ActionType: the first record in list order with that value is returned, or
            // the type's default if none.
            AutoGenerate.Data.GameEventEditorNPCAction ret = GameEventEditorNPCActionList.Find(tmp => (tmp.ActionType == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            // Count is stored in 16 bits, so the layout holds up to 32767 records.
            RecordHelper.WriteShort(stream, (short)GameEventEditorNPCActionList.Count);
            foreach (AutoGenerate.Data.GameEventEditorNPCAction tmp in GameEventEditorNPCActionList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            int Count = RecordHelper.ReadShort(stream);
            // Replacing the list, not clearing it, leaves earlier references to the old list as
            // they were.
            this.GameEventEditorNPCActionList = new List<Data.GameEventEditorNPCAction>();
            for(int i = 0; i < Count; i++)
            {
                Data.GameEventEditorNPCAction tmp = new Data.GameEventEditorNPCAction();
                tmp.DeSerialize(stream);
                this.GameEventEditorNPCActionList.Add(tmp);
            }
        }
    }
}
