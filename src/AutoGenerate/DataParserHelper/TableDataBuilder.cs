using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	/// The editor path from table rows to the files CharacterDefineData loads: the rows of each
	/// table go through FillDbData and WriteProperties, the tables are serialized in file order,
	/// zipped by FillZipTool and encrypted by BufferBite under the data key.
	/// Rows are plain text, one file per row class (db_tower1.txt and so on) in RowsFolder: a line
	/// of field names, then one line per row, cells separated by tabs. Lines starting with # and
	/// blank lines are skipped, a missing or empty cell keeps the field's default, array elements
	/// are separated by |, enums are written by name or number. A table without a file is empty.
	/// </summary>
	public static class TableDataBuilder
	{
		public const string RowsFolder = "DataBase/tables";
		public const string TableDataName = "tableDataBytes";
		public const string ActivityQuestDataName = "activityQuestDataBytes";
		public const string TableDataFile = "DataBase/" + TableDataName + ".bytes";
		public const string ActivityQuestDataFile = "DataBase/Activation/" + ActivityQuestDataName + ".bytes";

		/// <summary>
		/// The key CharacterDefineData decrypts the table files with.
		/// </summary>
		private const string DataKey = "DATA_KEY_PLACEHOLDER";

		/// <summary>
		/// Writes TableDataFile and ActivityQuestDataFile under resourcesFolder from the rows in
		/// resourcesFolder/RowsFolder, unless both are newer than every row file and this assembly.
		/// Returns true when they were written.
		/// </summary>
		public static bool Update(string resourcesFolder)
		{
			string rowsFolder = Path.Combine(resourcesFolder, RowsFolder);
			string tableFile = Path.Combine(resourcesFolder, TableDataFile);
			string activityFile = Path.Combine(resourcesFolder, ActivityQuestDataFile);
			string assembly = typeof(DataManager).Assembly.Location;
			DateTime newestSource = assembly.Length > 0 ? File.GetLastWriteTimeUtc(assembly) : DateTime.MinValue;
			foreach (string rowFile in Directory.GetFiles(rowsFolder, "*.txt"))
			{
				DateTime time = File.GetLastWriteTimeUtc(rowFile);
				if (time > newestSource)
				{
					newestSource = time;
				}
			}
			if (File.Exists(tableFile) && File.Exists(activityFile)
				&& File.GetLastWriteTimeUtc(tableFile) > newestSource && File.GetLastWriteTimeUtc(activityFile) > newestSource)
			{
				return false;
			}
			WriteFile(tableFile, BuildTableData(rowsFolder));
			WriteFile(activityFile, BuildActivityQuestData(rowsFolder));
			return true;
		}

		/// <summary>
		/// The bytes of tableDataBytes: every table of DataManager.Tables.
		/// </summary>
		public static byte[] BuildTableData(string rowsFolder)
		{
			DataManager manager = new DataManager();
			// All tables are filled before any writes its properties, because a table may read
			// another table's rows (EquipPropertyData reads EquipSkillPlusData's).
			foreach (DataBase table in manager.Tables)
			{
				table.FillDbData(ReadRows(rowsFolder, table));
			}
			foreach (DataBase table in manager.Tables)
			{
				table.WriteProperties();
			}
			using (MemoryStream stream = new MemoryStream())
			{
				manager.SaveToStream(stream);
				return Encode(stream.ToArray(), TableDataName);
			}
		}

		/// <summary>
		/// The bytes of activityQuestDataBytes: ActivityQuestDefineData, then
		/// ActivityQuestTargetDefineData.
		/// </summary>
		public static byte[] BuildActivityQuestData(string rowsFolder)
		{
			DataManager manager = new DataManager();
			DataBase[] tables = { manager.ActivityQuestDefineData, manager.ActivityQuestTargetDefineData };
			using (MemoryStream stream = new MemoryStream())
			{
				foreach (DataBase table in tables)
				{
					table.FillDbData(ReadRows(rowsFolder, table));
					table.WriteProperties();
					table.Serialize(stream);
				}
				return Encode(stream.ToArray(), ActivityQuestDataName);
			}
		}

		private static byte[] Encode(byte[] bytes, string entryName)
		{
			return BufferBite.BiteBuffer(FillZipTool.ZipBytes(bytes, entryName), DataKey);
		}

		private static void WriteFile(string path, byte[] bytes)
		{
			// Written beside the target and moved over it, so a reader never sees half a file.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
			File.WriteAllBytes(temp, bytes);
			File.Move(temp, path, true);
		}

		/// <summary>
		/// The row class of a table is the element type of its db_manager's GetDataList.
		/// </summary>
		public static System.Type RowType(DataBase table)
		{
			FieldInfo managerField = table.GetType().GetField("db_manager");
			MethodInfo getDataList = managerField.FieldType.GetMethod("GetDataList");
			return getDataList.ReturnType.GetGenericArguments()[0];
		}

		private static List<db_base> ReadRows(string rowsFolder, DataBase table)
		{
			System.Type rowType = RowType(table);
			List<db_base> rows = new List<db_base>();
			string path = Path.Combine(rowsFolder, rowType.Name + ".txt");
			if (!File.Exists(path))
			{
				return rows;
			}
			FieldInfo[] header = null;
			int lineNumber = 0;
			foreach (string line in File.ReadAllLines(path))
			{
				lineNumber++;
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				{
					continue;
				}
				string[] cells = line.Split('\t');
				if (header == null)
				{
					header = new FieldInfo[cells.Length];
					for (int i = 0; i < cells.Length; i++)
					{
						header[i] = rowType.GetField(cells[i].Trim());
						if (header[i] == null)
						{
							throw new FormatException(path + ": " + rowType.Name + " has no field " + cells[i]);
						}
					}
					continue;
				}
				db_base row = (db_base)Activator.CreateInstance(rowType);
				foreach (FieldInfo field in rowType.GetFields())
				{
					// Strings and arrays start empty rather than null, so Serialize can write them.
					if (field.FieldType == typeof(string) || field.FieldType.IsArray)
					{
						field.SetValue(row, ParseValue(field.FieldType, string.Empty));
					}
				}
				for (int i = 0; i < cells.Length && i < header.Length; i++)
				{
					if (cells[i].Trim().Length == 0)
					{
						continue;
					}
					try
					{
						header[i].SetValue(row, ParseValue(header[i].FieldType, cells[i].Trim()));
					}
					catch (Exception ex)
					{
						throw new FormatException(path + " line " + lineNumber + ", " + header[i].Name + ": " + ex.Message, ex);
					}
				}
				rows.Add(row);
			}
			return rows;
		}

		private static object ParseValue(System.Type type, string text)
		{
			if (type.IsArray)
			{
				System.Type elementType = type.GetElementType();
				string[] parts = text.Length == 0 ? new string[0] : text.Split('|');
				Array array = Array.CreateInstance(elementType, parts.Length);
				for (int i = 0; i < parts.Length; i++)
				{
					array.SetValue(ParseValue(elementType, parts[i].Trim()), i);
				}
				return array;
			}
			if (type == typeof(string))
			{
				return text;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text);
			}
			if (type == typeof(bool))
			{
				return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
