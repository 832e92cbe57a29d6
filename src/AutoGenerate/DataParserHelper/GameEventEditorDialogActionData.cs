/*
 * Builds dialog action records from db_DialogAction rows and moves them through a binary stream.
 * The rows collect in db_manager until WriteProperties turns them into
 * GameEventEditorDialogActionList. That list is what Serialize writes and what DeSerialize
 * replaces.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class GameEventEditorDialogActionData : DataBase
    {
        public DbClass.db_DialogAction_manager db_manager = new DbClass.db_DialogAction_manager();
        public List<AutoGenerate.Data.GameEventEditorDialogAction> GameEventEditorDialogActionList = new List<AutoGenerate.Data.GameEventEditorDialogAction>();

        public GameEventEditorDialogActionData() : base() { }
        public GameEventEditorDialogActionData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            // Each list entry goes through a cast to db_DialogAction, so mixing row types throws
            // InvalidCastException.
            foreach (DbClass.db_DialogAction tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Rebuilt from scratch on each call; records added to the list by hand are discarded.
            GameEventEditorDialogActionList.Clear();
            List<DbClass.db_DialogAction> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_DialogAction db_data in tmp_list)
            {
                AutoGenerate.Data.GameEventEditorDialogAction tmp = new AutoGenerate.Data.GameEventEditorDialogAction();
                tmp.FillByDb(db_data);
                this.GameEventEditorDialogActionList.Add(tmp);
            }

        }
        public AutoGenerate.Data.GameEventEditorDialogAction GetPropertyByKeyName(System.Int32 key)
        {
            // The key is ActionType, not an ID: if several dialog actions share a type, only the
            // first in list order is ever returned, and a missing type returns the type's default.
            AutoGenerate.Data.GameEventEditorDialogAction ret = GameEventEditorDialogActionList.Find(tmp => (tmp.ActionType == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)GameEventEditorDialogActionList.Count);
            foreach (AutoGenerate.Data.GameEventEditorDialogAction tmp in GameEventEditorDialogActionList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // The count is the short written by Serialize; a count of 2 reads exactly two record
            // blocks in order.
            int Count = RecordHelper.ReadShort(stream);
            this.GameEventEditorDialogActionList = new List<Data.GameEventEditorDialogAction>();
            for(int i = 0; i < Count; i++)
            {
                Data.GameEventEditorDialogAction tmp = new Data.GameEventEditorDialogAction();
                tmp.DeSerialize(stream);
                this.GameEventEditorDialogActionList.Add(tmp);
            }
        }
    }
}
