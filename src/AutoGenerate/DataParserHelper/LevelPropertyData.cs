/*
 * Turns table rows into per-level property records, and writes those records to a byte stream or
 * reads them back. Each tower, trap or troop table is a thin subclass. FillDbData hands rows to
 * the table's db_manager. WriteProperties then rebuilds propertyList from the manager's rows
 * through the subclass's Rows and Fill, and Serialize writes that list. DeSerialize rebuilds the
 * list from a stream without touching db_manager, and lookups go through LevelOf, so each subclass
 * decides which value counts as a record's level. Until WriteProperties or DeSerialize runs, the
 * list is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	/// A table with one record per Level: rows are filled into db_manager, WriteProperties turns
	/// them into records, and the stream is a short count followed by each record.
	/// </summary>
	[Serializable]
	public abstract class LevelPropertyData<TManager, TRow, TProperty> : DataBase
		where TManager : db_manager_base, new()
		where TRow : db_base
		where TProperty : PropertyBase, new()
	{
		public TManager db_manager = new TManager();
		protected List<TProperty> propertyList = new List<TProperty>();

		protected LevelPropertyData()
		{
		}

		protected LevelPropertyData(DataManager manager) : base(manager)
		{
		}

		protected abstract List<TRow> Rows();

		protected abstract void Fill(TProperty property, TRow row);

		protected abstract int LevelOf(TProperty property);

		public override void FillDbData(List<db_base> dbs)
		{
			// The foreach casts every element to TRow, so a list that also holds another row type
			// throws InvalidCastException partway through, after the earlier rows were already
			// added.
			foreach (TRow row in dbs)
			{
				// Nothing in this class clears db_manager, so what a second FillDbData call does
				// with rows already present is up to AddDbData.
				db_manager.AddDbData(row);
			}
		}

		public override void WriteProperties()
		{
			// The list is cleared in place rather than replaced, so a list already handed out
			// through a subclass's list property sees the rebuilt records, and repeated calls do
			// not stack duplicates.
			propertyList.Clear();
			// One record is made per row, in the order Rows returns them; that is also the order
			// Serialize writes and the order GetPropertyByKeyName searches.
			foreach (TRow row in Rows())
			{
				TProperty property = new TProperty();
				// If Fill throws, the list keeps only the records completed before this row.
				Fill(property, row);
				propertyList.Add(property);
			}
		}

		/// <summary>
		/// The first record of that Level, or null when there is none.
		/// </summary>
		public TProperty GetPropertyByKeyName(int key)
		{
			// List.Find walks from the start, so when two records share a level, the one from the
			// earlier row wins; with no match it returns default(TProperty). For example, with
			// levels 1, 2, 2 and key 2, it returns the second record.
			return propertyList.Find(tmp => LevelOf(tmp) == key);
		}

		public override void Serialize(MemoryStream stream)
		{
			// The stream layout is a short count followed by each record's own bytes in list
			// order; DeSerialize expects exactly this layout, so the two must change together.
			RecordHelper.WriteShort(stream, (short)propertyList.Count);
			foreach (TProperty data in propertyList)
			{
				// PropertyBase.DeSerialize has to read back exactly as many bytes as this writes,
				// or every later record is read from the wrong offset.
				data.Serialize(stream);
			}
		}

		public override void DeSerialize(MemoryStream stream)
		{
			// This reads the same short that Serialize wrote; a count of zero or less skips the
			// loop and leaves an empty list.
			int count = RecordHelper.ReadShort(stream);
			// Unlike WriteProperties, this replaces the list with a new one, so a list fetched
			// earlier from a subclass's list property keeps its old records and must be fetched
			// again.
			propertyList = new List<TProperty>();
			for (int i = 0; i < count; i++)
			{
				TProperty property = new TProperty();
				// Records are rebuilt from the stream alone and db_manager stays as it was, so a
				// later WriteProperties replaces them with whatever rows the manager holds.
				property.DeSerialize(stream);
				propertyList.Add(property);
			}
		}
	}

	/// <summary>
	/// Tower 5 stats per level.
	/// </summary>
	[Serializable]
	public class Tower5PropertyData : LevelPropertyData<db_tower5_manager, db_tower5, Tower5Property>
	{
		public Tower5PropertyData() { }
		public Tower5PropertyData(DataManager manager) : base(manager) { }
		/// <summary>
		/// This returns the live field, not a copy, so callers see each WriteProperties result
		/// directly.
		/// </summary>
		public List<Tower5Property> Tower5PropertyList { get { return propertyList; } }
		/// <summary>
		/// The manager's list order becomes the record order in the stream and the lookup order.
		/// </summary>
		protected override List<db_tower5> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(Tower5Property property, db_tower5 row) { property.FillByDb(row); }
		/// <summary>
		/// This is the value GetPropertyByKeyName compares its key against.
		/// </summary>
		protected override int LevelOf(Tower5Property property) { return property.Level; }
	}

	/// <summary>
	/// Tower 5 size and placement per level.
	/// </summary>
	[Serializable]
	public class Tower5SizePropertyData : LevelPropertyData<db_tower5Size_manager, db_tower5Size, Tower5SizeProperty>
	{
		public Tower5SizePropertyData() { }
		public Tower5SizePropertyData(DataManager manager) : base(manager) { }
		public List<Tower5SizeProperty> Tower5SizePropertyList { get { return propertyList; } }
		protected override List<db_tower5Size> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(Tower5SizeProperty property, db_tower5Size row) { property.FillByDb(row); }
		/// <summary>
		/// A lookup on this table searches only size records; stats for the same level are held by
		/// Tower5PropertyData.
		/// </summary>
		protected override int LevelOf(Tower5SizeProperty property) { return property.Level; }
	}

	/// <summary>
	/// Tower 6 stats per level.
	/// </summary>
	[Serializable]
	public class Tower6PropertyData : LevelPropertyData<db_tower6_manager, db_tower6, Tower6Property>
	{
		public Tower6PropertyData() { }
		public Tower6PropertyData(DataManager manager) : base(manager) { }
		public List<Tower6Property> Tower6PropertyList { get { return propertyList; } }
		protected override List<db_tower6> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(Tower6Property property, db_tower6 row) { property.FillByDb(row); }
		protected override int LevelOf(Tower6Property property) { return property.Level; }
	}

	/// <summary>
	/// Tower 6 size and placement per level.
	/// </summary>
	[Serializable]
	public class Tower6SizePropertyData : LevelPropertyData<db_tower6Size_manager, db_tower6Size, Tower6SizeProperty>
	{
		public Tower6SizePropertyData() { }
		public Tower6SizePropertyData(DataManager manager) : base(manager) { }
		public List<Tower6SizeProperty> Tower6SizePropertyList { get { return propertyList; } }
		protected override List<db_tower6Size> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(Tower6SizeProperty property, db_tower6Size row) { property.FillByDb(row); }
		protected override int LevelOf(Tower6SizeProperty property) { return property.Level; }
	}

	/// <summary>
	/// Tower 7 stats per level.
	/// </summary>
	[Serializable]
	public class Tower7PropertyData : LevelPropertyData<db_tower7_manager, db_tower7, Tower7Property>
	{
		public Tower7PropertyData() { }
		public Tower7PropertyData(DataManager manager) : base(manager) { }
		/// <summary>
		/// As in the other subclasses, this is the same list object that WriteProperties refills
		/// and DeSerialize replaces.
		/// </summary>
		public List<Tower7Property> Tower7PropertyList { get { return propertyList; } }
		protected override List<db_tower7> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(Tower7Property property, db_tower7 row) { property.FillByDb(row); }
		protected override int LevelOf(Tower7Property property) { return property.Level; }
	}

	/// <summary>
	/// Tower 7 size and placement per level.
	/// </summary>
	[Serializable]
	public class Tower7SizePropertyData : LevelPropertyData<db_tower7Size_manager, db_tower7Size, Tower7SizeProperty>
	{
		public Tower7SizePropertyData() { }
		public Tower7SizePropertyData(DataManager manager) : base(manager) { }
		public List<Tower7SizeProperty> Tower7SizePropertyList { get { return propertyList; } }
		protected override List<db_tower7Size> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(Tower7SizeProperty property, db_tower7Size row) { property.FillByDb(row); }
		protected override int LevelOf(Tower7SizeProperty property) { return property.Level; }
	}

	/// <summary>
	/// Trap stats per level.
	/// </summary>
	[Serializable]
	public class TrapPropertyData : LevelPropertyData<db_trap_manager, db_trap, TrapProperty>
	{
		public TrapPropertyData() { }
		public TrapPropertyData(DataManager manager) : base(manager) { }
		public List<TrapProperty> TrapPropertyList { get { return propertyList; } }
		protected override List<db_trap> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(TrapProperty property, db_trap row) { property.FillByDb(row); }
		protected override int LevelOf(TrapProperty property) { return property.Level; }
	}

	/// <summary>
	/// Aircraft troop stats per level.
	/// </summary>
	[Serializable]
	public class TroopAircraftPropertyData : LevelPropertyData<db_troop_aircraft_manager, db_troop_aircraft, TroopAircraftProperty>
	{
		public TroopAircraftPropertyData() { }
		public TroopAircraftPropertyData(DataManager manager) : base(manager) { }
		/// <summary>
		/// Records follow the manager's row order, so reordering rows in the source changes the
		/// order in the stream, not the lookup result for unique levels.
		/// </summary>
		public List<TroopAircraftProperty> TroopAircraftPropertyList { get { return propertyList; } }
		protected override List<db_troop_aircraft> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(TroopAircraftProperty property, db_troop_aircraft row) { property.FillByDb(row); }
		protected override int LevelOf(TroopAircraftProperty property) { return property.Level; }
	}

	/// <summary>
	/// Bomb troop stats per level.
	/// </summary>
	[Serializable]
	public class TroopBombPropertyData : LevelPropertyData<db_troop_bomb_manager, db_troop_bomb, TroopBombProperty>
	{
		public TroopBombPropertyData() { }
		public TroopBombPropertyData(DataManager manager) : base(manager) { }
		public List<TroopBombProperty> TroopBombPropertyList { get { return propertyList; } }
		protected override List<db_troop_bomb> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(TroopBombProperty property, db_troop_bomb row) { property.FillByDb(row); }
		protected override int LevelOf(TroopBombProperty property) { return property.Level; }
	}

	/// <summary>
	/// Dragon troop stats per level.
	/// </summary>
	[Serializable]
	public class TroopDragonPropertyData : LevelPropertyData<db_troop_dragon_manager, db_troop_dragon, TroopDragonProperty>
	{
		public TroopDragonPropertyData() { }
		public TroopDragonPropertyData(DataManager manager) : base(manager) { }
		/// <summary>
		/// The rows that FillDbData gave the manager fully decide this table's records.
		/// </summary>
		public List<TroopDragonProperty> TroopDragonPropertyList { get { return propertyList; } }
		protected override List<db_troop_dragon> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(TroopDragonProperty property, db_troop_dragon row) { property.FillByDb(row); }
		protected override int LevelOf(TroopDragonProperty property) { return property.Level; }
	}

	/// <summary>
	/// Footman troop stats per level.
	/// </summary>
	[Serializable]
	public class TroopFootmanPropertyData : LevelPropertyData<db_troop_footman_manager, db_troop_footman, TroopFootmanProperty>
	{
		public TroopFootmanPropertyData() { }
		public TroopFootmanPropertyData(DataManager manager) : base(manager) { }
		public List<TroopFootmanProperty> TroopFootmanPropertyList { get { return propertyList; } }
		protected override List<db_troop_footman> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(TroopFootmanProperty property, db_troop_footman row) { property.FillByDb(row); }
		protected override int LevelOf(TroopFootmanProperty property) { return property.Level; }
	}

	/// <summary>
	/// Golem troop stats per level.
	/// </summary>
	[Serializable]
	public class TroopGolemPropertyData : LevelPropertyData<db_troop_golem_manager, db_troop_golem, TroopGolemProperty>
	{
		public TroopGolemPropertyData() { }
		public TroopGolemPropertyData(DataManager manager) : base(manager) { }
		/// <summary>
		/// Callers that keep this list across a DeSerialize call go on seeing the records from
		/// before it.
		/// </summary>
		public List<TroopGolemProperty> TroopGolemPropertyList { get { return propertyList; } }
		protected override List<db_troop_golem> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(TroopGolemProperty property, db_troop_golem row) { property.FillByDb(row); }
		protected override int LevelOf(TroopGolemProperty property) { return property.Level; }
	}

	/// <summary>
	/// Greed troop stats per level.
	/// </summary>
	[Serializable]
	public class TroopGreedPropertyData : LevelPropertyData<db_troop_greed_manager, db_troop_greed, TroopGreedProperty>
	{
		public TroopGreedPropertyData() { }
		public TroopGreedPropertyData(DataManager manager) : base(manager) { }
		public List<TroopGreedProperty> TroopGreedPropertyList { get { return propertyList; } }
		protected override List<db_troop_greed> Rows() { return db_manager.GetDataList(); }
		protected override void Fill(TroopGreedProperty property, db_troop_greed row) { property.FillByDb(row); }
		/// <summary>
		/// Returning something other than Level here would change only lookups, because Serialize
		/// does not use LevelOf.
		/// </summary>
		protected override int LevelOf(TroopGreedProperty property) { return property.Level; }
	}
}
