/*
 * Sends clan information for a player as a network message: PlayerId followed by one
 * ClanInfoMacro. WriteImpl writes the id with WriteInt64 and the macro with WriteMacro. ReadImpl
 * reverses this and casts the result back to ClanInfoMacro.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgCreateClan : AbstractNetMessage
	{
		
		public CgCreateClan()
		{
		}
	
		/// <summary>
		/// Holds the given ClanInfoMacro by reference.
		/// </summary>
		public CgCreateClan(long PlayerId, ClanInfoMacro ClanInfo)
		{
			this.PlayerId = PlayerId;
			this.ClanInfo = ClanInfo;
		}
		
	    public long PlayerId
	    {
	    	get;
	    	set;
	    }
	
	    public ClanInfoMacro ClanInfo
	    {
	    	get;
	    	set;
	    }
	    
	    public override short Type
	    {
			get
			{
				return 310;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_CREATE_CLAN";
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
		/// The field order is id then macro, and ReadImpl matches it.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteMacro(buffer, ClanInfo);
		}
		
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			// A non-null macro of an unrelated type at this position makes the cast throw
			// InvalidCastException.
			ClanInfo = (ClanInfoMacro)MessageUtil.ReadMacro(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgCreateClan other = obj as CgCreateClan;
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
			builder.Append("CgCreateClan [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
		    builder.Append(", ");
			builder.Append("ClanInfo = ");
			builder.Append(ClanInfo);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
