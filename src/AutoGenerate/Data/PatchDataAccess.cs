/*
 * Defines record classes that each mirror one database row type. FillByDb copies a row's values
 * in, Serialize appends them to a MemoryStream through RecordHelper, and DeSerialize reads them
 * back into the same fields. No field tags, counts or lengths are written, so a stream decodes
 * only if the reader and writer handle the same fields in the same sequence and with the same int,
 * float or string call. Enum fields are stored as their int values. The four hero classes keep Exp
 * in a byte array behind a property.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
#region Classes
	#region GoldMineProperty

		/// <summary>
		/// Holds the per-level values of a gold mine row. FillByDb, Serialize and DeSerialize
		/// handle the same eight int fields, in the order they are declared.
		/// </summary>
		[Serializable]
		public class GoldMineProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public int Hitpoints;
        		public int UpgradingCostMana;
        		public int UpgradingTime;
        		public int ResourcePerHour;
        		public int GoldCapacity;
        		public int MainBuildingLv;
        		public int Exp;

#endregion
			
			/// <summary>
			/// Leaves every field at its default of 0 until FillByDb or DeSerialize runs.
			/// </summary>
			public GoldMineProperty() {}

			public void FillByDb(db_base data)
			{
				// The as cast yields null when data is null or is not a db_gold_mine, and the next
				// line then throws NullReferenceException, so callers must pass the matching row
				// type.
				db_gold_mine vs = data as db_gold_mine;

				Level = vs.Level;
				Hitpoints = vs.Hitpoints;
				UpgradingCostMana = vs.UpgradingCostMana;
				UpgradingTime = vs.UpgradingTime;
				ResourcePerHour = vs.ResourcePerHour;
				GoldCapacity = vs.GoldCapacity;
				MainBuildingLv = vs.MainBuildingLv;
				Exp = vs.Exp;
			}

			/// <summary>
			/// Writes all eight ints with no count or marker. Any write added, removed or moved
			/// here must be mirrored in DeSerialize, or every later field is read from the wrong
			/// place.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteInt(stream, Hitpoints);
				RecordHelper.WriteInt(stream, UpgradingCostMana);
				RecordHelper.WriteInt(stream, UpgradingTime);
				RecordHelper.WriteInt(stream, ResourcePerHour);
				RecordHelper.WriteInt(stream, GoldCapacity);
				RecordHelper.WriteInt(stream, MainBuildingLv);
				RecordHelper.WriteInt(stream, Exp);
			}

			/// <summary>
			/// No offsets are passed, so each read depends on the stream's current position. One
			/// extra or missing read shifts every field after it.
			/// </summary>
			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				Hitpoints = RecordHelper.ReadInt(stream);
				UpgradingCostMana = RecordHelper.ReadInt(stream);
				UpgradingTime = RecordHelper.ReadInt(stream);
				ResourcePerHour = RecordHelper.ReadInt(stream);
				GoldCapacity = RecordHelper.ReadInt(stream);
				MainBuildingLv = RecordHelper.ReadInt(stream);
				Exp = RecordHelper.ReadInt(stream);

						
			}
		}
#endregion
#region GoldMineSizeProperty

		/// <summary>
		/// Holds per-level placement values: an int Level followed by ten floats for scale, shadow
		/// and position. GoldStorageSizeProperty and LuckyHouseSizeProperty repeat this exact
		/// shape.
		/// </summary>
		[Serializable]
		public class GoldMineSizeProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public float ScaleX;
        		public float ScaleY;
        		public float ShadowScaleX;
        		public float ShadowScaleY;
        		public float ShadowPosX;
        		public float ShadowPosY;
        		public float ShadowPosZ;
        		public float PosX;
        		public float PosY;
        		public float PosZ;

#endregion
			
			public GoldMineSizeProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_gold_mineSize. Any other argument makes vs null, and reading Level
				// throws.
				db_gold_mineSize vs = data as db_gold_mineSize;

				Level = vs.Level;
				ScaleX = vs.ScaleX;
				ScaleY = vs.ScaleY;
				ShadowScaleX = vs.ShadowScaleX;
				ShadowScaleY = vs.ShadowScaleY;
				ShadowPosX = vs.ShadowPosX;
				ShadowPosY = vs.ShadowPosY;
				ShadowPosZ = vs.ShadowPosZ;
				PosX = vs.PosX;
				PosY = vs.PosY;
				PosZ = vs.PosZ;
			}

			/// <summary>
			/// Level is the only int and is written with WriteInt, so it pairs with ReadInt in
			/// DeSerialize. The ten floats follow as ScaleX, ScaleY, then the shadow X/Y scale and
			/// X/Y/Z position, then the X/Y/Z position.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteFloat(stream, ScaleX);
				RecordHelper.WriteFloat(stream, ScaleY);
				RecordHelper.WriteFloat(stream, ShadowScaleX);
				RecordHelper.WriteFloat(stream, ShadowScaleY);
				RecordHelper.WriteFloat(stream, ShadowPosX);
				RecordHelper.WriteFloat(stream, ShadowPosY);
				RecordHelper.WriteFloat(stream, ShadowPosZ);
				RecordHelper.WriteFloat(stream, PosX);
				RecordHelper.WriteFloat(stream, PosY);
				RecordHelper.WriteFloat(stream, PosZ);
			}

			/// <summary>
			/// Mirrors Serialize call for call: one ReadInt, then ten ReadFloat calls in the same
			/// field order.
			/// </summary>
			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				ScaleX = RecordHelper.ReadFloat(stream);
				ScaleY = RecordHelper.ReadFloat(stream);
				ShadowScaleX = RecordHelper.ReadFloat(stream);
				ShadowScaleY = RecordHelper.ReadFloat(stream);
				ShadowPosX = RecordHelper.ReadFloat(stream);
				ShadowPosY = RecordHelper.ReadFloat(stream);
				ShadowPosZ = RecordHelper.ReadFloat(stream);
				PosX = RecordHelper.ReadFloat(stream);
				PosY = RecordHelper.ReadFloat(stream);
				PosZ = RecordHelper.ReadFloat(stream);

						
			}
		}
#endregion
#region GoldStorageProperty

		/// <summary>
		/// Same layout as GoldMineProperty without ResourcePerHour, so seven ints. Because the
		/// field counts differ, one type's DeSerialize cannot read a record written by the other.
		/// </summary>
		[Serializable]
		public class GoldStorageProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public int Hitpoints;
        		public int UpgradingCostMana;
        		public int UpgradingTime;
        		public int GoldCapacity;
        		public int MainBuildingLv;
        		public int Exp;

#endregion
			
			public GoldStorageProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_gold_storage. Otherwise the as cast gives null and the first field
				// copy throws.
				db_gold_storage vs = data as db_gold_storage;

				Level = vs.Level;
				Hitpoints = vs.Hitpoints;
				UpgradingCostMana = vs.UpgradingCostMana;
				UpgradingTime = vs.UpgradingTime;
				GoldCapacity = vs.GoldCapacity;
				MainBuildingLv = vs.MainBuildingLv;
				Exp = vs.Exp;
			}

			/// <summary>
			/// Writes seven ints. GoldCapacity follows UpgradingTime directly here, whereas in
			/// GoldMineProperty ResourcePerHour sits between them.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteInt(stream, Hitpoints);
				RecordHelper.WriteInt(stream, UpgradingCostMana);
				RecordHelper.WriteInt(stream, UpgradingTime);
				RecordHelper.WriteInt(stream, GoldCapacity);
				RecordHelper.WriteInt(stream, MainBuildingLv);
				RecordHelper.WriteInt(stream, Exp);
			}

			/// <summary>
			/// Reads the seven ints back in the order Serialize wrote them.
			/// </summary>
			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				Hitpoints = RecordHelper.ReadInt(stream);
				UpgradingCostMana = RecordHelper.ReadInt(stream);
				UpgradingTime = RecordHelper.ReadInt(stream);
				GoldCapacity = RecordHelper.ReadInt(stream);
				MainBuildingLv = RecordHelper.ReadInt(stream);
				Exp = RecordHelper.ReadInt(stream);

						
			}
		}
#endregion
#region GoldStorageSizeProperty

		/// <summary>
		/// Holds an int Level and ten floats, identical in shape and stream order to
		/// GoldMineSizeProperty.
		/// </summary>
		[Serializable]
		public class GoldStorageSizeProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public float ScaleX;
        		public float ScaleY;
        		public float ShadowScaleX;
        		public float ShadowScaleY;
        		public float ShadowPosX;
        		public float ShadowPosY;
        		public float ShadowPosZ;
        		public float PosX;
        		public float PosY;
        		public float PosZ;

#endregion
			
			public GoldStorageSizeProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_gold_storageSize. A null or different row makes vs null, and the
				// copy throws.
				db_gold_storageSize vs = data as db_gold_storageSize;

				Level = vs.Level;
				ScaleX = vs.ScaleX;
				ScaleY = vs.ScaleY;
				ShadowScaleX = vs.ShadowScaleX;
				ShadowScaleY = vs.ShadowScaleY;
				ShadowPosX = vs.ShadowPosX;
				ShadowPosY = vs.ShadowPosY;
				ShadowPosZ = vs.ShadowPosZ;
				PosX = vs.PosX;
				PosY = vs.PosY;
				PosZ = vs.PosZ;
			}

			/// <summary>
			/// Writes one int followed by ten floats. The ReadInt/ReadFloat sequence in DeSerialize
			/// has to match this one to one.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteFloat(stream, ScaleX);
				RecordHelper.WriteFloat(stream, ScaleY);
				RecordHelper.WriteFloat(stream, ShadowScaleX);
				RecordHelper.WriteFloat(stream, ShadowScaleY);
				RecordHelper.WriteFloat(stream, ShadowPosX);
				RecordHelper.WriteFloat(stream, ShadowPosY);
				RecordHelper.WriteFloat(stream, ShadowPosZ);
				RecordHelper.WriteFloat(stream, PosX);
				RecordHelper.WriteFloat(stream, PosY);
				RecordHelper.WriteFloat(stream, PosZ);
			}

			/// <summary>
			/// Restores Level first, then the floats in the order they were written.
			/// </summary>
			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				ScaleX = RecordHelper.ReadFloat(stream);
				ScaleY = RecordHelper.ReadFloat(stream);
				ShadowScaleX = RecordHelper.ReadFloat(stream);
				ShadowScaleY = RecordHelper.ReadFloat(stream);
				ShadowPosX = RecordHelper.ReadFloat(stream);
				ShadowPosY = RecordHelper.ReadFloat(stream);
				ShadowPosZ = RecordHelper.ReadFloat(stream);
				PosX = RecordHelper.ReadFloat(stream);
				PosY = RecordHelper.ReadFloat(stream);
				PosZ = RecordHelper.ReadFloat(stream);

						
			}
		}
#endregion
#region HeavyTrapProperty

		/// <summary>
		/// Holds trap stats that mix ints, two enums and two floats. The stream keeps no type
		/// information, so each WriteInt or WriteFloat must line up with the same kind of read at
		/// the same position.
		/// </summary>
		[Serializable]
		public class HeavyTrapProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public int Hitpoints;
        		public int UpgradingCostGold;
        		public int UpgradingTime;
        		public int MainBuildingLv;
        		public TargetType TargetType;
        		public DamageType DamageType;
        		public int Damage;
        		public int Range;
        		public float Radius;
        		public float Delay;
        		public int AoeLimit;
        		public int Exp;

#endregion
			
			public HeavyTrapProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_heavy_trap. Otherwise vs is null and the first access throws
				// NullReferenceException.
				db_heavy_trap vs = data as db_heavy_trap;

				Level = vs.Level;
				Hitpoints = vs.Hitpoints;
				UpgradingCostGold = vs.UpgradingCostGold;
				UpgradingTime = vs.UpgradingTime;
				MainBuildingLv = vs.MainBuildingLv;
				TargetType = vs.TargetType;
				DamageType = vs.DamageType;
				Damage = vs.Damage;
				Range = vs.Range;
				Radius = vs.Radius;
				Delay = vs.Delay;
				AoeLimit = vs.AoeLimit;
				Exp = vs.Exp;
			}

			/// <summary>
			/// Writes thirteen values: five ints, the two enums as ints, Damage and Range, then
			/// Radius and Delay as the only floats, and finally AoeLimit and Exp.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteInt(stream, Hitpoints);
				RecordHelper.WriteInt(stream, UpgradingCostGold);
				RecordHelper.WriteInt(stream, UpgradingTime);
				RecordHelper.WriteInt(stream, MainBuildingLv);
				// Casting to int writes the enum member's numeric value. For example, a member
				// declared as 2 goes out as 2, so renumbering TargetType or DamageType changes
				// what stored data decodes to.
				RecordHelper.WriteInt(stream, (int)TargetType);
				RecordHelper.WriteInt(stream, (int)DamageType);
				RecordHelper.WriteInt(stream, Damage);
				RecordHelper.WriteInt(stream, Range);
				RecordHelper.WriteFloat(stream, Radius);
				RecordHelper.WriteFloat(stream, Delay);
				RecordHelper.WriteInt(stream, AoeLimit);
				RecordHelper.WriteInt(stream, Exp);
			}

			/// <summary>
			/// Reads back in write order. The enum casts happen at the sixth and seventh positions.
			/// </summary>
			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				Hitpoints = RecordHelper.ReadInt(stream);
				UpgradingCostGold = RecordHelper.ReadInt(stream);
				UpgradingTime = RecordHelper.ReadInt(stream);
				MainBuildingLv = RecordHelper.ReadInt(stream);
				// The cast from int does no range check. A number with no matching TargetType
				// member is kept as that raw value rather than rejected.
				TargetType = (TargetType)RecordHelper.ReadInt(stream);
				DamageType = (DamageType)RecordHelper.ReadInt(stream);
				Damage = RecordHelper.ReadInt(stream);
				Range = RecordHelper.ReadInt(stream);
				// Radius and Delay are read with ReadFloat because they were written with
				// WriteFloat. Switching either to ReadInt would misalign the two ints that follow.
				Radius = RecordHelper.ReadFloat(stream);
				Delay = RecordHelper.ReadFloat(stream);
				AoeLimit = RecordHelper.ReadInt(stream);
				Exp = RecordHelper.ReadInt(stream);

						
			}
		}
#endregion
#region HeroMageProperty

		/// <summary>
		/// Holds per-level hero stats. Exp is a property over _ExpBytes instead of a plain field,
		/// and the other three hero classes here repeat this layout exactly.
		/// </summary>
		[Serializable]
		public class HeroMageProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public HeroTitle HeroTitle;
        		public int Life;
        		public int Dps;
        		public int DamagePerAttack;
        		public float AttackPerSecond;
        		/// <summary>
        		/// Stores Exp in whatever form BufferBite.Bite returns. It stays null until Exp is
        		/// first assigned.
        		/// </summary>
        		private byte[] _ExpBytes;
        		public int Speed;
        		public float CuringSpeed;
#endregion

        		/// <summary>
        		/// The getter returns 0 while _ExpBytes is null, and otherwise decodes it with
        		/// BufferBite.DebiteInt. The setter widens the int to long before calling
        		/// BufferBite.Bite and replaces the array on every assignment.
        		/// </summary>
        		public int Exp
        		{
        			get
        			{
        				if (_ExpBytes == null)
        				{
        					return 0;
        				}
        				return BufferBite.DebiteInt(_ExpBytes);
        			}
        			set
        			{
        				_ExpBytes = BufferBite.Bite((long)value);
        			}
        		}
			
			/// <summary>
			/// _ExpBytes starts as null, so Exp reads as 0 until FillByDb or DeSerialize assigns
			/// it.
			/// </summary>
			public HeroMageProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_hero_mage. Any other argument leaves vs null, and reading Level
				// throws.
				db_hero_mage vs = data as db_hero_mage;

				Level = vs.Level;
				HeroTitle = vs.HeroTitle;
				Life = vs.Life;
				Dps = vs.Dps;
				DamagePerAttack = vs.DamagePerAttack;
				AttackPerSecond = vs.AttackPerSecond;
				// This goes through the Exp setter, so the row's value is kept in byte form rather
				// than as an int field.
				Exp = vs.Exp;
				Speed = vs.Speed;
				CuringSpeed = vs.CuringSpeed;
			}

			/// <summary>
			/// Writes nine values, with HeroTitle stored as its int value and AttackPerSecond and
			/// CuringSpeed as floats.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteInt(stream, (int)HeroTitle);
				RecordHelper.WriteInt(stream, Life);
				RecordHelper.WriteInt(stream, Dps);
				RecordHelper.WriteInt(stream, DamagePerAttack);
				RecordHelper.WriteFloat(stream, AttackPerSecond);
				// Reads the Exp getter, so the stream receives the plain int and not the bytes in
				// _ExpBytes. An object whose Exp was never set writes 0 here.
				RecordHelper.WriteInt(stream, Exp);
				RecordHelper.WriteInt(stream, Speed);
				RecordHelper.WriteFloat(stream, CuringSpeed);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				// The HeroTitle cast is unchecked, so an unknown number is kept as a raw enum
				// value.
				HeroTitle = (HeroTitle)RecordHelper.ReadInt(stream);
				Life = RecordHelper.ReadInt(stream);
				Dps = RecordHelper.ReadInt(stream);
				DamagePerAttack = RecordHelper.ReadInt(stream);
				AttackPerSecond = RecordHelper.ReadFloat(stream);
				// Assigning through the setter rebuilds _ExpBytes from the int just read. Exp is
				// the seventh value, between AttackPerSecond and Speed.
				Exp = RecordHelper.ReadInt(stream);
				Speed = RecordHelper.ReadInt(stream);
				CuringSpeed = RecordHelper.ReadFloat(stream);

						
			}
		}
#endregion
#region HeroNinjaProperty

		/// <summary>
		/// Same fields, Exp handling and stream order as HeroMageProperty, filled from a
		/// db_hero_ninja row instead.
		/// </summary>
		[Serializable]
		public class HeroNinjaProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public HeroTitle HeroTitle;
        		public int Life;
        		public int Dps;
        		public int DamagePerAttack;
        		public float AttackPerSecond;
        		/// <summary>
        		/// Stays null until Exp is set. While it is null, the Exp getter reports 0.
        		/// </summary>
        		private byte[] _ExpBytes;
        		public int Speed;
        		public float CuringSpeed;
#endregion

        		/// <summary>
        		/// The getter decodes _ExpBytes with DebiteInt or returns 0 if the array is null.
        		/// The setter stores BufferBite.Bite of the value widened to long.
        		/// </summary>
        		public int Exp
        		{
        			get
        			{
        				if (_ExpBytes == null)
        				{
        					return 0;
        				}
        				return BufferBite.DebiteInt(_ExpBytes);
        			}
        			set
        			{
        				_ExpBytes = BufferBite.Bite((long)value);
        			}
        		}
			
			public HeroNinjaProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_hero_ninja. A null or different row makes vs null, and the first
				// copy throws.
				db_hero_ninja vs = data as db_hero_ninja;

				Level = vs.Level;
				HeroTitle = vs.HeroTitle;
				Life = vs.Life;
				Dps = vs.Dps;
				DamagePerAttack = vs.DamagePerAttack;
				AttackPerSecond = vs.AttackPerSecond;
				// Stored through the setter, so Exp ends up in _ExpBytes.
				Exp = vs.Exp;
				Speed = vs.Speed;
				CuringSpeed = vs.CuringSpeed;
			}

			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteInt(stream, (int)HeroTitle);
				RecordHelper.WriteInt(stream, Life);
				RecordHelper.WriteInt(stream, Dps);
				RecordHelper.WriteInt(stream, DamagePerAttack);
				RecordHelper.WriteFloat(stream, AttackPerSecond);
				// The getter supplies a plain int, so the stream layout is the same as if Exp were
				// an ordinary field.
				RecordHelper.WriteInt(stream, Exp);
				RecordHelper.WriteInt(stream, Speed);
				RecordHelper.WriteFloat(stream, CuringSpeed);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				HeroTitle = (HeroTitle)RecordHelper.ReadInt(stream);
				Life = RecordHelper.ReadInt(stream);
				Dps = RecordHelper.ReadInt(stream);
				DamagePerAttack = RecordHelper.ReadInt(stream);
				AttackPerSecond = RecordHelper.ReadFloat(stream);
				// Re-encodes the read int into _ExpBytes through the setter, keeping position
				// seven in the sequence.
				Exp = RecordHelper.ReadInt(stream);
				Speed = RecordHelper.ReadInt(stream);
				CuringSpeed = RecordHelper.ReadFloat(stream);

						
			}
		}
#endregion
#region HeroPriestProperty

		/// <summary>
		/// Same shape as the other hero classes, copied from a db_hero_priest row.
		/// </summary>
		[Serializable]
		public class HeroPriestProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public HeroTitle HeroTitle;
        		public int Life;
        		public int Dps;
        		public int DamagePerAttack;
        		public float AttackPerSecond;
        		/// <summary>
        		/// Holds Exp in byte form and is null until the first assignment.
        		/// </summary>
        		private byte[] _ExpBytes;
        		public int Speed;
        		public float CuringSpeed;
#endregion

        		/// <summary>
        		/// Returns 0 for a null array and otherwise the value decoded by DebiteInt. The
        		/// setter widens to long and replaces the array.
        		/// </summary>
        		public int Exp
        		{
        			get
        			{
        				if (_ExpBytes == null)
        				{
        					return 0;
        				}
        				return BufferBite.DebiteInt(_ExpBytes);
        			}
        			set
        			{
        				_ExpBytes = BufferBite.Bite((long)value);
        			}
        		}
			
			public HeroPriestProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_hero_priest. Otherwise vs is null and the copy throws.
				db_hero_priest vs = data as db_hero_priest;

				Level = vs.Level;
				HeroTitle = vs.HeroTitle;
				Life = vs.Life;
				Dps = vs.Dps;
				DamagePerAttack = vs.DamagePerAttack;
				AttackPerSecond = vs.AttackPerSecond;
				Exp = vs.Exp;
				Speed = vs.Speed;
				CuringSpeed = vs.CuringSpeed;
			}

			/// <summary>
			/// The order must match DeSerialize exactly: int, enum-as-int, three ints, float, Exp
			/// int, int, float.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteInt(stream, (int)HeroTitle);
				RecordHelper.WriteInt(stream, Life);
				RecordHelper.WriteInt(stream, Dps);
				RecordHelper.WriteInt(stream, DamagePerAttack);
				RecordHelper.WriteFloat(stream, AttackPerSecond);
				RecordHelper.WriteInt(stream, Exp);
				RecordHelper.WriteInt(stream, Speed);
				RecordHelper.WriteFloat(stream, CuringSpeed);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				HeroTitle = (HeroTitle)RecordHelper.ReadInt(stream);
				Life = RecordHelper.ReadInt(stream);
				Dps = RecordHelper.ReadInt(stream);
				DamagePerAttack = RecordHelper.ReadInt(stream);
				AttackPerSecond = RecordHelper.ReadFloat(stream);
				// The setter turns the read int back into bytes.
				Exp = RecordHelper.ReadInt(stream);
				Speed = RecordHelper.ReadInt(stream);
				CuringSpeed = RecordHelper.ReadFloat(stream);

						
			}
		}
#endregion
#region HeroSwordmanProperty

		/// <summary>
		/// Same shape as the other hero classes, copied from a db_hero_swordman row.
		/// </summary>
		[Serializable]
		public class HeroSwordmanProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public HeroTitle HeroTitle;
        		public int Life;
        		public int Dps;
        		public int DamagePerAttack;
        		public float AttackPerSecond;
        		private byte[] _ExpBytes;
        		public int Speed;
        		public float CuringSpeed;
#endregion

        		/// <summary>
        		/// Same null-to-0 getter and long-widening setter as the other hero classes.
        		/// </summary>
        		public int Exp
        		{
        			get
        			{
        				if (_ExpBytes == null)
        				{
        					return 0;
        				}
        				return BufferBite.DebiteInt(_ExpBytes);
        			}
        			set
        			{
        				_ExpBytes = BufferBite.Bite((long)value);
        			}
        		}
			
			public HeroSwordmanProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_hero_swordman. A mismatched row gives null and throws on Level.
				db_hero_swordman vs = data as db_hero_swordman;

				Level = vs.Level;
				HeroTitle = vs.HeroTitle;
				Life = vs.Life;
				Dps = vs.Dps;
				DamagePerAttack = vs.DamagePerAttack;
				AttackPerSecond = vs.AttackPerSecond;
				Exp = vs.Exp;
				Speed = vs.Speed;
				CuringSpeed = vs.CuringSpeed;
			}

			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteInt(stream, (int)HeroTitle);
				RecordHelper.WriteInt(stream, Life);
				RecordHelper.WriteInt(stream, Dps);
				RecordHelper.WriteInt(stream, DamagePerAttack);
				RecordHelper.WriteFloat(stream, AttackPerSecond);
				// Writes the decoded int, which is 0 if Exp was never assigned.
				RecordHelper.WriteInt(stream, Exp);
				RecordHelper.WriteInt(stream, Speed);
				RecordHelper.WriteFloat(stream, CuringSpeed);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				HeroTitle = (HeroTitle)RecordHelper.ReadInt(stream);
				Life = RecordHelper.ReadInt(stream);
				Dps = RecordHelper.ReadInt(stream);
				DamagePerAttack = RecordHelper.ReadInt(stream);
				AttackPerSecond = RecordHelper.ReadFloat(stream);
				// Writes the value back into _ExpBytes via the setter.
				Exp = RecordHelper.ReadInt(stream);
				Speed = RecordHelper.ReadInt(stream);
				CuringSpeed = RecordHelper.ReadFloat(stream);

						
			}
		}
#endregion
#region IAPConfig

		/// <summary>
		/// Holds a purchase configuration row. Unlike the other classes it stores strings, and its
		/// five strings and three ints are streamed in declaration order.
		/// </summary>
		[Serializable]
		public class IAPConfig : PropertyBase
		{
#region datafield

			public string	type_id;
        		public string product_platform;
        		public string product_id;
        		public int gem;
        		public string title;
        		public int pp_money;
        		public int item_type;
        		public string item_param;

#endregion
			
			public IAPConfig() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_iap_config. Otherwise vs is null and reading type_id throws.
				db_iap_config vs = data as db_iap_config;

				type_id = vs.type_id;
				product_platform = vs.product_platform;
				product_id = vs.product_id;
				gem = vs.gem;
				title = vs.title;
				pp_money = vs.pp_money;
				item_type = vs.item_type;
				item_param = vs.item_param;
			}

			/// <summary>
			/// Strings and ints interleave, for example product_id third, then gem fourth, then
			/// title fifth. Each WriteString must match a ReadString at the same position in
			/// DeSerialize.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteString(stream, type_id);
				RecordHelper.WriteString(stream, product_platform);
				RecordHelper.WriteString(stream, product_id);
				RecordHelper.WriteInt(stream, gem);
				RecordHelper.WriteString(stream, title);
				RecordHelper.WriteInt(stream, pp_money);
				RecordHelper.WriteInt(stream, item_type);
				RecordHelper.WriteString(stream, item_param);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				// Reads the three leading strings first, mirroring Serialize before the first int,
				// gem.
				type_id = RecordHelper.ReadString(stream);
				product_platform = RecordHelper.ReadString(stream);
				product_id = RecordHelper.ReadString(stream);
				gem = RecordHelper.ReadInt(stream);
				title = RecordHelper.ReadString(stream);
				pp_money = RecordHelper.ReadInt(stream);
				item_type = RecordHelper.ReadInt(stream);
				item_param = RecordHelper.ReadString(stream);

						
			}
		}
#endregion
#region KFameSettings

		/// <summary>
		/// Holds three values, an int ID and two floats, copied and streamed in declaration order.
		/// </summary>
		[Serializable]
		public class KFameSettings : PropertyBase
		{
#region datafield

			public int	ID;
        		public float PlayerFameForK;
        		public float KFame;

#endregion
			
			public KFameSettings() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_KFame. Any other argument makes vs null, and the copy throws.
				db_KFame vs = data as db_KFame;

				ID = vs.ID;
				PlayerFameForK = vs.PlayerFameForK;
				KFame = vs.KFame;
			}

			/// <summary>
			/// Writes ID as an int followed by two floats. DeSerialize reads one ReadInt and then
			/// two ReadFloat calls to match.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, ID);
				RecordHelper.WriteFloat(stream, PlayerFameForK);
				RecordHelper.WriteFloat(stream, KFame);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				ID = RecordHelper.ReadInt(stream);
				PlayerFameForK = RecordHelper.ReadFloat(stream);
				KFame = RecordHelper.ReadFloat(stream);

						
			}
		}
#endregion
#region LootCoefProperty

		/// <summary>
		/// Keyed by a BuildingType enum rather than an int level, followed by a float and an int.
		/// </summary>
		[Serializable]
		public class LootCoefProperty : PropertyBase
		{
#region datafield

			public BuildingType	BuildingType;
        		public float PercentagePreserve;
        		public int ResourceCeiling;

#endregion
			
			public LootCoefProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_LootCoef. Otherwise vs is null and the first copy throws.
				db_LootCoef vs = data as db_LootCoef;

				BuildingType = vs.BuildingType;
				PercentagePreserve = vs.PercentagePreserve;
				ResourceCeiling = vs.ResourceCeiling;
			}

			public override void Serialize(MemoryStream stream)
			{
				// BuildingType goes out as its numeric value, so the enum's numbering must stay
				// stable for stored records to decode to the same type.
				RecordHelper.WriteInt(stream, (int)BuildingType);
				RecordHelper.WriteFloat(stream, PercentagePreserve);
				RecordHelper.WriteInt(stream, ResourceCeiling);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				// The cast back to BuildingType is unchecked. A number with no matching member is
				// kept as a raw value.
				BuildingType = (BuildingType)RecordHelper.ReadInt(stream);
				PercentagePreserve = RecordHelper.ReadFloat(stream);
				ResourceCeiling = RecordHelper.ReadInt(stream);

						
			}
		}
#endregion
#region LootMapMultiplierProperty

		/// <summary>
		/// Holds an int ID, an int DiffBaseLV and a float Multiplier, streamed in that order.
		/// </summary>
		[Serializable]
		public class LootMapMultiplierProperty : PropertyBase
		{
#region datafield

			public int	ID;
        		public int DiffBaseLV;
        		public float Multiplier;

#endregion
			
			public LootMapMultiplierProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_LootMapMultiplier. A null or different row makes vs null and
				// throws.
				db_LootMapMultiplier vs = data as db_LootMapMultiplier;

				ID = vs.ID;
				DiffBaseLV = vs.DiffBaseLV;
				Multiplier = vs.Multiplier;
			}

			/// <summary>
			/// Two ints then one float. DeSerialize must use ReadInt twice before ReadFloat.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, ID);
				RecordHelper.WriteInt(stream, DiffBaseLV);
				RecordHelper.WriteFloat(stream, Multiplier);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				ID = RecordHelper.ReadInt(stream);
				DiffBaseLV = RecordHelper.ReadInt(stream);
				Multiplier = RecordHelper.ReadFloat(stream);

						
			}
		}
#endregion
#region LuckyHouseProperty

		/// <summary>
		/// Holds six ints. This is GoldStorageProperty's layout without GoldCapacity, so Exp
		/// follows MainBuildingLv directly.
		/// </summary>
		[Serializable]
		public class LuckyHouseProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public int Hitpoints;
        		public int UpgradingCostMana;
        		public int UpgradingTime;
        		public int MainBuildingLv;
        		public int Exp;

#endregion
			
			public LuckyHouseProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_lucky_house. Otherwise the as cast yields null and the copy
				// throws.
				db_lucky_house vs = data as db_lucky_house;

				Level = vs.Level;
				Hitpoints = vs.Hitpoints;
				UpgradingCostMana = vs.UpgradingCostMana;
				UpgradingTime = vs.UpgradingTime;
				MainBuildingLv = vs.MainBuildingLv;
				Exp = vs.Exp;
			}

			/// <summary>
			/// Writes the six ints in declaration order, which DeSerialize repeats.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteInt(stream, Hitpoints);
				RecordHelper.WriteInt(stream, UpgradingCostMana);
				RecordHelper.WriteInt(stream, UpgradingTime);
				RecordHelper.WriteInt(stream, MainBuildingLv);
				RecordHelper.WriteInt(stream, Exp);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				Hitpoints = RecordHelper.ReadInt(stream);
				UpgradingCostMana = RecordHelper.ReadInt(stream);
				UpgradingTime = RecordHelper.ReadInt(stream);
				MainBuildingLv = RecordHelper.ReadInt(stream);
				Exp = RecordHelper.ReadInt(stream);

						
			}
		}
#endregion
#region LuckyHouseSizeProperty

		/// <summary>
		/// Holds an int Level and ten floats, the same placement layout as the other size classes.
		/// </summary>
		[Serializable]
		public class LuckyHouseSizeProperty : PropertyBase
		{
#region datafield

			public int	Level;
        		public float ScaleX;
        		public float ScaleY;
        		public float ShadowScaleX;
        		public float ShadowScaleY;
        		public float ShadowPosX;
        		public float ShadowPosY;
        		public float ShadowPosZ;
        		public float PosX;
        		public float PosY;
        		public float PosZ;

#endregion
			
			public LuckyHouseSizeProperty() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_lucky_houseSize. A mismatched argument gives null and throws on
				// Level.
				db_lucky_houseSize vs = data as db_lucky_houseSize;

				Level = vs.Level;
				ScaleX = vs.ScaleX;
				ScaleY = vs.ScaleY;
				ShadowScaleX = vs.ShadowScaleX;
				ShadowScaleY = vs.ShadowScaleY;
				ShadowPosX = vs.ShadowPosX;
				ShadowPosY = vs.ShadowPosY;
				ShadowPosZ = vs.ShadowPosZ;
				PosX = vs.PosX;
				PosY = vs.PosY;
				PosZ = vs.PosZ;
			}

			/// <summary>
			/// One WriteInt, then ten WriteFloat calls. The DeSerialize reads below follow the same
			/// sequence.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteInt(stream, Level);
				RecordHelper.WriteFloat(stream, ScaleX);
				RecordHelper.WriteFloat(stream, ScaleY);
				RecordHelper.WriteFloat(stream, ShadowScaleX);
				RecordHelper.WriteFloat(stream, ShadowScaleY);
				RecordHelper.WriteFloat(stream, ShadowPosX);
				RecordHelper.WriteFloat(stream, ShadowPosY);
				RecordHelper.WriteFloat(stream, ShadowPosZ);
				RecordHelper.WriteFloat(stream, PosX);
				RecordHelper.WriteFloat(stream, PosY);
				RecordHelper.WriteFloat(stream, PosZ);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				Level = RecordHelper.ReadInt(stream);
				ScaleX = RecordHelper.ReadFloat(stream);
				ScaleY = RecordHelper.ReadFloat(stream);
				ShadowScaleX = RecordHelper.ReadFloat(stream);
				ShadowScaleY = RecordHelper.ReadFloat(stream);
				ShadowPosX = RecordHelper.ReadFloat(stream);
				ShadowPosY = RecordHelper.ReadFloat(stream);
				ShadowPosZ = RecordHelper.ReadFloat(stream);
				PosX = RecordHelper.ReadFloat(stream);
				PosY = RecordHelper.ReadFloat(stream);
				PosZ = RecordHelper.ReadFloat(stream);

						
			}
		}
#endregion
#region MBaseHeroSettings

		/// <summary>
		/// All four fields are floats with no int key. The first value in the stream is
		/// BaseLVFormBase.
		/// </summary>
		[Serializable]
		public class MBaseHeroSettings : PropertyBase
		{
#region datafield

			public float	BaseLVFormBase;
        		public float mBase;
        		public float mHero;
        		public float HeroLVavg;

#endregion
			
			public MBaseHeroSettings() {}

			public void FillByDb(db_base data)
			{
				// Requires a db_mBaseHero. Otherwise vs is null and the first copy throws
				// NullReferenceException.
				db_mBaseHero vs = data as db_mBaseHero;

				BaseLVFormBase = vs.BaseLVFormBase;
				mBase = vs.mBase;
				mHero = vs.mHero;
				HeroLVavg = vs.HeroLVavg;
			}

			/// <summary>
			/// Writes four floats in declaration order. DeSerialize reads four floats back in that
			/// order.
			/// </summary>
			public override void Serialize(MemoryStream stream)
			{
				RecordHelper.WriteFloat(stream, BaseLVFormBase);
				RecordHelper.WriteFloat(stream, mBase);
				RecordHelper.WriteFloat(stream, mHero);
				RecordHelper.WriteFloat(stream, HeroLVavg);
			}

			public override void DeSerialize(MemoryStream stream)
			{
				BaseLVFormBase = RecordHelper.ReadFloat(stream);
				mBase = RecordHelper.ReadFloat(stream);
				mHero = RecordHelper.ReadFloat(stream);
				HeroLVavg = RecordHelper.ReadFloat(stream);

						
			}
		}
#endregion
#endregion
}
