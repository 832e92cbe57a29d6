/*
 * Builds and stores the activity quest target definition table. FillDbData hands
 * db_activityQuestTarget_define rows to db_manager. WriteProperties rebuilds
 * ActivityQuestTargetDefineList by converting each row the manager returns. Serialize writes a
 * short entry count followed by each record, and DeSerialize reads that same layout back into a
 * new list. GetPropertyByKeyName looks up entries by an int Id after either path has filled the
 * list.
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
  public class ActivityQuestTargetDefineData : DataBase
  {
    public db_activityQuestTarget_define_manager db_manager = new db_activityQuestTarget_define_manager();
    public List<ActivityQuestTargetDefine> ActivityQuestTargetDefineList = new List<ActivityQuestTargetDefine>();

    public ActivityQuestTargetDefineData()
    {
    }

    public ActivityQuestTargetDefineData(DataManager manager)
      : base(manager)
    {
    }

    public override void FillDbData(List<db_base> dbs)
    {
      // The typed foreach inserts a cast, so any element that is not a
      // db_activityQuestTarget_define throws InvalidCastException.
      foreach (db_activityQuestTarget_define value in dbs)
      {
        db_manager.AddDbData(value);
      }
    }

    public override void WriteProperties()
    {
      // The clear step lets a later call replace the converted list rather than add a second copy
      // of every row.
      ActivityQuestTargetDefineList.Clear();
      var dbList = db_manager.GetDataList();
      foreach (var tmp in dbList)
      {
        var data = new ActivityQuestTargetDefine();
        data.FillByDb(tmp);
        ActivityQuestTargetDefineList.Add(data);
      }
    }

    public ActivityQuestTargetDefine GetPropertyByKeyName(int key)
    {
      // Scans the list in order and returns the first entry with a matching Id, or the default
      // value when there is no match.
      ActivityQuestTargetDefine prop = ActivityQuestTargetDefineList.Find(tmp => { return tmp.Id == key; });
      return prop;
    }

    public override void Serialize(MemoryStream stream)
    {
      // The count is written as a short, so more than 32767 entries would wrap in an unchecked
      // context, for example 40000 to -25536, leaving DeSerialize with nothing to read.
      RecordHelper.WriteShort(stream, (short)ActivityQuestTargetDefineList.Count);
      foreach (var data in ActivityQuestTargetDefineList)
      {
        data.Serialize(stream);
      }
    }

    public override void DeSerialize(MemoryStream stream)
    {
      // The stream must be positioned at the count Serialize wrote; the loop then reads exactly
      // that many records back to back.
      int count = RecordHelper.ReadShort(stream);
      ActivityQuestTargetDefineList = new List<ActivityQuestTargetDefine>();
      for (int i = 0;i< count;i++){
        var data = new ActivityQuestTargetDefine();
        data.DeSerialize(stream);
        ActivityQuestTargetDefineList.Add(data);
      }

    }
  }
}
