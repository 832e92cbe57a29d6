/*
 * Holds one level's scale, position offset and shadow values, as a Level int followed by ten
 * floats. FillByDb copies all eleven from a db_tower4Size row. Serialize and DeSerialize pass them
 * through a MemoryStream via RecordHelper in one fixed order: one int, then ten floats. Because
 * that order is the whole record layout, a field added, removed or moved in one method has to
 * change the same way in the other.
 */
using System.IO;
using System;

namespace AutoGenerate.Data
{
		[Serializable]
    public class Tower4SizeProperty : PropertyBase
    {
        //等级
        public int Level;
        //障碍物的宽度
        public float ScaleX;
        //障碍物的高度
        public float ScaleY;
        //阴影宽度
        public float ShadowScaleX;
        //阴影高度
        public float ShadowScaleY;
        //阴影偏移X
        public float ShadowPosX;
        //阴影偏移Y
        public float ShadowPosY;
        //阴影偏移Z
        public float ShadowPosZ;
        //障碍物位置偏移.x
        public float PosX;
        //障碍物位置偏移.y
        public float PosY;
        //障碍物位置偏移.z
        public float PosZ;
        /// <summary>
        /// Until a fill or read runs, every field keeps its default: Level 0 and every float 0f.
        /// </summary>
        public Tower4SizeProperty()
        {
        }

        //填装属性数据
        public void FillByDb(AutoGenerate.DbClass.db_base data)
        {
            // Any argument that is not a db_tower4Size makes src null, and the first member access
            // below then throws a NullReferenceException.
            var src = data as AutoGenerate.DbClass.db_tower4Size;
            Level = src.Level;
            ScaleX = src.ScaleX;
            ScaleY = src.ScaleY;
            ShadowScaleX = src.ShadowScaleX;
            ShadowScaleY = src.ShadowScaleY;
            ShadowPosX = src.ShadowPosX;
            ShadowPosY = src.ShadowPosY;
            ShadowPosZ = src.ShadowPosZ;
            PosX = src.PosX;
            PosY = src.PosY;
            PosZ = src.PosZ;

        }

        public override void Serialize(MemoryStream stream)
        {

            // Level is the only int. The ten floats follow in field order, and DeSerialize reads
            // them back in exactly this sequence.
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
            // Reading starts at the stream's current position, so the caller must place it at the
            // start of a record written by Serialize.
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
