/*
 * Records an upgrading troop type, an int remaining time, a long check time and a list of
 * per-troop info macros. The scalars are written first, then the list as an Int32 count (-1 for
 * null) and its nested macros; ReadImpl reads in the same order. Equality and hashing use LINQ and
 * a manual fold rather than the array helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Rudp;

namespace Message
{
	public class RecordTroopTechnologyMacro : AbstractMacro
	{
		public RecordTroopTechnologyMacro()
		{
		}

		public RecordTroopTechnologyMacro(int UpgradingTroopType, int LeftTime, long LastCheckedTime, RecordTroopInfoMacro[] TroopInfoList)
		{
			this.UpgradingTroopType = UpgradingTroopType;
			this.LeftTime = LeftTime;
			this.LastCheckedTime = LastCheckedTime;
			this.TroopInfoList = TroopInfoList;
		}

		public int UpgradingTroopType { get; set;}
		public int LeftTime { get; set;}
		public long LastCheckedTime { get; set;}
		public RecordTroopInfoMacro[] TroopInfoList { get; set;}
 
		public override short MacroType 
		{ 
			get
			{
			    return 109;
			}
		}

		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "'s class does not exist");
		}

		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt32(buffer, UpgradingTroopType);
			MessageUtil.WriteInt32(buffer, LeftTime);
			MessageUtil.WriteInt64(buffer, LastCheckedTime);
			if (TroopInfoList != null)
			{
				MessageUtil.WriteInt32(buffer, TroopInfoList.Length);
				foreach (RecordTroopInfoMacro TroopInfoListElem in TroopInfoList)
				{
					MessageUtil.WriteMacro(buffer, TroopInfoListElem);
				}
			}
			else
			{
				MessageUtil.WriteInt32(buffer, -1);
			}
        }

		public override void ReadImpl(RudpBuffer buffer)
		{
			UpgradingTroopType = MessageUtil.ReadInt32(buffer);
			LeftTime = MessageUtil.ReadInt32(buffer);
			LastCheckedTime = MessageUtil.ReadInt64(buffer);
			{
				int length;
				length = MessageUtil.ReadInt32(buffer);
				// A negative count leaves TroopInfoList unchanged, so on a fresh instance it stays
				// null.
				if (length >= 0)
				{
					List<RecordTroopInfoMacro> TroopInfoListItems = new List<RecordTroopInfoMacro>();
					for (int TroopInfoListInd = 0; TroopInfoListInd < length; TroopInfoListInd++)
					{
						TroopInfoListItems.Add((RecordTroopInfoMacro)MessageUtil.ReadMacro(buffer));
					}
					TroopInfoList = TroopInfoListItems.ToArray();
				}
			}
		}
		
		public override bool Equals(object obj)
		{
			RecordTroopTechnologyMacro rhs = obj as RecordTroopTechnologyMacro;
            if ( rhs == null )
            {
                return false;
            }
			
			// The lists match when they are the same reference (which covers both null), or when
			// both are non-null and SequenceEqual, which calls RecordTroopInfoMacro.Equals on each
			// element in order. A null list never equals an empty one.
			return UpgradingTroopType == rhs.UpgradingTroopType
				&& LeftTime == rhs.LeftTime
				&& LastCheckedTime == rhs.LastCheckedTime
				&& (TroopInfoList == rhs.TroopInfoList
					|| (TroopInfoList != null && rhs.TroopInfoList != null && TroopInfoList.SequenceEqual(rhs.TroopInfoList)));
		}

        public override int GetHashCode()
		{
			unchecked
			{
				// Seeds with UpgradingTroopType instead of a constant: type 2 with LeftTime 5
				// gives 2*31+5 = 67 before the check time is folded in.
				int hash = UpgradingTroopType;
				hash = hash * 31 + LeftTime;
				hash = hash * 31 + LastCheckedTime.GetHashCode();
				// A null list adds no terms, so it hashes like an empty list. That is allowed,
				// because Equals keeps them unequal and only equal objects must share a hash.
				if (TroopInfoList != null)
				{
					foreach (RecordTroopInfoMacro TroopInfoListElem in TroopInfoList)
					{
						// Null elements contribute 0, so a list holding a null entry still hashes
						// without throwing.
						hash = hash * 31 + (TroopInfoListElem == null ? 0 : TroopInfoListElem.GetHashCode());
					}
				}
				return hash;
			}
		}

        public override string ToString()
        {
			StringBuilder _builder = new StringBuilder();
			_builder.Append("RecordTroopTechnologyMacro [");
			_builder.Append("UpgradingTroopType = ");
			_builder.Append(UpgradingTroopType);
			_builder.Append(", ");
			_builder.Append("LeftTime = ");
			_builder.Append(LeftTime);
			_builder.Append(", ");
			_builder.Append("LastCheckedTime = ");
			_builder.Append(LastCheckedTime);
			_builder.Append(", ");
			_builder.Append("TroopInfoList = ");
			_builder.Append(TroopInfoList);
			_builder.Append("]");
			return _builder.ToString();
        }
	}
}
