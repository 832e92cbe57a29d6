/*
 * Turns db_skill_energywave rows into SwordmanSkillEnergyWaveProperty entries and saves or loads
 * them as one count-prefixed binary block. FillDbData passes rows to db_manager, and
 * WriteProperties rebuilds the public list from that manager. The lookup and both stream methods
 * use only the list, so WriteProperties or DeSerialize must run before any lookup or Serialize.
 */
using System;
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.DbClass;
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class SwordmanSkillEnergyWavePropertyData : DataBase
    {
        public db_skill_energywave_manager db_manager = new db_skill_energywave_manager();
        public List<AutoGenerate.Data.SwordmanSkillEnergyWaveProperty> SwordmanSkillEnergyWavePropertyList = new List<AutoGenerate.Data.SwordmanSkillEnergyWaveProperty>();
        public SwordmanSkillEnergyWavePropertyData()
        {
        }

        public SwordmanSkillEnergyWavePropertyData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // The foreach casts each element, so every item in dbs must be a db_skill_energywave
            // or an InvalidCastException is thrown.
            foreach (db_skill_energywave tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clearing first lets repeated calls rebuild the list instead of appending duplicates.
            SwordmanSkillEnergyWavePropertyList.Clear();
            List<db_skill_energywave> tmps = db_manager.GetDataList();
            foreach (db_skill_energywave tmp in tmps)
            {
                SwordmanSkillEnergyWaveProperty t = new SwordmanSkillEnergyWaveProperty();
                t.FillByDb(tmp);
                SwordmanSkillEnergyWavePropertyList.Add(t);
            }
        }
        public AutoGenerate.Data.SwordmanSkillEnergyWaveProperty GetPropertyByKeyName(int key)
        {
            // Returns the first entry whose Level equals key, or the type's default when none
            // matches.
            AutoGenerate.Data.SwordmanSkillEnergyWaveProperty result = SwordmanSkillEnergyWavePropertyList.Find( tmp => tmp.Level == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // The count is written as a short, so it only round-trips for lists of up to 32767
            // entries.
            RecordHelper.WriteShort(stream,(short)SwordmanSkillEnergyWavePropertyList.Count);
	        foreach (var data in SwordmanSkillEnergyWavePropertyList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    // A count of zero or below leaves the list empty.
		    int count = (int)RecordHelper.ReadShort(stream);
            SwordmanSkillEnergyWavePropertyList = new List<AutoGenerate.Data.SwordmanSkillEnergyWaveProperty>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.SwordmanSkillEnergyWaveProperty tmp = new AutoGenerate.Data.SwordmanSkillEnergyWaveProperty();
                tmp.DeSerialize(stream);
                SwordmanSkillEnergyWavePropertyList.Add(tmp);
            }
        }
    }
}
