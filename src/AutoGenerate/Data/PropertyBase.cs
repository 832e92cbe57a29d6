/*
 * The abstract contract each row class here follows: write itself to a MemoryStream and restore
 * itself from one.
 */
using System.IO;
namespace AutoGenerate.Data
{
    [System.Serializable]
    public abstract class PropertyBase
    {
        public abstract void Serialize(MemoryStream stream);

        public abstract void DeSerialize(MemoryStream stream);
    }
}
