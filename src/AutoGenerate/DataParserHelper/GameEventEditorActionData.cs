/*
 * Converts event editor action rows into GameEventEditorAction records and writes or reads them as
 * a binary block. FillDbData feeds db_manager, and WriteProperties rebuilds the record list from
 * it. GetPropertyByKeyName searches whatever list WriteProperties or DeSerialize last produced.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class GameEventEditorActionData : DataBase
    {
        public DbClass.db_Action_manager db_manager = new DbClass.db_Action_manager();
        public List<AutoGenerate.Data.GameEventEditorAction> GameEventEditorActionList = new List<AutoGenerate.Data.GameEventEditorAction>();

        public GameEventEditorActionData() : base() { }
        public GameEventEditorActionData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            // Every entry is cast to db_Action; a row of any other class throws
            // InvalidCastException.
            foreach (DbClass.db_Action tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            GameEventEditorActionList.Clear();
            List<DbClass.db_Action> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_Action db_data in tmp_list)
            {
                AutoGenerate.Data.GameEventEditorAction tmp = new AutoGenerate.Data.GameEventEditorAction();
                tmp.FillByDb(db_data);
                this.GameEventEditorActionList.Add(tmp);
            }

        }
        public AutoGenerate.Data.GameEventEditorAction GetPropertyByKeyName(System.Int32 key)
        {
            // Looks up by ActionID; duplicates resolve to the earliest record, and an unknown ID
            // returns the type's default.
            AutoGenerate.Data.GameEventEditorAction ret = GameEventEditorActionList.Find(tmp => (tmp.ActionID == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            // Stored as a short, which DeSerialize reads first to know how many record blocks
            // follow.
            RecordHelper.WriteShort(stream, (short)GameEventEditorActionList.Count);
            foreach (AutoGenerate.Data.GameEventEditorAction tmp in GameEventEditorActionList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // The records are read back in the order Serialize wrote them, into a new list that
            // replaces the old one.
            int Count = RecordHelper.ReadShort(stream);
            this.GameEventEditorActionList = new List<Data.GameEventEditorAction>();
            for(int i = 0; i < Count; i++)
            {
                Data.GameEventEditorAction tmp = new Data.GameEventEditorAction();
                tmp.DeSerialize(stream);
                this.GameEventEditorActionList.Add(tmp);
            }
        }
    }
}
