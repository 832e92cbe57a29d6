/*
 * Holds one level row of worker troop data. The row has only Level and Life, which are copied from
 * a db_troop_worker and streamed as two ints in that order.
 */
using System;
using System.IO;
using AutoGenerate.Type;
using AutoGenerate.DataParserHelper;

namespace AutoGenerate.Data
{
  [Serializable]
  public class TroopWorkerProperty : PropertyBase
  {
    public int Level;

    public int Life;

    public TroopWorkerProperty()
    {
    }

    public void FillByDb(AutoGenerate.DbClass.db_base data)
    {
      // When data is null or not a db_troop_worker, tbl is null and the next line throws
      // NullReferenceException.
      AutoGenerate.DbClass.db_troop_worker tbl = data as AutoGenerate.DbClass.db_troop_worker;
       this.Level = tbl.Level;
       this.Life = tbl.Life;
    }

    public override void Serialize(MemoryStream stream)
    {
      RecordHelper.WriteInt(stream, Level);
      RecordHelper.WriteInt(stream, Life);
    }

    public override void DeSerialize(MemoryStream stream)
    {
      Level = RecordHelper.ReadInt(stream);
      Life = RecordHelper.ReadInt(stream);
    }

  }
}
