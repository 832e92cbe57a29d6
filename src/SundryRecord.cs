/*
 * Holds a sundry object's type, record version and ground position, and writes them to or reads
 * them from a MemoryStream in the order type, version, x, z.
 */
using UnityEngine;

[System.Serializable]
public class SundryRecord
{
    public short version;
    public byte type;  
    public Vector3 position = Vector3.zero;

    public SundryRecord()
    {
        version = 1;
    }

    /// <summary>
    /// Position y is not written, so DeSerialize leaves y at its current value, which is zero for a
    /// new record.
    /// </summary>
    public virtual void Serialize(System.IO.MemoryStream stream)
    {
        RecordHelper.WriteByte(stream, type);
        RecordHelper.WriteShort(stream, version);        
        RecordHelper.WriteFloat(stream, position.x);
        RecordHelper.WriteFloat(stream, position.z);
    }

    public virtual void DeSerialize(System.IO.MemoryStream stream)
    {
        type = RecordHelper.ReadByte(stream);
        version = RecordHelper.ReadShort(stream);
        position.x = RecordHelper.ReadFloat(stream);
        position.z = RecordHelper.ReadFloat(stream);
    }
}
