/*
 * Wraps a single PlayerId in a network message. That id is the whole payload: WriteImpl puts it
 * into a RudpBuffer and ReadImpl takes it back.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgClearClanTroop : AbstractNetMessage
	{
		
		public CgClearClanTroop()
		{
		}
	
		public CgClearClanTroop(long PlayerId)
		{
			this.PlayerId = PlayerId;
		}
		
	    public long PlayerId
	    {
	    	get;
	    	set;
	    }
	    
	    /// <summary>
	    /// Type code 223, distinct from every other message class in these files.
	    /// </summary>
	    public override short Type
	    {
			get
			{
				return 223;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_CLEAR_CLAN_TROOP";
			}
		}
	
		/// <summary>
		/// Any call throws an ArgumentException naming the requested type.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "\'s class does not exist");
		}
		
		/// <summary>
		/// The payload is just PlayerId, so ReadImpl must read exactly one value with ReadInt64 to
		/// stay aligned with what is written here.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
		}
		
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgClearClanTroop other = obj as CgClearClanTroop;
        	if (other == null)
        	{
        		return false;
        	}
        	EqualsBuilder builder = new EqualsBuilder();
        	return builder.IsEquals;
	    }
	
	    public override int GetHashCode()
	    {
	        HashCodeBuilder builder = new HashCodeBuilder();
		    return builder.HashCode;
	    }
	
	    public override string ToString()
	    {
			StringBuilder builder = new StringBuilder();
			builder.Append("CgClearClanTroop [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
