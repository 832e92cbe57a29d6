/*
 * Carries a request to finish a building at once: the player id, a finish-type byte, the crystal
 * amount spent and a 32-bit Uid. WriteImpl writes them as a 64-bit value, a byte, then two 32-bit
 * values, and ReadImpl reads them back in that order. The field sequence is the only thing that
 * ties the two methods together.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 玩家建筑立即完成请求
    /// </summary>
	public class CgBuildOrUpgradeFinish : AbstractNetMessage
	{	
		public CgBuildOrUpgradeFinish()
		{
		}
		
		public CgBuildOrUpgradeFinish(long PlayerId, byte FinishType, int CrystalCosted, int Uid)
		{
			this.PlayerId = PlayerId;
			this.FinishType = FinishType;
			this.CrystalCosted = CrystalCosted;
			this.Uid = Uid;
		}
		
		public long PlayerId {get;set;}

		/// <summary>
		/// A byte, so only values from 0 to 255 can be carried.
		/// </summary>
		public byte FinishType {get;set;}

		public int CrystalCosted {get;set;}

		public int Uid {get;set;}
		
		public override short Type {
			get { return 149; }
		}

		public override string TypeName { 
			get { return "CG_BUILD_OR_UPGRADE_FINISH"; }
		}
		
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}
		
		/// <summary>
		/// The order here must match ReadImpl exactly; because CrystalCosted and Uid are both
		/// 32-bit, swapping them in one method would still parse but would silently exchange their
		/// values.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteByte(buffer, FinishType);
			MessageUtil.WriteInt32(buffer, CrystalCosted);
			MessageUtil.WriteInt32(buffer, Uid);
		}
		
		/// <summary>
		/// Each read consumes the next value from the buffer, so the calls must stay in the same
		/// order as in WriteImpl.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			FinishType = MessageUtil.ReadByte(buffer);
			CrystalCosted = MessageUtil.ReadInt32(buffer);
			Uid = MessageUtil.ReadInt32(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for another type; otherwise it returns IsEquals of a fresh
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgBuildOrUpgradeFinish temp = obj as CgBuildOrUpgradeFinish;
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
			sb.Append("CgBuildOrUpgradeFinish [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("FinishType = ");
			sb.Append(FinishType);
			sb.Append(", ");
			sb.Append("CrystalCosted = ");
			sb.Append(CrystalCosted);
			sb.Append(", ");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
