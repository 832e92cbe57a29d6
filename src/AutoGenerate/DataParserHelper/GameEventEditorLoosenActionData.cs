/*
 * Holds loosen action rows and the GameEventEditorLoosenAction records made from them, and moves
 * those records to and from a binary stream. For written output to contain the rows, FillDbData,
 * WriteProperties and Serialize run in that order. DeSerialize can instead supply the list
 * directly from bytes.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class GameEventEditorLoosenActionData : DataBase
    {
        public DbClass.db_LoosenAction_manager db_manager = new DbClass.db_LoosenAction_manager();
        public List<AutoGenerate.Data.GameEventEditorLoosenAction> GameEventEditorLoosenActionList = new List<AutoGenerate.Data.GameEventEditorLoosenAction>();

        public GameEventEditorLoosenActionData() : base() { }
        public GameEventEditorLoosenActionData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            // The typed foreach casts entries to db_LoosenAction, throwing InvalidCastException
            // for any other row type.
            foreach (DbClass.db_LoosenAction tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clears before rebuilding so repeated calls do not stack copies of the same records.
            GameEventEditorLoosenActionList.Clear();
            List<DbClass.db_LoosenAction> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_LoosenAction db_data in tmp_list)
            {
                AutoGenerate.Data.GameEventEditorLoosenAction tmp = new AutoGenerate.Data.GameEventEditorLoosenAction();
                tmp.FillByDb(db_data);
                this.GameEventEditorLoosenActionList.Add(tmp);
            }

        }
        public AutoGenerate.Data.GameEventEditorLoosenAction GetPropertyByKeyName(System.Int32 key)
        {
            // Lookup by ActionType is a linear scan; shared types return only the earliest record,
            // and a miss returns the type's default.
            AutoGenerate.Data.GameEventEditorLoosenAction ret = GameEventEditorLoosenActionList.Find(tmp => (tmp.ActionType == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)GameEventEditorLoosenActionList.Count);
            foreach (AutoGenerate.Data.GameEventEditorLoosenAction tmp in GameEventEditorLoosenActionList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // A stored count of zero leaves an empty new list; otherwise the records arrive in the
            // order Serialize wrote them.
            int Count = RecordHelper.ReadShort(stream);
            this.GameEventEditorLoosenActionList = new List<Data.GameEventEditorLoosenAction>();
            for(int i = 0; i < Count; i++)
            {
                Data.GameEventEditorLoosenAction tmp = new Data.GameEventEditorLoosenAction();
                tmp.DeSerialize(stream);
                this.GameEventEditorLoosenActionList.Add(tmp);
            }
        }
    }
}
