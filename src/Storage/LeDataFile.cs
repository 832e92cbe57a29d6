using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Storage
{
    /// <summary>
    /// A key-value file of strings, a replacement for PlayerPrefs kept at a path of its own. The
    /// file is read once when the object is made; changes stay in memory until Flush writes the
    /// whole file. Layout: Int32 count, then each key and value as length-prefixed UTF-8.
    /// </summary>
    public class LeDataFile
    {
        private readonly string _path;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public LeDataFile(string path)
        {
            _path = path;
            if (!File.Exists(path))
            {
                return;
            }
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path), Encoding.UTF8))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string key = reader.ReadString();
                    _values[key] = reader.ReadString();
                }
            }
        }

        /// <summary>
        /// An absent key reads as the empty string, as PlayerPrefs does.
        /// </summary>
        public string GetString(string key)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public void SetString(string key, string value)
        {
            _values[key] = value ?? string.Empty;
        }

        public bool HasKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public void DeleteKey(string key)
        {
            _values.Remove(key);
        }

        public void Flush()
        {
            string dir = Path.GetDirectoryName(_path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            using (BinaryWriter writer = new BinaryWriter(File.Create(_path), Encoding.UTF8))
            {
                writer.Write(_values.Count);
                foreach (KeyValuePair<string, string> pair in _values)
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value);
                }
            }
        }
    }
}
