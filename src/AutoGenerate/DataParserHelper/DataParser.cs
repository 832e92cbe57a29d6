/*
 * Turns raw table rows into lists of property objects and moves those lists to and from a
 * count-prefixed binary block, with one class per table. In each class, FillDbData pushes rows
 * into a row store, WriteProperties rebuilds the property list from the store's rows, and
 * Serialize writes the list's count as a short followed by each entry's own bytes. DeSerialize
 * reads that layout back into a fresh list and leaves the store alone, so a later WriteProperties
 * replaces the loaded list with whatever the store holds. Lookups scan the list for the first
 * entry with a matching key.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.IO;
using UnityEngine;

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	///攻城器
	/// </summary>
	[Serializable]
	public class TroopSniperPropertyData : DataBase
	{
		/// <summary>
		/// Row store that FillDbData feeds and WriteProperties reads; DeSerialize never touches it.
		/// </summary>
		public db_troop_sniper_manager db_manager = new db_troop_sniper_manager();
		/// <summary>
		/// Rebuilt in place by WriteProperties but replaced by a new instance in DeSerialize, so a
		/// reference to this list taken before DeSerialize keeps the old entries.
		/// </summary>
		public List<TroopSniperProperty> TroopSniperPropertyList = new List<TroopSniperProperty>();

	    /// <summary>
	    /// The field initialisers still give an empty store and an empty list here, the same as
	    /// with the manager overload.
	    /// </summary>
	    public TroopSniperPropertyData()
		{}
		
		/// <summary>
		/// Only forwards manager to the DataBase constructor; the store and list come from the
		/// field initialisers.
		/// </summary>
		public TroopSniperPropertyData(DataManager manager) :
		base(manager)
		{
		}
		
		/// <summary>
		/// Must run before WriteProperties, which builds properties only from what the store
		/// already holds.
		/// </summary>
		public override void FillDbData(List<db_base> dbs)
		{
			// The foreach casts each element to db_troop_sniper, so an element of another row type
			// throws InvalidCastException partway through, after the earlier rows were already
			// added; a null element passes the cast.
			foreach(db_troop_sniper data in dbs)
			{
				db_manager.AddDbData(data);
			}
		}

		public override void WriteProperties()
		{
			// Clearing first makes the list mirror the store instead of growing on each call; an
			// empty store leaves an empty list.
			TroopSniperPropertyList.Clear();
			List<db_troop_sniper> alldata = db_manager.GetDataList();
			
			foreach(db_troop_sniper data in alldata)
			{
				// One new object per row, filled by FillByDb, so entries keep the store's row
				// order.
				TroopSniperProperty property = new TroopSniperProperty();
				property.FillByDb(data);
				TroopSniperPropertyList.Add(property);
			}
		}

        /// <summary>
        /// Linear search by Level: returns the first entry whose Level equals key, or default when
        /// none does. With Levels 1, 2, 2 and key 2 the first level-2 entry is returned; with key 3
        /// the result is default (null for a class).
        /// </summary>
        public TroopSniperProperty GetPropertyByKeyName(int key)
        {
            var result = TroopSniperPropertyList.Find(tmp => { return tmp.Level == key; });
            return result;
        }

	public override void Serialize(MemoryStream stream)
	{
		// The count goes out as a 16-bit short, so DeSerialize reads back the right number of
		// entries only while the list holds at most 32767.
		RecordHelper.WriteShort(stream, (short)TroopSniperPropertyList.Count);
		
		foreach(TroopSniperProperty data in TroopSniperPropertyList)
		{
			// Each entry writes its own fields; DeSerialize depends on the same per-entry layout
			// and order.
			data.Serialize(stream);
		}
		
	}
		
	public override void DeSerialize(MemoryStream stream)
	{
		
		// Must read exactly what Serialize wrote, count first; a zero or negative count leaves the
		// list empty and reads nothing further.
		int count = RecordHelper.ReadShort(stream);
		TroopSniperPropertyList = new List<TroopSniperProperty>();
		
		for (int i = 0; i < count; i++)
		{
			TroopSniperProperty property = new TroopSniperProperty();
			// Each entry reads its own bytes from the current stream position, so entries come
			// back in the order they were written.
			property.DeSerialize(stream);
			TroopSniperPropertyList.Add(property);
		}
		
		
	}
		
	}
}
////////////////维度:Level///////////////////////////////////////////
////////////////////////////////////////////////////////////////////

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	///坦克
	/// </summary>
	[Serializable]
	public class TroopTankPropertyData : DataBase
	{
		/// <summary>
		/// Store for tank rows, filled only through FillDbData.
		/// </summary>
		public db_troop_tank_manager db_manager = new db_troop_tank_manager();
		public List<TroopTankProperty> TroopTankPropertyList = new List<TroopTankProperty>();

	    public TroopTankPropertyData()
		{}
		
		public TroopTankPropertyData(DataManager manager) :
		base(manager)
		{
		}
		
		public override void FillDbData(List<db_base> dbs)
		{
			// As in the other classes, each element is cast to db_troop_tank and a row of another
			// type throws InvalidCastException.
			foreach(db_troop_tank data in dbs)
			{
				db_manager.AddDbData(data);
			}
		}

		public override void WriteProperties()
		{
			TroopTankPropertyList.Clear();
			List<db_troop_tank> alldata = db_manager.GetDataList();
			
			foreach(db_troop_tank data in alldata)
			{
				TroopTankProperty property = new TroopTankProperty();
				property.FillByDb(data);
				TroopTankPropertyList.Add(property);
			}
		}

        /// <summary>
        /// First entry whose Level equals key, or default if no level matches.
        /// </summary>
        public TroopTankProperty GetPropertyByKeyName(int key)
        {
            var result = TroopTankPropertyList.Find(tmp => { return tmp.Level == key; });
            return result;
        }

	public override void Serialize(MemoryStream stream)
	{
		// Same short count prefix, so at most 32767 entries round-trip.
		RecordHelper.WriteShort(stream, (short)TroopTankPropertyList.Count);
		
		foreach(TroopTankProperty data in TroopTankPropertyList)
		{
			data.Serialize(stream);
		}
		
	}
		
	public override void DeSerialize(MemoryStream stream)
	{
		
		int count = RecordHelper.ReadShort(stream);
		// A fresh list, not a cleared one; previously held references keep the old entries.
		TroopTankPropertyList = new List<TroopTankProperty>();
		
		for (int i = 0; i < count; i++)
		{
			TroopTankProperty property = new TroopTankProperty();
			property.DeSerialize(stream);
			TroopTankPropertyList.Add(property);
		}
		
		
	}
		
	}
}
////////////////维度:Level///////////////////////////////////////////
////////////////////////////////////////////////////////////////////

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	///醉士
	/// </summary>
	[Serializable]
	public class TroopWorkerPropertyData : DataBase
	{
		/// <summary>
		/// Store for worker rows; WriteProperties reads it back through GetDataList.
		/// </summary>
		public db_troop_worker_manager db_manager = new db_troop_worker_manager();
		public List<TroopWorkerProperty> TroopWorkerPropertyList = new List<TroopWorkerProperty>();

	    public TroopWorkerPropertyData()
		{}
		
		public TroopWorkerPropertyData(DataManager manager) :
		base(manager)
		{
		}
		
		public override void FillDbData(List<db_base> dbs)
		{
			// Each element must be a db_troop_worker or the cast throws.
			foreach(db_troop_worker data in dbs)
			{
				db_manager.AddDbData(data);
			}
		}

		public override void WriteProperties()
		{
			TroopWorkerPropertyList.Clear();
			List<db_troop_worker> alldata = db_manager.GetDataList();
			
			foreach(db_troop_worker data in alldata)
			{
				TroopWorkerProperty property = new TroopWorkerProperty();
				property.FillByDb(data);
				TroopWorkerPropertyList.Add(property);
			}
		}

        /// <summary>
        /// Matches on Level; duplicate levels resolve to the earliest entry.
        /// </summary>
        public TroopWorkerProperty GetPropertyByKeyName(int key)
        {
            var result = TroopWorkerPropertyList.Find(tmp => { return tmp.Level == key; });
            return result;
        }

	public override void Serialize(MemoryStream stream)
	{
		// Count prefix first, then each entry in list order.
		RecordHelper.WriteShort(stream, (short)TroopWorkerPropertyList.Count);
		
		foreach(TroopWorkerProperty data in TroopWorkerPropertyList)
		{
			data.Serialize(stream);
		}
		
	}
		
	public override void DeSerialize(MemoryStream stream)
	{
		
		int count = RecordHelper.ReadShort(stream);
		// Replaces the list, so DeSerialize alone restores the data without the store.
		TroopWorkerPropertyList = new List<TroopWorkerProperty>();
		
		for (int i = 0; i < count; i++)
		{
			TroopWorkerProperty property = new TroopWorkerProperty();
			property.DeSerialize(stream);
			TroopWorkerPropertyList.Add(property);
		}
		
		
	}
		
	}
}
////////////////维度:Level///////////////////////////////////////////
////////////////////////////////////////////////////////////////////

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	///Vip特效内容
	/// </summary>
	[Serializable]
	public class VipAffectContentData : DataBase
	{
		/// <summary>
		/// Store for VIP content rows.
		/// </summary>
		public db_vipAffectContent_manager db_manager = new db_vipAffectContent_manager();
		public List<VipAffectContent> VipAffectContentList = new List<VipAffectContent>();

	    public VipAffectContentData()
		{}
		
		public VipAffectContentData(DataManager manager) :
		base(manager)
		{
		}
		
		public override void FillDbData(List<db_base> dbs)
		{
			// Each element is cast to db_vipAffectContent; a mismatched type throws
			// InvalidCastException.
			foreach(db_vipAffectContent data in dbs)
			{
				db_manager.AddDbData(data);
			}
		}

		public override void WriteProperties()
		{
			VipAffectContentList.Clear();
			List<db_vipAffectContent> alldata = db_manager.GetDataList();
			
			foreach(db_vipAffectContent data in alldata)
			{
				VipAffectContent property = new VipAffectContent();
				property.FillByDb(data);
				VipAffectContentList.Add(property);
			}
		}

        public VipAffectContent GetPropertyByKeyName(int key)
        {
            // Keyed on Level like the troop tables; returns default when nothing matches.
            var result = VipAffectContentList.Find(tmp => { return tmp.Level == key; });
            return result;
        }

	public override void Serialize(MemoryStream stream)
	{
		// At most 32767 entries fit the short count.
		RecordHelper.WriteShort(stream, (short)VipAffectContentList.Count);
		
		foreach(VipAffectContent data in VipAffectContentList)
		{
			data.Serialize(stream);
		}
		
	}
		
	public override void DeSerialize(MemoryStream stream)
	{
		
		int count = RecordHelper.ReadShort(stream);
		// A new list per call, so repeated DeSerialize calls never accumulate entries.
		VipAffectContentList = new List<VipAffectContent>();
		
		for (int i = 0; i < count; i++)
		{
			VipAffectContent property = new VipAffectContent();
			property.DeSerialize(stream);
			VipAffectContentList.Add(property);
		}
		
		
	}
		
	}
}
////////////////维度:Level///////////////////////////////////////////
////////////////////////////////////////////////////////////////////

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	///vip道具
	/// </summary>
	[Serializable]
	public class VipItemData : DataBase
	{
		/// <summary>
		/// Store for VIP item rows.
		/// </summary>
		public db_vipItem_manager db_manager = new db_vipItem_manager();
		public List<VipItem> VipItemList = new List<VipItem>();

	    public VipItemData()
		{}
		
		public VipItemData(DataManager manager) :
		base(manager)
		{
		}
		
		public override void FillDbData(List<db_base> dbs)
		{
			// The cast requires every element to be a db_vipItem.
			foreach(db_vipItem data in dbs)
			{
				db_manager.AddDbData(data);
			}
		}

		public override void WriteProperties()
		{
			VipItemList.Clear();
			List<db_vipItem> alldata = db_manager.GetDataList();
			
			foreach(db_vipItem data in alldata)
			{
				VipItem property = new VipItem();
				property.FillByDb(data);
				VipItemList.Add(property);
			}
		}

        public VipItem GetPropertyByKeyName(int key)
        {
            // Unlike the other classes here, this lookup compares Id rather than Level, returning
            // the first entry with that Id or default.
            var result = VipItemList.Find(tmp => { return tmp.Id == key; });
            return result;
        }

	public override void Serialize(MemoryStream stream)
	{
		// Short count prefix, then each item's own bytes.
		RecordHelper.WriteShort(stream, (short)VipItemList.Count);
		
		foreach(VipItem data in VipItemList)
		{
			data.Serialize(stream);
		}
		
	}
		
	public override void DeSerialize(MemoryStream stream)
	{
		
		int count = RecordHelper.ReadShort(stream);
		// Fresh list; the store stays as it was.
		VipItemList = new List<VipItem>();
		
		for (int i = 0; i < count; i++)
		{
			VipItem property = new VipItem();
			property.DeSerialize(stream);
			VipItemList.Add(property);
		}
		
		
	}
		
	}
}

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	///围墙
	/// </summary>
	[Serializable]
	public class WallPropertyData : DataBase
	{
		/// <summary>
		/// Store for wall rows.
		/// </summary>
		public db_wall_manager db_manager = new db_wall_manager();
		public List<WallProperty> WallPropertyList = new List<WallProperty>();

	    public WallPropertyData()
		{}
		
		public WallPropertyData(DataManager manager) :
		base(manager)
		{
		}
		
		public override void FillDbData(List<db_base> dbs)
		{
			// Each element is cast to db_wall.
			foreach(db_wall data in dbs)
			{
				db_manager.AddDbData(data);
			}
		}

		public override void WriteProperties()
		{
			WallPropertyList.Clear();
			List<db_wall> alldata = db_manager.GetDataList();
			
			foreach(db_wall data in alldata)
			{
				WallProperty property = new WallProperty();
				property.FillByDb(data);
				WallPropertyList.Add(property);
			}
		}

        public WallProperty GetPropertyByKeyName(int key)
        {
            // First entry with a matching Level, else default.
            var result = WallPropertyList.Find(tmp => { return tmp.Level == key; });
            return result;
        }

	public override void Serialize(MemoryStream stream)
	{
		// Count as a short, then each wall entry.
		RecordHelper.WriteShort(stream, (short)WallPropertyList.Count);
		
		foreach(WallProperty data in WallPropertyList)
		{
			data.Serialize(stream);
		}
		
	}
		
	public override void DeSerialize(MemoryStream stream)
	{
		
		int count = RecordHelper.ReadShort(stream);
		// Replaces the list rather than clearing it.
		WallPropertyList = new List<WallProperty>();
		
		for (int i = 0; i < count; i++)
		{
			WallProperty property = new WallProperty();
			property.DeSerialize(stream);
			WallPropertyList.Add(property);
		}
		
		
	}
		
	}
}
////////////////维度:Level///////////////////////////////////////////
////////////////////////////////////////////////////////////////////

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	///工人小屋
	/// </summary>
	[Serializable]
	public class WorkerShackPropertyData : DataBase
	{
		/// <summary>
		/// Store for worker shack rows.
		/// </summary>
		public db_worker_shack_manager db_manager = new db_worker_shack_manager();
		public List<WorkerShackProperty> WorkerShackPropertyList = new List<WorkerShackProperty>();

	    public WorkerShackPropertyData()
		{}
		
		public WorkerShackPropertyData(DataManager manager) :
		base(manager)
		{
		}
		
		public override void FillDbData(List<db_base> dbs)
		{
			// Each element must be a db_worker_shack or the cast throws.
			foreach(db_worker_shack data in dbs)
			{
				db_manager.AddDbData(data);
			}
		}

		public override void WriteProperties()
		{
			WorkerShackPropertyList.Clear();
			List<db_worker_shack> alldata = db_manager.GetDataList();
			
			foreach(db_worker_shack data in alldata)
			{
				WorkerShackProperty property = new WorkerShackProperty();
				property.FillByDb(data);
				WorkerShackPropertyList.Add(property);
			}
		}

        public WorkerShackProperty GetPropertyByKeyName(int key)
        {
            // Lookup by Level, first match wins.
            var result = WorkerShackPropertyList.Find(tmp => { return tmp.Level == key; });
            return result;
        }

	public override void Serialize(MemoryStream stream)
	{
		// Same count-prefixed layout as the other classes.
		RecordHelper.WriteShort(stream, (short)WorkerShackPropertyList.Count);
		
		foreach(WorkerShackProperty data in WorkerShackPropertyList)
		{
			data.Serialize(stream);
		}
		
	}
		
	public override void DeSerialize(MemoryStream stream)
	{
		
		int count = RecordHelper.ReadShort(stream);
		// New list instance on every DeSerialize.
		WorkerShackPropertyList = new List<WorkerShackProperty>();
		
		for (int i = 0; i < count; i++)
		{
			WorkerShackProperty property = new WorkerShackProperty();
			property.DeSerialize(stream);
			WorkerShackPropertyList.Add(property);
		}
		
		
	}
		
	}
}
////////////////维度:Level///////////////////////////////////////////
////////////////////////////////////////////////////////////////////

namespace AutoGenerate.DataParserHelper
{
	/// <summary>
	///工人小屋修建大小
	/// </summary>
	[Serializable]
	public class WorkerShackSizePropertyData : DataBase
	{
		/// <summary>
		/// Store for shack size rows.
		/// </summary>
		public db_worker_shackSize_manager db_manager = new db_worker_shackSize_manager();
		public List<WorkerShackSizeProperty> WorkerShackSizePropertyList = new List<WorkerShackSizeProperty>();

	    public WorkerShackSizePropertyData()
		{}
		
		public WorkerShackSizePropertyData(DataManager manager) :
		base(manager)
		{
		}
		
		public override void FillDbData(List<db_base> dbs)
		{
			// Each element is cast to db_worker_shackSize.
			foreach(db_worker_shackSize data in dbs)
			{
				db_manager.AddDbData(data);
			}
		}

		public override void WriteProperties()
		{
			WorkerShackSizePropertyList.Clear();
			List<db_worker_shackSize> alldata = db_manager.GetDataList();
			
			foreach(db_worker_shackSize data in alldata)
			{
				WorkerShackSizeProperty property = new WorkerShackSizeProperty();
				property.FillByDb(data);
				WorkerShackSizePropertyList.Add(property);
			}
		}

        public WorkerShackSizeProperty GetPropertyByKeyName(int key)
        {
            // First entry whose Level equals key, or default.
            var result = WorkerShackSizePropertyList.Find(tmp => { return tmp.Level == key; });
            return result;
        }

	public override void Serialize(MemoryStream stream)
	{
		// Short count prefix limits the list to 32767 entries.
		RecordHelper.WriteShort(stream, (short)WorkerShackSizePropertyList.Count);
		
		foreach(WorkerShackSizeProperty data in WorkerShackSizePropertyList)
		{
			data.Serialize(stream);
		}
		
	}
		
	public override void DeSerialize(MemoryStream stream)
	{
		
		int count = RecordHelper.ReadShort(stream);
		// The list is rebuilt here from the stream alone, leaving the store untouched.
		WorkerShackSizePropertyList = new List<WorkerShackSizeProperty>();
		
		for (int i = 0; i < count; i++)
		{
			WorkerShackSizeProperty property = new WorkerShackSizeProperty();
			property.DeSerialize(stream);
			WorkerShackSizePropertyList.Add(property);
		}
		
		
	}
		
	}
}
////////////////维度:Level///////////////////////////////////////////
////////////////////////////////////////////////////////////////////
