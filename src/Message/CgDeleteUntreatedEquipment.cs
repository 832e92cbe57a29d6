/*
 * Wraps a single PlayerId in a network message. WriteImpl writes it to a RudpBuffer and ReadImpl
 * reads it back, with no other payload. Its layout matches CgClearClanTroop's, and only the Type
 * code returned differs.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgDeleteUntreatedEquipment : AbstractNetMessage
	{
		
		public CgDeleteUntreatedEquipment()
		{
		}
	
		public CgDeleteUntreatedEquipment(long PlayerId)
		{
			this.PlayerId = PlayerId;
		}
		
	    public long PlayerId
	    {
	    	get;
	    	set;
	    }
	    
	    /// <summary>
	    /// Type code 164. Among these files, this is the only thing that differs from
	    /// CgClearClanTroop, which uses 223.
	    /// </summary>
	    public override short Type
	    {
			get
			{
				return 164;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_DELETE_UNTREATED_EQUIPMENT";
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
		/// Exactly one value is written, so ReadImpl reads exactly one.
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
        	CgDeleteUntreatedEquipment other = obj as CgDeleteUntreatedEquipment;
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
			builder.Append("CgDeleteUntreatedEquipment [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
