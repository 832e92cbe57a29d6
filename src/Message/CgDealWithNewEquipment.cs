/*
 * Carries PlayerId, an int EquipId and an OperationType byte as a network message. WriteImpl puts
 * them into a RudpBuffer in that order, and ReadImpl takes them out in the same order. The layout
 * is the same as CgDealWithEquipmentInBag's; the two classes return different Type codes.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgDealWithNewEquipment : AbstractNetMessage
	{
		
		public CgDealWithNewEquipment()
		{
		}
	
		/// <summary>
		/// The arguments are stored unchecked.
		/// </summary>
		public CgDealWithNewEquipment(long PlayerId, int EquipId, byte OperationType)
		{
			this.PlayerId = PlayerId;
			this.EquipId = EquipId;
			this.OperationType = OperationType;
		}
		
	    public long PlayerId
	    {
	    	get;
	    	set;
	    }
	
	    public int EquipId
	    {
	    	get;
	    	set;
	    }
	
	    /// <summary>
	    /// A byte, so values above 255 cannot be represented.
	    /// </summary>
	    public byte OperationType
	    {
	    	get;
	    	set;
	    }
	    
	    /// <summary>
	    /// Type code 166, three below CgDealWithEquipmentInBag's 169.
	    /// </summary>
	    public override short Type
	    {
			get
			{
				return 166;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_DEAL_WITH_NEW_EQUIPMENT";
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
		/// The order is PlayerId, EquipId, OperationType, and ReadImpl depends on it.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteInt32(buffer, EquipId);
			MessageUtil.WriteByte(buffer, OperationType);
		}
		
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			EquipId = MessageUtil.ReadInt32(buffer);
			OperationType = MessageUtil.ReadByte(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgDealWithNewEquipment other = obj as CgDealWithNewEquipment;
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
			builder.Append("CgDealWithNewEquipment [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
		    builder.Append(", ");
			builder.Append("EquipId = ");
			builder.Append(EquipId);
		    builder.Append(", ");
			builder.Append("OperationType = ");
			builder.Append(OperationType);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
