/*
 * Defines message type 133, which pairs a player id with an EventMacro. WriteImpl writes the
 * 64-bit id and then hands the macro to MessageUtil.WriteMacro; ReadImpl reads them back in the
 * same order and casts the decoded macro to EventMacro.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[133]=CG_PLAYER_EVENT_RECORD
	/// </summary>
	public class CgPlayerEventRecord : AbstractNetMessage
	{

		/// <summary>
		/// Leaves PlayerId at 0 and CurrentEvent null until ReadImpl or the setters fill them.
		/// </summary>
		public CgPlayerEventRecord() : base()
		{
		}

		public CgPlayerEventRecord(long PlayerId, EventMacro CurrentEvent)
		{
			this.PlayerId = PlayerId;
			this.CurrentEvent = CurrentEvent;
		}

		public long PlayerId { get; set; }

		public EventMacro CurrentEvent { get; set; }

		public override short Type
		{
			get
			{
				return 133;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_PLAYER_EVENT_RECORD";
			}
		}

		/// <summary>
		/// Always throws an ArgumentException that names the requested type code.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local "+type+"'s class does not exist");
		}

		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			Message.MessageUtil.WriteInt64(buffer,PlayerId);
			Message.MessageUtil.WriteMacro(buffer,CurrentEvent);
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			// The explicit cast keeps a null result as null, but a decoded macro of any other
			// class throws InvalidCastException.
			this.CurrentEvent = (EventMacro)Message.MessageUtil.ReadMacro(buffer);
		}

		public override bool Equals(object obj)
		{
			CgPlayerEventRecord target = obj as CgPlayerEventRecord;
			if(target == null)
			{
				return false;
			}
			
			bool ret = new EqualsBuilder()
				.IsEquals;
			return ret;
		}

		public override int GetHashCode()
		{
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// CurrentEvent is appended through its own ToString; a null event appends nothing, giving
		/// "CurrentEvent = ]".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgPlayerEventRecord [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("CurrentEvent = ");
			sb.Append(CurrentEvent);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
