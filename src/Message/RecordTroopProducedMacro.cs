/*
 * Pairs an id with two arrays of int-value macros, serialized as Uid and then each array as an
 * Int32 count followed by that many nested macros. A null array is sent as count -1. On reading,
 * any negative count leaves the property untouched, so a fresh instance keeps null. Equality and
 * hashing combine the id with element-wise array helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Rudp;

namespace Message
{
	public class RecordTroopProducedMacro : AbstractMacro
	{
		public RecordTroopProducedMacro()
		{
		}

		public RecordTroopProducedMacro(int Uid, RecordIntValueMacro[] TroopTypeList, RecordIntValueMacro[] TroopNumList)
		{
			this.Uid = Uid;
			this.TroopTypeList = TroopTypeList;
			this.TroopNumList = TroopNumList;
		}

		public int Uid { get; set;}
		public RecordIntValueMacro[] TroopTypeList { get; set;}
		public RecordIntValueMacro[] TroopNumList { get; set;}
 
		public override short MacroType 
		{ 
			get
			{
			    return 108;
			}
		}

		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "'s class does not exist");
		}

		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt32(buffer, Uid);
			// Null and empty differ on the wire: null writes -1, while an empty array writes 0 and
			// no elements.
			if (TroopTypeList != null)
			{
				MessageUtil.WriteInt32(buffer, TroopTypeList.Length);
				foreach (RecordIntValueMacro TroopTypeListElem in TroopTypeList)
				{
					MessageUtil.WriteMacro(buffer, TroopTypeListElem);
				}
			}
			else
			{
				MessageUtil.WriteInt32(buffer, -1);
			}
			if (TroopNumList != null)
			{
				MessageUtil.WriteInt32(buffer, TroopNumList.Length);
				foreach (RecordIntValueMacro TroopNumListElem in TroopNumList)
				{
					MessageUtil.WriteMacro(buffer, TroopNumListElem);
				}
			}
			else
			{
				MessageUtil.WriteInt32(buffer, -1);
			}
        }

		public override void ReadImpl(RudpBuffer buffer)
		{
			Uid = MessageUtil.ReadInt32(buffer);
			{
				int length;
				length = MessageUtil.ReadInt32(buffer);
				// A negative count skips assignment entirely, so reusing an instance for a second
				// read keeps the array from the earlier read in that case.
				if (length >= 0)
				{
					List<RecordIntValueMacro> TroopTypeListItems = new List<RecordIntValueMacro>();
					for (int TroopTypeListInd = 0; TroopTypeListInd < length; TroopTypeListInd++)
					{
						// If ReadMacro yields a macro of another class, this cast throws
						// InvalidCastException.
						TroopTypeListItems.Add((RecordIntValueMacro)MessageUtil.ReadMacro(buffer));
					}
					TroopTypeList = TroopTypeListItems.ToArray();
				}
			}
			{
				int length;
				length = MessageUtil.ReadInt32(buffer);
				if (length >= 0)
				{
					List<RecordIntValueMacro> TroopNumListItems = new List<RecordIntValueMacro>();
					for (int TroopNumListInd = 0; TroopNumListInd < length; TroopNumListInd++)
					{
						TroopNumListItems.Add((RecordIntValueMacro)MessageUtil.ReadMacro(buffer));
					}
					TroopNumList = TroopNumListItems.ToArray();
				}
			}
		}
		
		public override bool Equals(object obj)
		{
			RecordTroopProducedMacro rhs = obj as RecordTroopProducedMacro;
            if ( rhs == null )
            {
                return false;
            }
			
			return new EqualsBuilder().IsEquals
				&& Uid == rhs.Uid
				&& EqualsBuilder.ArrayEquals(TroopTypeList, rhs.TroopTypeList)
				&& EqualsBuilder.ArrayEquals(TroopNumList, rhs.TroopNumList);
		}

        /// <summary>
        /// Weights the four parts by powers of 31: the base hash times 29791, Uid times 961, the
        /// first array hash times 31, and the second as is. With Uid 2 the Uid term is 1922;
        /// unchecked lets the sum wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
		{
			return unchecked(new HashCodeBuilder().HashCode * 31 * 31 * 31
				+ Uid * 31 * 31
				+ HashCodeBuilder.ArrayHash(TroopTypeList) * 31
				+ HashCodeBuilder.ArrayHash(TroopNumList));
		}

        public override string ToString()
        {
			StringBuilder _builder = new StringBuilder();
			_builder.Append("RecordTroopProducedMacro [");
			_builder.Append("Uid = ");
			_builder.Append(Uid);
			_builder.Append(", ");
			_builder.Append("TroopTypeList = ");
			_builder.Append(TroopTypeList);
			_builder.Append(", ");
			_builder.Append("TroopNumList = ");
			_builder.Append(TroopNumList);
			_builder.Append("]");
			return _builder.ToString();
        }
	}
}
