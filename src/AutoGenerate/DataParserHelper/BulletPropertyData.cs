/*
 * Holds bullet entries built from db_bullet_settings rows and keyed by BulletName. FillDbData
 * collects rows in db_manager, and WriteProperties converts them into BulletPropertyList for
 * GetPropertyByKeyName to search. Serialize writes the list to a MemoryStream and DeSerialize
 * replaces it from one, both using a count and then one record per entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class BulletPropertyData :DataBase
    {
        public db_bullet_settings_manager db_manager = new db_bullet_settings_manager();
        public List<BulletProperty> BulletPropertyList = new List<BulletProperty>(); 

        public BulletPropertyData ():base()
        {
		}
		
		public BulletPropertyData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            // The foreach casts each element to db_bullet_settings; a different type throws after
            // earlier rows were added, and db_manager is never cleared here.
            foreach (db_bullet_settings tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            BulletPropertyList.Clear();
            List<db_bullet_settings> tmp_list = db_manager.GetDataList();
            foreach (db_bullet_settings tmp in tmp_list)
            {
                BulletProperty c = new BulletProperty();
                c.FillByDb(tmp);
                BulletPropertyList.Add(c);
            }
        }

        public BulletProperty GetPropertyByKeyName(AutoGenerate.Type.BulletName key)
        {
            // First BulletName match in list order, or the type's default.
            BulletProperty c = BulletPropertyList.Find(tmp => tmp.BulletName == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (Int16)BulletPropertyList.Count);
            foreach (BulletProperty tmp in BulletPropertyList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           int count =RecordHelper.ReadShort(stream);
           // The old list is replaced, not cleared, so earlier references to it keep their
           // contents.
           BulletPropertyList = new List<BulletProperty>();
           for (int i = 0; i < count; i++)
           {
               BulletProperty tmp = new BulletProperty();
               tmp.DeSerialize(stream);
               BulletPropertyList.Add(tmp);
           }
        }


    }
}
