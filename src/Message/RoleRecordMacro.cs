/*
 * Bundles a role's record: an id, four more ints, two float production bonuses, two further ints,
 * three arrays of nested record macros and one single nested equipment macro. WriteImpl sends the
 * nine scalars, then each array as an Int32 count (-1 for null) with its elements, and then the
 * single macro. ReadImpl consumes the same sequence. Equals and GetHashCode each walk all thirteen
 * properties in declaration order.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Rudp;

namespace Message
{
	public class RoleRecordMacro : AbstractMacro
	{
		public RoleRecordMacro()
		{
		}

		/// <summary>
		/// Stores the arrays and the nested macro by reference, so later changes made to them
		/// through the caller's references show through this instance.
		/// </summary>
		public RoleRecordMacro(int Uid, int Crystal, int PlayerFame, int PlayerExp, int PlayerLevel, float GoldAdditionProduction, float EnergyAdditionProduction, int CurrentActiveHeroName, int MaxEquipmentCount, RecordHeroInfoMacro[] HeroInfoList, RecordEquipmentInfoMacro[] EquipmentInfoList, RecordStageLevelInfoMacro[] StageLevelInfoList, RecordEquipmentInfoMacro UntreatedEquipment)
		{
			this.Uid = Uid;
			this.Crystal = Crystal;
			this.PlayerFame = PlayerFame;
			this.PlayerExp = PlayerExp;
			this.PlayerLevel = PlayerLevel;
			this.GoldAdditionProduction = GoldAdditionProduction;
			this.EnergyAdditionProduction = EnergyAdditionProduction;
			this.CurrentActiveHeroName = CurrentActiveHeroName;
			this.MaxEquipmentCount = MaxEquipmentCount;
			this.HeroInfoList = HeroInfoList;
			this.EquipmentInfoList = EquipmentInfoList;
			this.StageLevelInfoList = StageLevelInfoList;
			this.UntreatedEquipment = UntreatedEquipment;
		}

		public int Uid { get; set;}
		public int Crystal { get; set;}
		public int PlayerFame { get; set;}
		public int PlayerExp { get; set;}
		public int PlayerLevel { get; set;}
		public float GoldAdditionProduction { get; set;}
		public float EnergyAdditionProduction { get; set;}
		public int CurrentActiveHeroName { get; set;}
		public int MaxEquipmentCount { get; set;}
		public RecordHeroInfoMacro[] HeroInfoList { get; set;}
		public RecordEquipmentInfoMacro[] EquipmentInfoList { get; set;}
		public RecordStageLevelInfoMacro[] StageLevelInfoList { get; set;}
		public RecordEquipmentInfoMacro UntreatedEquipment { get; set;}
 
		public override short MacroType 
		{ 
			get
			{
			    return 101;
			}
		}

		/// <summary>
		/// No nested local types exist here, so any requested code throws an ArgumentException that
		/// names it.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "'s class does not exist");
		}

		/// <summary>
		/// The scalars go first in a fixed sequence. Inserting a field anywhere shifts everything
		/// after it, so ReadImpl must change at the same spot.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt32(buffer, Uid);
			MessageUtil.WriteInt32(buffer, Crystal);
			MessageUtil.WriteInt32(buffer, PlayerFame);
			MessageUtil.WriteInt32(buffer, PlayerExp);
			MessageUtil.WriteInt32(buffer, PlayerLevel);
			MessageUtil.WriteFloat(buffer, GoldAdditionProduction);
			MessageUtil.WriteFloat(buffer, EnergyAdditionProduction);
			MessageUtil.WriteInt32(buffer, CurrentActiveHeroName);
			MessageUtil.WriteInt32(buffer, MaxEquipmentCount);
			// Null and empty differ on the wire: null sends -1 with no elements, while an empty
			// array sends 0.
			if (HeroInfoList != null)
			{
				MessageUtil.WriteInt32(buffer, HeroInfoList.Length);
				foreach (RecordHeroInfoMacro HeroInfoListElem in HeroInfoList)
				{
					MessageUtil.WriteMacro(buffer, HeroInfoListElem);
				}
			}
			else
			{
				MessageUtil.WriteInt32(buffer, -1);
			}
			if (EquipmentInfoList != null)
			{
				MessageUtil.WriteInt32(buffer, EquipmentInfoList.Length);
				foreach (RecordEquipmentInfoMacro EquipmentInfoListElem in EquipmentInfoList)
				{
					MessageUtil.WriteMacro(buffer, EquipmentInfoListElem);
				}
			}
			else
			{
				MessageUtil.WriteInt32(buffer, -1);
			}
			if (StageLevelInfoList != null)
			{
				MessageUtil.WriteInt32(buffer, StageLevelInfoList.Length);
				foreach (RecordStageLevelInfoMacro StageLevelInfoListElem in StageLevelInfoList)
				{
					MessageUtil.WriteMacro(buffer, StageLevelInfoListElem);
				}
			}
			else
			{
				MessageUtil.WriteInt32(buffer, -1);
			}
			// The single equipment macro is written with no count prefix and no null branch here,
			// unlike the three arrays.
			MessageUtil.WriteMacro(buffer, UntreatedEquipment);
        }

		public override void ReadImpl(RudpBuffer buffer)
		{
			// Each read must match WriteImpl's order and width: five Int32, two Float, then two
			// Int32.
			Uid = MessageUtil.ReadInt32(buffer);
			Crystal = MessageUtil.ReadInt32(buffer);
			PlayerFame = MessageUtil.ReadInt32(buffer);
			PlayerExp = MessageUtil.ReadInt32(buffer);
			PlayerLevel = MessageUtil.ReadInt32(buffer);
			GoldAdditionProduction = MessageUtil.ReadFloat(buffer);
			EnergyAdditionProduction = MessageUtil.ReadFloat(buffer);
			CurrentActiveHeroName = MessageUtil.ReadInt32(buffer);
			MaxEquipmentCount = MessageUtil.ReadInt32(buffer);
			{
				int length;
				length = MessageUtil.ReadInt32(buffer);
				// A count of -1, or any other negative value, skips assignment, so HeroInfoList
				// keeps its prior value; the two blocks below follow the same rule.
				if (length >= 0)
				{
					List<RecordHeroInfoMacro> HeroInfoListItems = new List<RecordHeroInfoMacro>();
					for (int HeroInfoListInd = 0; HeroInfoListInd < length; HeroInfoListInd++)
					{
						// The cast requires the nested macro to be a RecordHeroInfoMacro; a macro
						// of another class throws InvalidCastException.
						HeroInfoListItems.Add((RecordHeroInfoMacro)MessageUtil.ReadMacro(buffer));
					}
					HeroInfoList = HeroInfoListItems.ToArray();
				}
			}
			{
				int length;
				length = MessageUtil.ReadInt32(buffer);
				if (length >= 0)
				{
					List<RecordEquipmentInfoMacro> EquipmentInfoListItems = new List<RecordEquipmentInfoMacro>();
					for (int EquipmentInfoListInd = 0; EquipmentInfoListInd < length; EquipmentInfoListInd++)
					{
						EquipmentInfoListItems.Add((RecordEquipmentInfoMacro)MessageUtil.ReadMacro(buffer));
					}
					EquipmentInfoList = EquipmentInfoListItems.ToArray();
				}
			}
			{
				int length;
				length = MessageUtil.ReadInt32(buffer);
				if (length >= 0)
				{
					List<RecordStageLevelInfoMacro> StageLevelInfoListItems = new List<RecordStageLevelInfoMacro>();
					for (int StageLevelInfoListInd = 0; StageLevelInfoListInd < length; StageLevelInfoListInd++)
					{
						StageLevelInfoListItems.Add((RecordStageLevelInfoMacro)MessageUtil.ReadMacro(buffer));
					}
					StageLevelInfoList = StageLevelInfoListItems.ToArray();
				}
			}
			// Read last, matching its position as the final item WriteImpl sends.
			UntreatedEquipment = (RecordEquipmentInfoMacro)MessageUtil.ReadMacro(buffer);
		}
		
		/// <summary>
		/// Null and objects of other classes return false before any field is touched.
		/// </summary>
		public override bool Equals(object obj)
		{
			RoleRecordMacro rhs = obj as RoleRecordMacro;
            if ( rhs == null )
            {
                return false;
            }
			
			// Scalars use ==, so a NaN production bonus makes the record unequal to itself. The
			// arrays go through EqualsBuilder.ArrayEquals, and the single macro through
			// object.Equals, which is true for two nulls and false when only one side is null.
			return Uid == rhs.Uid
				&& Crystal == rhs.Crystal
				&& PlayerFame == rhs.PlayerFame
				&& PlayerExp == rhs.PlayerExp
				&& PlayerLevel == rhs.PlayerLevel
				&& GoldAdditionProduction == rhs.GoldAdditionProduction
				&& EnergyAdditionProduction == rhs.EnergyAdditionProduction
				&& CurrentActiveHeroName == rhs.CurrentActiveHeroName
				&& MaxEquipmentCount == rhs.MaxEquipmentCount
				&& EqualsBuilder.ArrayEquals(HeroInfoList, rhs.HeroInfoList)
				&& EqualsBuilder.ArrayEquals(EquipmentInfoList, rhs.EquipmentInfoList)
				&& EqualsBuilder.ArrayEquals(StageLevelInfoList, rhs.StageLevelInfoList)
				&& object.Equals(UntreatedEquipment, rhs.UntreatedEquipment);
		}

        /// <summary>
        /// Uses a 17-seeded, times-31 fold: Uid 3 gives 17*31+3 = 530, then Crystal is added to
        /// 530*31 = 16430. Overflow wraps under unchecked.
        /// </summary>
        public override int GetHashCode()
		{
			unchecked
			{
				int hash = 17;
				hash = hash * 31 + Uid;
				hash = hash * 31 + Crystal;
				hash = hash * 31 + PlayerFame;
				hash = hash * 31 + PlayerExp;
				hash = hash * 31 + PlayerLevel;
				// The floats are hashed with float.GetHashCode, so their fractional parts count
				// toward the result.
				hash = hash * 31 + GoldAdditionProduction.GetHashCode();
				hash = hash * 31 + EnergyAdditionProduction.GetHashCode();
				hash = hash * 31 + CurrentActiveHeroName;
				hash = hash * 31 + MaxEquipmentCount;
				hash = hash * 31 + HashCodeBuilder.ArrayHash(HeroInfoList);
				hash = hash * 31 + HashCodeBuilder.ArrayHash(EquipmentInfoList);
				hash = hash * 31 + HashCodeBuilder.ArrayHash(StageLevelInfoList);
				// A null UntreatedEquipment adds 0, in line with object.Equals treating two nulls
				// as equal.
				hash = hash * 31 + (UntreatedEquipment == null ? 0 : UntreatedEquipment.GetHashCode());
				return hash;
			}
		}

        /// <summary>
        /// Lists every property as a "Name = value" pair in declaration order inside
        /// "RoleRecordMacro [...]"; a null UntreatedEquipment leaves its slot empty.
        /// </summary>
        public override string ToString()
        {
			StringBuilder _builder = new StringBuilder();
			_builder.Append("RoleRecordMacro [");
			_builder.Append("Uid = ");
			_builder.Append(Uid);
			_builder.Append(", ");
			_builder.Append("Crystal = ");
			_builder.Append(Crystal);
			_builder.Append(", ");
			_builder.Append("PlayerFame = ");
			_builder.Append(PlayerFame);
			_builder.Append(", ");
			_builder.Append("PlayerExp = ");
			_builder.Append(PlayerExp);
			_builder.Append(", ");
			_builder.Append("PlayerLevel = ");
			_builder.Append(PlayerLevel);
			_builder.Append(", ");
			_builder.Append("GoldAdditionProduction = ");
			_builder.Append(GoldAdditionProduction);
			_builder.Append(", ");
			_builder.Append("EnergyAdditionProduction = ");
			_builder.Append(EnergyAdditionProduction);
			_builder.Append(", ");
			_builder.Append("CurrentActiveHeroName = ");
			_builder.Append(CurrentActiveHeroName);
			_builder.Append(", ");
			_builder.Append("MaxEquipmentCount = ");
			_builder.Append(MaxEquipmentCount);
			_builder.Append(", ");
			_builder.Append("HeroInfoList = ");
			_builder.Append(HeroInfoList);
			_builder.Append(", ");
			_builder.Append("EquipmentInfoList = ");
			_builder.Append(EquipmentInfoList);
			_builder.Append(", ");
			_builder.Append("StageLevelInfoList = ");
			_builder.Append(StageLevelInfoList);
			_builder.Append(", ");
			_builder.Append("UntreatedEquipment = ");
			_builder.Append(UntreatedEquipment);
			_builder.Append("]");
			return _builder.ToString();
        }
	}
}
