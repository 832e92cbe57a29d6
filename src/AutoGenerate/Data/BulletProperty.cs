/*
 * Holds one bullet settings record: the BulletName and BulletType enums, each sent as an int,
 * around two floats for speed and air resistance. FillByDb copies from a db_bullet_settings row,
 * and Serialize and DeSerialize write and read the four fields in the same order.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region bullet_settings
    [System.Serializable]
    public class BulletProperty : PropertyBase
    {
        public BulletName BulletName;
        public float BulletSpeed;
        public float AirResistance;
        public BulletType BulletType;

        public BulletProperty()
        {
        }

        /// <summary>
        /// Any other db_base type makes m null, so the first access throws.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_bullet_settings;
            BulletName = m.BulletName;
            BulletSpeed = m.BulletSpeed;
            AirResistance = m.AirResistance;
            BulletType = m.BulletType;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, (int)BulletName);
            RecordHelper.WriteFloat(stream, BulletSpeed);
            RecordHelper.WriteFloat(stream, AirResistance);
            RecordHelper.WriteInt(stream, (int)BulletType);
        }

        /// <summary>
        /// Both enums are read as ints and cast back, and a C# cast does not check the value, so
        /// ints outside the enum's named members still load as they are.
        /// </summary>
        public override void DeSerialize(MemoryStream stream)
        {
            BulletName = (BulletName)RecordHelper.ReadInt(stream);
            BulletSpeed = RecordHelper.ReadFloat(stream);
            AirResistance = RecordHelper.ReadFloat(stream);
            BulletType = (BulletType)RecordHelper.ReadInt(stream);
        }
    }
    #endregion
}
