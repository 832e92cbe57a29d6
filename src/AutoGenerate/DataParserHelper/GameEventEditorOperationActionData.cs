/*
 * Turns operation action rows into GameEventEditorOperationAction records and serializes them.
 * Rows build up in db_manager through FillDbData, and WriteProperties discards the current record
 * list and rebuilds it from those rows. GetPropertyByKeyName, Serialize and DeSerialize then work
 * on that list.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class GameEventEditorOperationActionData : DataBase
    {
        public DbClass.db_OperationAction_manager db_manager = new DbClass.db_OperationAction_manager();
        public List<AutoGenerate.Data.GameEventEditorOperationAction> GameEventEditorOperationActionList = new List<AutoGenerate.Data.GameEventEditorOperationAction>();

        public GameEventEditorOperationActionData() : base() { }
        public GameEventEditorOperationActionData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            // Every entry is cast to db_OperationAction by the typed foreach; any other row type
            // throws InvalidCastException.
            foreach (DbClass.db_OperationAction tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clearing first makes the call repeatable without duplicating records.
            GameEventEditorOperationActionList.Clear();
            List<DbClass.db_OperationAction> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_OperationAction db_data in tmp_list)
            {
                AutoGenerate.Data.GameEventEditorOperationAction tmp = new AutoGenerate.Data.GameEventEditorOperationAction();
                tmp.FillByDb(db_data);
                this.GameEventEditorOperationActionList.Add(tmp);
            }

        }
        public AutoGenerate.Data.GameEventEditorOperationAction GetPropertyByKeyName(System.Int32 key)
        {
            // Looks up by ActionType with a linear scan; several records sharing a type resolve to
            // the first, and an absent type yields the type's default.
            AutoGenerate.Data.GameEventEditorOperationAction ret = GameEventEditorOperationActionList.Find(tmp => (tmp.ActionType == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            // Layout: a short count, then each record's own bytes in list order; three records
            // give the short 3 and three blocks.
            RecordHelper.WriteShort(stream, (short)GameEventEditorOperationActionList.Count);
            foreach (AutoGenerate.Data.GameEventEditorOperationAction tmp in GameEventEditorOperationActionList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // Reads that layout back into a new list; db_manager is not changed, so a later
            // WriteProperties overwrites these records.
            int Count = RecordHelper.ReadShort(stream);
            this.GameEventEditorOperationActionList = new List<Data.GameEventEditorOperationAction>();
            for(int i = 0; i < Count; i++)
            {
                Data.GameEventEditorOperationAction tmp = new Data.GameEventEditorOperationAction();
                tmp.DeSerialize(stream);
                this.GameEventEditorOperationActionList.Add(tmp);
            }
        }
    }
}
