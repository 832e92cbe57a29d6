/*
 * Carries one attack operation from a client as a network message: the attacker's and defender's
 * ids, a 16-bit battle id and an opaque byte payload. WriteImpl puts the fields into a
 * Rudp.RudpBuffer in a fixed order, and ReadImpl takes them back out in the same order, so a
 * change to one must be mirrored in the other. The payload travels as a 32-bit count followed by
 * that many single bytes.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 客户端推送玩家攻击实时讯息.
    /// </summary>
	public class CgBattleOpInfo : AbstractNetMessage
	{	
		/// <summary>
		/// Leaves the ids at 0 and OpData null until the setters or ReadImpl fill them.
		/// </summary>
		public CgBattleOpInfo()
		{
		}
		
		public CgBattleOpInfo(long AttackerUid, long DefenderUid, short BattleId, byte[] OpData)
		{
			this.AttackerUid = AttackerUid;
			this.DefenderUid = DefenderUid;
			this.BattleId = BattleId;
			// The array reference is stored as given, so later changes to the caller's array show
			// up in this message.
			this.OpData = OpData;
		}
		
		public long AttackerUid {get;set;}

		public long DefenderUid {get;set;}

		public short BattleId {get;set;}

		public byte[] OpData {get;set;}
		
		public override short Type {
			get { return 203; }
		}

		public override string TypeName { 
			get { return "CG_BATTLE_OP_INFO"; }
		}
		
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}
		
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, AttackerUid);
			MessageUtil.WriteInt64(buffer, DefenderUid);
			MessageUtil.WriteInt16(buffer, BattleId);
			// A null array is written as count -1 with nothing after it, which keeps it apart from
			// an empty array, written as count 0.
			if (OpData == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, OpData.Length);
				foreach (byte _iter58 in OpData) {
					MessageUtil.WriteByte(buffer, _iter58);
				}
			}
		}
		
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			AttackerUid = MessageUtil.ReadInt64(buffer);
			DefenderUid = MessageUtil.ReadInt64(buffer);
			BattleId = MessageUtil.ReadInt16(buffer);
			// A negative count leaves OpData as it was, which is null on a fresh instance; a count
			// of 3 allocates three bytes and reads them in order.
			int _len59 = MessageUtil.ReadInt32(buffer);
			if (_len59 >= 0) {
				OpData = new byte[_len59];
				for (int _i60 = 0; _i60 < _len59; ++_i60) {
					OpData[_i60] = MessageUtil.ReadByte(buffer);
				}
			}
		}
		
		public override bool Equals(object obj)
		{
			CgBattleOpInfo temp = obj as CgBattleOpInfo;
			if (temp == null) return false;
			
			bool isEqual = new EqualsBuilder().IsEquals;
			
			return isEqual;
		}
		
		public override int GetHashCode()
		{
			return new HashCodeBuilder().HashCode;
		}
		
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append("CgBattleOpInfo [");
			sb.Append("AttackerUid = ");
			sb.Append(AttackerUid);
			sb.Append(", ");
			sb.Append("DefenderUid = ");
			sb.Append(DefenderUid);
			sb.Append(", ");
			sb.Append("BattleId = ");
			sb.Append(BattleId);
			sb.Append(", ");
			sb.Append("OpData = ");
			// An array is appended through its ToString, which gives the type name rather than the
			// bytes; null appends nothing.
			sb.Append(OpData);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
