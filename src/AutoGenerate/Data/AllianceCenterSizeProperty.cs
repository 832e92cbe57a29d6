/*
 * Holds one alliance center size and placement record per level: an int Level followed by ten
 * floats for scale, shadow scale, shadow position and position. FillByDb copies them from a
 * db_alliance_centerSize row, Serialize writes them in declaration order, and DeSerialize reads
 * them back in the same order, so the three lists must stay aligned.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region alliance_centerSize
    [System.Serializable]
    public class AllianceCenterSizeProperty : PropertyBase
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

        public AllianceCenterSizeProperty()
        {
        }

        /// <summary>
        /// A row of another db_base type makes m null, and the first access throws.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_alliance_centerSize;
            Level = m.Level;
            ScaleX = m.ScaleX;
            ScaleY = m.ScaleY;
            ShadowScaleX = m.ShadowScaleX;
            ShadowScaleY = m.ShadowScaleY;
            ShadowPosX = m.ShadowPosX;
            ShadowPosY = m.ShadowPosY;
            ShadowPosZ = m.ShadowPosZ;
            PosX = m.PosX;
            PosY = m.PosY;
            PosZ = m.PosZ;
        }

        public override void Serialize(MemoryStream stream)
        {
            // Level is the only int. The remaining ten values are floats, and each write here
            // pairs with a ReadFloat at the same position in DeSerialize.
            RecordHelper.WriteInt(stream, Level);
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
            // The stream holds no field names, so swapping two float reads here would silently
            // exchange those values rather than fail.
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
    #endregion
}
