/*
 * Holds one level row of worker shack sizing values. The row has an int Level followed by ten
 * floats for scale, shadow scale, shadow position and position. FillByDb copies the row from a
 * db_worker_shackSize. Serialize and DeSerialize stream the eleven values in one fixed order, with
 * Level first. The stream holds no labels, so the order in the two methods defines the layout.
 */
using System;
using System.IO;
using AutoGenerate.Type;
using AutoGenerate.DataParserHelper;

namespace AutoGenerate.Data
{
  [Serializable]
  public class WorkerShackSizeProperty : PropertyBase
  {
    public int Level;

    public float ScaleX;

    public float ScaleY;

    public float ShadowScaleX;

    public float ShadowScaleY;

    public float ShadowPosX;

    public float ShadowPosY;

    public float ShadowPosZ;

    public float PosX;

    public float PosY;

    public float PosZ;

    public WorkerShackSizeProperty()
    {
    }

    public void FillByDb(AutoGenerate.DbClass.db_base data)
    {
      // The as cast gives null for null input or any other db_base subtype, and the next
      // assignment then throws NullReferenceException.
      AutoGenerate.DbClass.db_worker_shackSize tbl = data as AutoGenerate.DbClass.db_worker_shackSize;
       this.Level = tbl.Level;
       this.ScaleX = tbl.ScaleX;
       this.ScaleY = tbl.ScaleY;
       this.ShadowScaleX = tbl.ShadowScaleX;
       this.ShadowScaleY = tbl.ShadowScaleY;
       this.ShadowPosX = tbl.ShadowPosX;
       this.ShadowPosY = tbl.ShadowPosY;
       this.ShadowPosZ = tbl.ShadowPosZ;
       this.PosX = tbl.PosX;
       this.PosY = tbl.PosY;
       this.PosZ = tbl.PosZ;
    }

    public override void Serialize(MemoryStream stream)
    {
      RecordHelper.WriteInt(stream, Level);
      // After the leading int Level, all ten remaining values are floats, written X before Y
      // before Z within each group.
      RecordHelper.WriteFloat(stream, ScaleX);
      RecordHelper.WriteFloat(stream, ScaleY);
      RecordHelper.WriteFloat(stream, ShadowScaleX);
      RecordHelper.WriteFloat(stream, ShadowScaleY);
      RecordHelper.WriteFloat(stream, ShadowPosX);
      RecordHelper.WriteFloat(stream, ShadowPosY);
      RecordHelper.WriteFloat(stream, ShadowPosZ);
      RecordHelper.WriteFloat(stream, PosX);
      RecordHelper.WriteFloat(stream, PosY);
      RecordHelper.WriteFloat(stream, PosZ);
    }

    public override void DeSerialize(MemoryStream stream)
    {
      // Level is read as an int, then ten floats, in the same sequence Serialize wrote them;
      // reordering one side swaps coordinates silently.
      Level = RecordHelper.ReadInt(stream);
      ScaleX = RecordHelper.ReadFloat(stream);
      ScaleY = RecordHelper.ReadFloat(stream);
      ShadowScaleX = RecordHelper.ReadFloat(stream);
      ShadowScaleY = RecordHelper.ReadFloat(stream);
      ShadowPosX = RecordHelper.ReadFloat(stream);
      ShadowPosY = RecordHelper.ReadFloat(stream);
      ShadowPosZ = RecordHelper.ReadFloat(stream);
      PosX = RecordHelper.ReadFloat(stream);
      PosY = RecordHelper.ReadFloat(stream);
      PosZ = RecordHelper.ReadFloat(stream);
    }

  }
}
