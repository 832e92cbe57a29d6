/*
 * Sends a player id and an Int32 array, ReadArray, as a network message over a RudpBuffer. It uses
 * the same layout as CgMarkActivityNoticeRead under its own code, 0x2bf. The array is preceded by
 * its length, or by -1 when it is null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_MARK_NOTICE_READ
 */
namespace Message {
	public class CgMarkNoticeRead : AbstractNetMessage {
		public CgMarkNoticeRead() {
			
		}

		public CgMarkNoticeRead(long PlayerId, Int32[] ReadArray) {
			this.PlayerId = PlayerId;
			this.ReadArray = ReadArray;
		}

		public long PlayerId {
			get;set;
		}

		public Int32[] ReadArray {
			get;set;
		}


		override public short Type {
			get {
				return 0x2bf;
			}
		}

		override public string TypeName{
			get{
				return "CG_MARK_NOTICE_READ";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
			// Length prefix: -1 stands for a null array, and otherwise it is the item count. For
			// example, {10} becomes Int32 1 and then Int32 10 after the Int64 player id.
			if (ReadArray == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, ReadArray.Length);
				foreach(int i in ReadArray) {
									MessageUtil.WriteInt32(buffer, i);
				}
			}
		}

		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			int readArrayLength = MessageUtil.ReadInt32(buffer);
			// Only a count of zero or more builds a new array. A negative count reads nothing
			// further, so ReadArray keeps its previous value.
			if (readArrayLength >= 0) {
				List<Int32> readList = new List<Int32>();
				// Reads exactly the announced number of Int32 values, so the count must match the
				// number of items WriteImpl put after it.
				for(int i = 0; i < readArrayLength; i++) {
					readList.Add(MessageUtil.ReadInt32(buffer));
				}
				ReadArray = readList.ToArray();
			}
		}

		override public bool Equals(object obj) {
			CgMarkNoticeRead other = obj as CgMarkNoticeRead;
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
			builder.Append("CgMarkNoticeRead [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append(", ");
			builder.Append("ReadArray = ");
			builder.Append(ReadArray);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
