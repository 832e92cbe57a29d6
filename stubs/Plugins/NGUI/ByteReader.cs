// NGUI stand-in: ByteReader, reading UTF-8 text files as lines, "key = value" dictionaries and word lists.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ByteReader
{
	readonly string[] mLines;
	int mNext;

	public ByteReader(byte[] bytes)
	{
		string text = bytes == null ? "" : Encoding.UTF8.GetString(bytes);
		mLines = text.TrimStart('\uFEFF').Replace("\r\n", "\n").Split('\n');
	}

	public ByteReader(TextAsset asset) : this(asset != null ? asset.bytes : null) { }

	public bool canRead { get { return mNext < mLines.Length; } }

	/// <summary>The next line, or null at the end.</summary>
	public string ReadLine()
	{
		return canRead ? mLines[mNext++].TrimEnd('\r') : null;
	}

	/// <summary>Lines "key = value" (the value may hold '=' and "\n" escapes); blank lines and "//" comments are skipped.</summary>
	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		string line;
		while ((line = ReadLine()) != null)
		{
			if (line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string key = line.Substring(0, eq).Trim();
			if (key.Length > 0) dict[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return dict;
	}

	/// <summary>Every non-blank line that is not a "//" comment, trimmed.</summary>
	public List<string> ReadList()
	{
		List<string> list = new List<string>();
		string line;
		while ((line = ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length > 0 && !line.StartsWith("//")) list.Add(line);
		}
		return list;
	}
}
