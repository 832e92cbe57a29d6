/*
 * Builds and stores the activity quest definition table. FillDbData passes db_activityQuest_define
 * rows into db_manager. WriteProperties converts every row the manager returns into an
 * ActivityQuestDefine. Serialize stores the list as a short count and then each record in list
 * order, and DeSerialize reverses this. Rows must be filled before WriteProperties, and
 * WriteProperties must run before Serialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using AutoGenerate.Type;
using ICSharpCode.SharpZipLib.GZip;

namespace AutoGenerate.DataParserHelper
{
  [Serializable]
  public class ActivityQuestDefineData : DataBase
  {
    public db_activityQuest_define_manager db_manager = new db_activityQuest_define_manager();
    public List<ActivityQuestDefine> ActivityQuestDefineList = new List<ActivityQuestDefine>();

    public ActivityQuestDefineData()
    {
    }

    public ActivityQuestDefineData(DataManager manager)
      : base(manager)
    {
    }

    public override void FillDbData(List<db_base> dbs)
    {
      // Each element is cast to db_activityQuest_define by the typed foreach, and a mismatched
      // subtype throws InvalidCastException.
      foreach (db_activityQuest_define value in dbs)
      {
        db_manager.AddDbData(value);
      }
    }

    public override void WriteProperties()
    {
      // Clearing first makes WriteProperties safe to call again, rebuilding the list instead of
      // appending.
      ActivityQuestDefineList.Clear();
      var dbList = db_manager.GetDataList();
      foreach (var tmp in dbList)
      {
        var data = new ActivityQuestDefine();
        data.FillByDb(tmp);
        ActivityQuestDefineList.Add(data);
      }
    }

    public ActivityQuestDefine GetPropertyByKeyName(long key)
    {
      // Linear search using a long key; the first matching Id wins, and the element type's default
      // comes back when nothing matches.
      ActivityQuestDefine prop = ActivityQuestDefineList.Find(tmp => { return tmp.Id == key; });
      return prop;
    }

    public override void Serialize(MemoryStream stream)
    {
      // The (short) cast limits the table to 32767 entries; larger counts wrap in an unchecked
      // context and would be misread on load.
      RecordHelper.WriteShort(stream, (short)ActivityQuestDefineList.Count);
      foreach (var data in ActivityQuestDefineList)
      {
        data.Serialize(stream);
      }
    }

    public override void DeSerialize(MemoryStream stream)
    {
      int count = RecordHelper.ReadShort(stream);
      // Assigns a fresh list instead of clearing, so the loaded records never mix with earlier
      // entries.
      ActivityQuestDefineList = new List<ActivityQuestDefine>();
      for (int i = 0;i< count;i++){
        var data = new ActivityQuestDefine();
        data.DeSerialize(stream);
        ActivityQuestDefineList.Add(data);
      }

    }
  }
}
