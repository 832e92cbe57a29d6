/*
 * Describes a production state: an id, two arrays of int-value macros, a producing flag, an int
 * remaining time, a long check time and a soldier type. Serialization writes these in declaration
 * order, each array as an Int32 count (-1 for null) followed by its nested macros. ReadImpl
 * mirrors that order exactly. Equals and GetHashCode each draw on all seven values.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Rudp;

namespace Message
{
	public class RecordTroopProducingMacro : AbstractMacro
	{
		public RecordTroopProducingMacro()
		{
		}

		public RecordTroopProducingMacro(int Uid, RecordIntValueMacro[] ProducingQueue, RecordIntValueMacro[] ProducingNum, bool IsProducing, int LeftTime, long LastCheckedTime, int ProducingSoldierType)
		{
			this.Uid = Uid;
			this.ProducingQueue = ProducingQueue;
			this.ProducingNum = ProducingNum;
			this.IsProducing = IsProducing;
			this.LeftTime = LeftTime;
			this.LastCheckedTime = LastCheckedTime;
			this.ProducingSoldierType = ProducingSoldierType;
		}

		public int Uid { get; set;}
		public RecordIntValueMacro[] ProducingQueue { get; set;}
		public RecordIntValueMacro[] ProducingNum { get; set;}
		public bool IsProducing { get; set;}
		public int LeftTime { get; set;}
		public long LastCheckedTime { get; set;}
		public int ProducingSoldierType { get; set;}
 
		public override short MacroType 
		{ 
			get
			{
			    return 107;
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

		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt32(buffer, Uid);
			// Each array carries its own count, so ProducingQueue and ProducingNum lengths travel
			// independently of each other.
			if (ProducingQueue != null)
			{
				MessageUtil.WriteInt32(buffer, ProducingQueue.Length);
				foreach (RecordIntValueMacro ProducingQueueElem in ProducingQueue)
				{
					MessageUtil.WriteMacro(buffer, ProducingQueueElem);
				}
			}
			else
			{
				MessageUtil.WriteInt32(buffer, -1);
			}
			if (ProducingNum != null)
			{
				MessageUtil.WriteInt32(buffer, ProducingNum.Length);
				foreach (RecordIntValueMacro ProducingNumElem in ProducingNum)
				{
					MessageUtil.WriteMacro(buffer, ProducingNumElem);
				}
			}
			else
			{
				MessageUtil.WriteInt32(buffer, -1);
			}
			// The scalar tail follows both arrays, so a reader that miscounts either array also
			// misreads the flag, the times and the soldier type.
			MessageUtil.WriteBool(buffer, IsProducing);
			MessageUtil.WriteInt32(buffer, LeftTime);
			MessageUtil.WriteInt64(buffer, LastCheckedTime);
			MessageUtil.WriteInt32(buffer, ProducingSoldierType);
        }

		public override void ReadImpl(RudpBuffer buffer)
		{
			Uid = MessageUtil.ReadInt32(buffer);
			{
				int length;
				length = MessageUtil.ReadInt32(buffer);
				// Any negative count leaves ProducingQueue as it was before the read (null on a
				// fresh instance) instead of setting it to null.
				if (length >= 0)
				{
					List<RecordIntValueMacro> ProducingQueueItems = new List<RecordIntValueMacro>();
					for (int ProducingQueueInd = 0; ProducingQueueInd < length; ProducingQueueInd++)
					{
						ProducingQueueItems.Add((RecordIntValueMacro)MessageUtil.ReadMacro(buffer));
					}
					ProducingQueue = ProducingQueueItems.ToArray();
				}
			}
			{
				int length;
				length = MessageUtil.ReadInt32(buffer);
				if (length >= 0)
				{
					List<RecordIntValueMacro> ProducingNumItems = new List<RecordIntValueMacro>();
					for (int ProducingNumInd = 0; ProducingNumInd < length; ProducingNumInd++)
					{
						ProducingNumItems.Add((RecordIntValueMacro)MessageUtil.ReadMacro(buffer));
					}
					ProducingNum = ProducingNumItems.ToArray();
				}
			}
			// These four reads must stay after both array blocks to match WriteImpl's layout.
			IsProducing = MessageUtil.ReadBool(buffer);
			LeftTime = MessageUtil.ReadInt32(buffer);
			LastCheckedTime = MessageUtil.ReadInt64(buffer);
			ProducingSoldierType = MessageUtil.ReadInt32(buffer);
		}
		
		public override bool Equals(object obj)
		{
			RecordTroopProducingMacro rhs = obj as RecordTroopProducingMacro;
            if ( rhs == null )
            {
                return false;
            }
			
			// No builder term here: the id and scalars are compared directly, and the arrays
			// through EqualsBuilder.ArrayEquals.
			return Uid == rhs.Uid
				&& EqualsBuilder.ArrayEquals(ProducingQueue, rhs.ProducingQueue)
				&& EqualsBuilder.ArrayEquals(ProducingNum, rhs.ProducingNum)
				&& IsProducing == rhs.IsProducing
				&& LeftTime == rhs.LeftTime
				&& LastCheckedTime == rhs.LastCheckedTime
				&& ProducingSoldierType == rhs.ProducingSoldierType;
		}

        /// <summary>
        /// Folds each value into a running hash seeded with 17, multiplying by 31 at each step. Uid
        /// 1 gives 17*31+1 = 528, then 528*31 plus the queue's array hash, and so on. The bool and
        /// long use their own GetHashCode, and unchecked lets overflow wrap.
        /// </summary>
        public override int GetHashCode()
		{
			unchecked
			{
				int hash = 17;
				hash = hash * 31 + Uid;
				hash = hash * 31 + HashCodeBuilder.ArrayHash(ProducingQueue);
				hash = hash * 31 + HashCodeBuilder.ArrayHash(ProducingNum);
				hash = hash * 31 + IsProducing.GetHashCode();
				hash = hash * 31 + LeftTime;
				hash = hash * 31 + LastCheckedTime.GetHashCode();
				hash = hash * 31 + ProducingSoldierType;
				return hash;
			}
		}

        /// <summary>
        /// Appends each field after its label in declaration order, separated by commas;
        /// IsProducing prints as True or False.
        /// </summary>
        public override string ToString()
        {
			StringBuilder _builder = new StringBuilder();
			_builder.Append("RecordTroopProducingMacro [");
			_builder.Append("Uid = ");
			_builder.Append(Uid);
			_builder.Append(", ");
			_builder.Append("ProducingQueue = ");
			_builder.Append(ProducingQueue);
			_builder.Append(", ");
			_builder.Append("ProducingNum = ");
			_builder.Append(ProducingNum);
			_builder.Append(", ");
			_builder.Append("IsProducing = ");
			_builder.Append(IsProducing);
			_builder.Append(", ");
			_builder.Append("LeftTime = ");
			_builder.Append(LeftTime);
			_builder.Append(", ");
			_builder.Append("LastCheckedTime = ");
			_builder.Append(LastCheckedTime);
			_builder.Append(", ");
			_builder.Append("ProducingSoldierType = ");
			_builder.Append(ProducingSoldierType);
			_builder.Append("]");
			return _builder.ToString();
        }
	}
}
