/*
 * Sends a player id and an array of RecordTroopProducingMacro as a network message over a
 * RudpBuffer. The array is sent as an Int32 count followed by each element through
 * MessageUtil.WriteMacro, and count -1 stands for a null array. ReadImpl rebuilds the array by
 * reading that many macros and casting each one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_MODIFY_TRAIN
 */
namespace Message {
	public class CgModifyTrain : AbstractNetMessage {
		public CgModifyTrain() {
			
		}

		public CgModifyTrain(long PlayerId, RecordTroopProducingMacro[] TroopProducingRecords) {
			this.PlayerId = PlayerId;
			this.TroopProducingRecords = TroopProducingRecords;
		}

		public long PlayerId {
			get;set;
		}

		public RecordTroopProducingMacro[] TroopProducingRecords {
			get;set;
		}


		override public short Type {
			get {
				return 0x8d;
			}
		}

		override public string TypeName{
			get{
				return "CG_MODIFY_TRAIN";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
			// For example, two records are written as Int64 PlayerId, Int32 2, and then the two
			// macros in array order. A null array writes only -1 after the id.
			if (TroopProducingRecords == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, TroopProducingRecords.Length);
				foreach(RecordTroopProducingMacro it in TroopProducingRecords) {
									MessageUtil.WriteMacro(buffer, it);
				}
			}
		}

		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			int TroopProducingRecordsLength = MessageUtil.ReadInt32(buffer);
			// A negative count leaves TroopProducingRecords as it was, and a count of 0 yields an
			// empty array rather than null.
			if (TroopProducingRecordsLength >= 0) {
				List<RecordTroopProducingMacro> recordList = new List<RecordTroopProducingMacro>();
				for(int i = 0; i < TroopProducingRecordsLength; i++) {
					// Each element read is cast to RecordTroopProducingMacro, so a macro of any
					// other type in the stream raises InvalidCastException here and stops the read
					// partway.
					recordList.Add((RecordTroopProducingMacro)MessageUtil.ReadMacro(buffer));
				}
				TroopProducingRecords = recordList.ToArray();
			}
		}

		override public bool Equals(object obj) {
			CgModifyTrain other = obj as CgModifyTrain;
			if (other == null) {
				return false;
			}
			
			EqualsBuilder builder = new EqualsBuilder();
			return builder.IsEquals;
		}

		override public int GetHashCode() {
			HashCodeBuilder builder = new HashCodeBuilder();
			return builder.HashCode;
		}

		override public String ToString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("CgModifyTrain [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append(", ");
			builder.Append("TroopProducingRecords = ");
			builder.Append((object)TroopProducingRecords);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
