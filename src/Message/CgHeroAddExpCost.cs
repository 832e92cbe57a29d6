/*
 * Holds a player id, a hero uid and an experience amount, and moves them through a RudpBuffer as
 * one network message. WriteImpl writes them as Int64, Int32 and Int32 in that order, and ReadImpl
 * reads them back in the same order. A change to the sequence in one method has to be made in the
 * other as well, or every later field is read from the wrong position.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_HERO_ADD_EXP_COST
 */
namespace Message {
	public class CgHeroAddExpCost : AbstractNetMessage {
		public CgHeroAddExpCost() {
			
		}

		public CgHeroAddExpCost(long PlayerId, Int32 HeroUid, Int32 AddExp) {
			this.PlayerId = PlayerId;
			this.HeroUid = HeroUid;
			this.AddExp = AddExp;
		}

		public long PlayerId {
			get;set;
		}

		public Int32 HeroUid {
			get;set;
		}

		public Int32 AddExp {
			get;set;
		}


		override public short Type {
			get {
				// Fixed code 0x9d for this kind of message, paired with the label that TypeName
				// returns.
				return 0x9d;
			}
		}

		override public string TypeName{
			get{
				return "CG_HERO_ADD_EXP_COST";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteInt32(buffer, HeroUid);
			MessageUtil.WriteInt32(buffer, AddExp);
		}

		/// <summary>
		/// Reads into the properties of the current instance and overwrites whatever values the
		/// constructor set.
		/// </summary>
		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			HeroUid = MessageUtil.ReadInt32(buffer);
			AddExp = MessageUtil.ReadInt32(buffer);
		}

		override public bool Equals(object obj) {
			CgHeroAddExpCost other = obj as CgHeroAddExpCost;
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
			builder.Append("CgHeroAddExpCost [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append(", ");
			builder.Append("HeroUid = ");
			builder.Append(HeroUid);
			builder.Append(", ");
			builder.Append("AddExp = ");
			builder.Append(AddExp);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
