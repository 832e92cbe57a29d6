/*
 * Turns db_commonQuest_define rows into CommonQuestDefine entries keyed by Id and moves them
 * through a binary stream. FillDbData collects rows in db_manager, WriteProperties rebuilds
 * CommonQuestDefineList from it, and GetPropertyByKeyName searches that list. Serialize and
 * DeSerialize share one layout, so changing one means changing both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class CommonQuestDefineData :DataBase
    {
        public db_commonQuest_define_manager db_manager = new db_commonQuest_define_manager();
        public List<CommonQuestDefine> CommonQuestDefineList = new List<CommonQuestDefine>(); 

        public CommonQuestDefineData ():base()
        {
		}
		
		public CommonQuestDefineData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            // Each element is cast to db_commonQuest_define; another type throws, and rows from
            // earlier calls stay in db_manager.
            foreach (db_commonQuest_define tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            CommonQuestDefineList.Clear();
            List<db_commonQuest_define> tmp_list = db_manager.GetDataList();
            foreach (db_commonQuest_define tmp in tmp_list)
            {
                CommonQuestDefine c = new CommonQuestDefine();
                c.FillByDb(tmp);
                CommonQuestDefineList.Add(c);
            }
        }

        public CommonQuestDefine GetPropertyByKeyName(int key)
        {
            // Returns the first entry whose Id equals key, or the type's default.
            CommonQuestDefine c = CommonQuestDefineList.Find(tmp => tmp.Id == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            // Writes the count as Int16, then one record per entry, e.g. 2 then two records.
            RecordHelper.WriteShort(stream, (Int16)CommonQuestDefineList.Count);
            foreach (CommonQuestDefine tmp in CommonQuestDefineList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           int count =RecordHelper.ReadShort(stream);
           // Replaces the list; a count of zero or less leaves it empty.
           CommonQuestDefineList = new List<CommonQuestDefine>();
           for (int i = 0; i < count; i++)
           {
               CommonQuestDefine tmp = new CommonQuestDefine();
               tmp.DeSerialize(stream);
               CommonQuestDefineList.Add(tmp);
           }
        }


    }
}
