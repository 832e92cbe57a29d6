/*
 * Holds one building's type, level, position and gold and mana amounts, and moves them two ways:
 * to and from a pair of Record objects (building info plus resource producing), and to and from a
 * MemoryStream through RecordHelper. The stream layout is a byte type, a short version, a short
 * level, three position floats, then gold and mana.
 */
using UnityEngine;

[System.Serializable]
public class BuildingRecord
{
    public short version;
    public byte buildingType;
    public short level;
    public float gold;
    public float mana;
    public Vector3 position = Vector3.zero;

    /// <summary>
    /// New records start at version 1, and DeSerialize overwrites this with the stored value.
    /// </summary>
    public BuildingRecord()
    {
        version = 1;
    }

    /// <summary>
    /// Only x and z of the position are copied, so y is lost on this path; mana goes into the
    /// Energy field.
    /// </summary>
    public void FillRecord(out Record.RecordBuildingInfo recordBuildingInfo, out Record.RecordResourceProducing recordBuildingResource)
    {
        recordBuildingInfo = new Record.RecordBuildingInfo();
        recordBuildingInfo.BuildingType = buildingType;
        recordBuildingInfo.Level = level;
        recordBuildingInfo.Position_x = position.x;
        recordBuildingInfo.Position_z = position.z;

        recordBuildingResource = new Record.RecordResourceProducing();
        recordBuildingResource.Gold = gold;
        recordBuildingResource.Energy = mana;

    }

    public void ReadRecord(Record.RecordBuildingInfo recordBuildingInfo, Record.RecordResourceProducing recordBuildingResource)
    {
        buildingType = recordBuildingInfo.BuildingType;
        level = (short)recordBuildingInfo.Level;
        position.x = recordBuildingInfo.Position_x;
        position.z = recordBuildingInfo.Position_z;

        // With a null resource record, gold and mana keep their current values; position.y is
        // never touched here.
        if (recordBuildingResource != null)
        {
            gold = recordBuildingResource.Gold;
            mana = recordBuildingResource.Energy;
        }

    }

    public virtual void Serialize(System.IO.MemoryStream stream)
    {
        RecordHelper.WriteByte(stream, buildingType);
        RecordHelper.WriteShort(stream, version);
        RecordHelper.WriteShort(stream, level);
        RecordHelper.WriteFloat(stream, position.x);
        RecordHelper.WriteFloat(stream, position.y);
        RecordHelper.WriteFloat(stream, position.z);
        RecordHelper.WriteFloat(stream, gold);
        RecordHelper.WriteFloat(stream, mana);


    }

    /// <summary>
    /// Must read fields in exactly the order Serialize writes them; the type byte comes before the
    /// version.
    /// </summary>
    public virtual void DeSerialize(System.IO.MemoryStream stream)
    {
        buildingType = RecordHelper.ReadByte(stream);
        version = RecordHelper.ReadShort(stream);
        level = RecordHelper.ReadShort(stream);
        position.x = RecordHelper.ReadFloat(stream);
        position.y = RecordHelper.ReadFloat(stream);
        position.z = RecordHelper.ReadFloat(stream);
        gold = RecordHelper.ReadFloat(stream);
        mana = RecordHelper.ReadFloat(stream);
    }
}
