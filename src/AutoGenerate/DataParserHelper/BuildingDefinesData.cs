/*
 * Turns db_building_defines rows into BuildingDefines entries keyed by BuildingType and moves them
 * through a binary stream. FillDbData fills db_manager, WriteProperties rebuilds
 * BuildingDefinesList from it, and GetPropertyByKeyName searches that list. Serialize and
 * DeSerialize share one layout, an Int16 count and then each entry's record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    /// <summary>
    /// [Serializable] marks the type for .NET runtime serialization, which is separate from the
    /// Serialize method below.
    /// </summary>
    [Serializable]
    public class BuildingDefinesData :DataBase
    {
        public db_building_defines_manager db_manager = new db_building_defines_manager();
        public List<BuildingDefines> BuildingDefinesList = new List<BuildingDefines>(); 

        public BuildingDefinesData ():base()
        {
		}
		
		public BuildingDefinesData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_building_defines tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            // Clearing makes the rebuild repeatable; entries follow the order GetDataList returns.
            BuildingDefinesList.Clear();
            List<db_building_defines> tmp_list = db_manager.GetDataList();
            foreach (db_building_defines tmp in tmp_list)
            {
                BuildingDefines c = new BuildingDefines();
                c.FillByDb(tmp);
                BuildingDefinesList.Add(c);
            }
        }

        public BuildingDefines GetPropertyByKeyName(AutoGenerate.Type.BuildingType key)
        {
            // Returns the first entry with an equal BuildingType, or the type's default if none
            // exists.
            BuildingDefines c = BuildingDefinesList.Find(tmp => tmp.BuildingType == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (Int16)BuildingDefinesList.Count);
            foreach (BuildingDefines tmp in BuildingDefinesList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           // The count read here must match the Int16 that Serialize wrote, e.g. 4 then four
           // records.
           int count =RecordHelper.ReadShort(stream);
           BuildingDefinesList = new List<BuildingDefines>();
           for (int i = 0; i < count; i++)
           {
               BuildingDefines tmp = new BuildingDefines();
               tmp.DeSerialize(stream);
               BuildingDefinesList.Add(tmp);
           }
        }


    }
}
