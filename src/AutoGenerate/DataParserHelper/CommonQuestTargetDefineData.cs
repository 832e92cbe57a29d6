/*
 * Holds quest target entries built from db_commonQuestTarget_define rows and keyed by Id.
 * FillDbData puts rows into db_manager, WriteProperties converts them into
 * CommonQuestTargetDefineList, and GetPropertyByKeyName searches it. Serialize writes that list to
 * a MemoryStream and DeSerialize rebuilds it from one, both as an Int16 count followed by records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class CommonQuestTargetDefineData :DataBase
    {
        /// <summary>
        /// One manager per instance; here it is written only by FillDbData and read only by
        /// WriteProperties.
        /// </summary>
        public db_commonQuestTarget_define_manager db_manager = new db_commonQuestTarget_define_manager();
        public List<CommonQuestTargetDefine> CommonQuestTargetDefineList = new List<CommonQuestTargetDefine>(); 

        public CommonQuestTargetDefineData ():base()
        {
		}
		
		public CommonQuestTargetDefineData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            // The foreach casts each element, so one that is not a db_commonQuestTarget_define
            // throws InvalidCastException after earlier rows were added.
            foreach (db_commonQuestTarget_define tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            CommonQuestTargetDefineList.Clear();
            List<db_commonQuestTarget_define> tmp_list = db_manager.GetDataList();
            foreach (db_commonQuestTarget_define tmp in tmp_list)
            {
                CommonQuestTargetDefine c = new CommonQuestTargetDefine();
                c.FillByDb(tmp);
                CommonQuestTargetDefineList.Add(c);
            }
        }

        public CommonQuestTargetDefine GetPropertyByKeyName(int key)
        {
            // First Id match in list order; with none, the type's default is returned.
            CommonQuestTargetDefine c = CommonQuestTargetDefineList.Find(tmp => tmp.Id == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (Int16)CommonQuestTargetDefineList.Count);
            foreach (CommonQuestTargetDefine tmp in CommonQuestTargetDefineList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           int count =RecordHelper.ReadShort(stream);
           // The old list is replaced, so references to it keep the earlier contents.
           CommonQuestTargetDefineList = new List<CommonQuestTargetDefine>();
           for (int i = 0; i < count; i++)
           {
               CommonQuestTargetDefine tmp = new CommonQuestTargetDefine();
               tmp.DeSerialize(stream);
               CommonQuestTargetDefineList.Add(tmp);
           }
        }


    }
}
