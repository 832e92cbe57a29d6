/*
 * Abstract base for data sets that subclasses fill from db_base records and move through a
 * MemoryStream, optionally holding a DataManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
	[Serializable]
	public abstract class DataBase
	{
		protected DataManager manager;

		public abstract void FillDbData(List<db_base> dbs);
		public abstract void WriteProperties();
		public abstract void Serialize(MemoryStream stream);
		public abstract void DeSerialize(MemoryStream stream);

		/// <summary>
		/// This constructor leaves manager null.
		/// </summary>
		public DataBase()
		{
		}

		public DataBase(DataManager manager)
		{
			this.manager = manager;
		}
	}
}
