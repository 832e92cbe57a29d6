/*
 * Sends a player id and an array of MoveBuildingMacro as a network message over a RudpBuffer. The
 * array is sent as an Int32 count followed by each macro written through MessageUtil.WriteMacro,
 * with -1 meaning null. ReadImpl reads the count, then that many macros, casting each to
 * MoveBuildingMacro.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_MOVE_BUILDING
 */
namespace Message {
	public class CgMoveBuilding : AbstractNetMessage {
		public CgMoveBuilding() {
			
		}

		public CgMoveBuilding(long PlayerId, MoveBuildingMacro[] MoveBuilding) {
			this.PlayerId = PlayerId;
			this.MoveBuilding = MoveBuilding;
		}

		public long PlayerId {
			get;set;
		}

		public MoveBuildingMacro[] MoveBuilding {
			get;set;
		}


		override public short Type {
			get {
				return 0x6f;
			}
		}

		override public string TypeName{
			get{
				return "CG_MOVE_BUILDING";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
			// -1 marks a null array. An empty array is sent as count 0 with no items and reads
			// back as an empty array, not as null.
			if (MoveBuilding == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, MoveBuilding.Length);
				foreach(MoveBuildingMacro it in MoveBuilding) {
									MessageUtil.WriteMacro(buffer, it);
				}
			}
		}

		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			int MoveBuildingLength = MessageUtil.ReadInt32(buffer);
			// Elements come back in the order they were written, since each is appended to
			// moveList in turn before ToArray runs. A negative count leaves MoveBuilding
			// untouched.
			if (MoveBuildingLength >= 0) {
				List<MoveBuildingMacro> moveList = new List<MoveBuildingMacro>();
				for(int i = 0; i < MoveBuildingLength; i++) {
					moveList.Add((MoveBuildingMacro)MessageUtil.ReadMacro(buffer));
				}
				MoveBuilding = moveList.ToArray();
			}
		}

		override public bool Equals(object obj) {
			CgMoveBuilding other = obj as CgMoveBuilding;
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
			builder.Append("CgMoveBuilding [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append(", ");
			builder.Append("MoveBuilding = ");
			builder.Append((object)MoveBuilding);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
