/*
 * Loads db_mFame rows into db_manager, turns them into MFameSettings objects keyed by ID, and
 * streams that list in and out as binary. WriteProperties depends on FillDbData having run first,
 * since it reads only what db_manager already holds. DeSerialize is the other way to fill the list
 * and bypasses the manager entirely.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class MFameSettingsData : DataBase
    {
        public db_mFame_manager db_manager = new db_mFame_manager();
        public List<MFameSettings> MFameSettingsList = new List<MFameSettings>();

        public MFameSettingsData()
        { }

        public MFameSettingsData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_mFame i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            MFameSettingsList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                // Each row gets a fresh MFameSettings filled from that row by FillByDb. The list
                // follows GetDataList order, which in turn sets the order Serialize writes.
                MFameSettings property = new MFameSettings();
                property.FillByDb(i);
                MFameSettingsList.Add(property);
            }
        }
        
        public MFameSettings GetPropertyByKeyName(int key)
        {
            // Scans linearly by ID, and an ID that is not present returns the default value.
            MFameSettings result = MFameSettingsList.Find((tmp) => { return tmp.ID == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)MFameSettingsList.Count);
            foreach (var i in MFameSettingsList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            var size  = RecordHelper.ReadShort(stream);
            MFameSettingsList = new List<MFameSettings>();
            for(int index = 0; index < size; index ++)
            {
                MFameSettings a = new MFameSettings();
                a.DeSerialize(stream);
                MFameSettingsList.Add(a);
            }
        }
    }
}
