/*
 * One row with an int Level, the key db_tower1Size_manager matches, and ten float scale, shadow
 * and position values.
 */
namespace AutoGenerate.DbClass
{
    public class db_tower1Size : db_base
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
    }
}
