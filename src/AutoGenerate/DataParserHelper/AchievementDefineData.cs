/*
 * Builds and stores the achievement definition table. FillDbData passes db_achievement_define rows
 * into db_manager, and WriteProperties turns each row from the manager into an AchievementDefine.
 * Serialize writes a short count followed by each record, and DeSerialize rebuilds the list from
 * that layout. FillDbData must run before WriteProperties so the list has rows to convert.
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
  public class AchievementDefineData : DataBase
  {
    public db_achievement_define_manager db_manager = new db_achievement_define_manager();
    public List<AchievementDefine> AchievementDefineList = new List<AchievementDefine>();

    public AchievementDefineData()
    {
    }

    public AchievementDefineData(DataManager manager)
      : base(manager)
    {
    }

    public override void FillDbData(List<db_base> dbs)
    {
      // The typed foreach casts each element, so an element of another db_base subtype throws
      // InvalidCastException.
      foreach (db_achievement_define value in dbs)
      {
        db_manager.AddDbData(value);
      }
    }

    public override void WriteProperties()
    {
      // Clearing first makes a repeated call rebuild the list instead of appending duplicates.
      AchievementDefineList.Clear();
      var dbList = db_manager.GetDataList();
      foreach (var tmp in dbList)
      {
        var data = new AchievementDefine();
        data.FillByDb(tmp);
        AchievementDefineList.Add(data);
      }
    }

    public AchievementDefine GetPropertyByKeyName(AchievementType key)
    {
      // Linear scan that returns the first entry whose Id equals key, or the element type's
      // default when none matches.
      AchievementDefine prop = AchievementDefineList.Find(tmp => { return tmp.Id == key; });
      return prop;
    }

    public override void Serialize(MemoryStream stream)
    {
      // The count is stored as a short, so the list must stay at or below 32767 entries; in an
      // unchecked context 40000 becomes -25536, and DeSerialize's loop then reads nothing.
      RecordHelper.WriteShort(stream, (short)AchievementDefineList.Count);
      foreach (var data in AchievementDefineList)
      {
        data.Serialize(stream);
      }
    }

    public override void DeSerialize(MemoryStream stream)
    {
      int count = RecordHelper.ReadShort(stream);
      // A new list replaces the old one, so any list reference held elsewhere keeps its old
      // contents.
      AchievementDefineList = new List<AchievementDefine>();
      for (int i = 0;i< count;i++){
        var data = new AchievementDefine();
        data.DeSerialize(stream);
        AchievementDefineList.Add(data);
      }

    }
  }
}
