/*
 * Sends a player id with a list of Int32 values in ReadArray as a network message over a
 * RudpBuffer. The list travels as a count followed by its items. A null array is written as count
 * -1, so the reader can tell null apart from empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_MARK_ACTIVITY_NOTICE_READ
 */
namespace Message {
	public class CgMarkActivityNoticeRead : AbstractNetMessage {
		public CgMarkActivityNoticeRead() {
			
		}

		public CgMarkActivityNoticeRead(long PlayerId, Int32[] ReadArray) {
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
				return 0x323;
			}
		}

		override public string TypeName{
			get{
				return "CG_MARK_ACTIVITY_NOTICE_READ";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
			// For example, PlayerId 4 with ReadArray {3, 7} is written as Int64 4, Int32 2, Int32
			// 3, Int32 7, while an empty array writes only the count 0.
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
			// Any negative count, not only -1, skips this block and leaves ReadArray as it was.
			// That is null on an instance made with the parameterless constructor. A count of 0
			// gives an empty array.
			if (readArrayLength >= 0) {
				List<Int32> readList = new List<Int32>();
				for(int i = 0; i < readArrayLength; i++) {
					readList.Add(MessageUtil.ReadInt32(buffer));
				}
				ReadArray = readList.ToArray();
			}
		}

		override public bool Equals(object obj) {
			CgMarkActivityNoticeRead other = obj as CgMarkActivityNoticeRead;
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
			builder.Append("CgMarkActivityNoticeRead [");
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
