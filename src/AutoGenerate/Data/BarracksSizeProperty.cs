/*
 * Holds one barracks size and placement record: an int Level followed by ten floats for scale,
 * shadow scale, shadow position and position. FillByDb copies from a db_barracksSize row,
 * Serialize writes the fields in declaration order, and DeSerialize reads them back in that same
 * order. Any change to one of these lists has to be mirrored in the other two.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region barracksSize
    [System.Serializable]
    public class BarracksSizeProperty : PropertyBase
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

        public BarracksSizeProperty()
        {
        }

        /// <summary>
        /// Any db_base that is not a db_barracksSize makes m null, and the first field access
        /// throws.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_barracksSize;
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
            // Only Level is written as an int. The ten floats that follow must line up with the
            // ReadFloat calls in DeSerialize.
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
            // Positions are implied by order, so swapping two reads here exchanges those values
            // without any error.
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
