/*
 * Carries PlayerId, an int EquipId and an Operation byte as a network message. WriteImpl
 * serializes them into a RudpBuffer in that order, and ReadImpl deserializes them in the same
 * order. The layout is identical to CgDealWithNewEquipment's, and the two return different Type
 * codes: 169 here, 166 there.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgDealWithEquipmentInBag : AbstractNetMessage
	{
		
		public CgDealWithEquipmentInBag()
		{
		}
	
		/// <summary>
		/// No validation of EquipId or Operation is done here.
		/// </summary>
		public CgDealWithEquipmentInBag(long PlayerId, int EquipId, byte Operation)
		{
			this.PlayerId = PlayerId;
			this.EquipId = EquipId;
			this.Operation = Operation;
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
	    /// One byte, so only operation values 0 to 255 fit.
	    /// </summary>
	    public byte Operation
	    {
	    	get;
	    	set;
	    }
	    
	    public override short Type
	    {
			get
			{
				return 169;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_DEAL_WITH_EQUIPMENT_IN_BAG";
			}
		}
	
		/// <summary>
		/// Any call throws an ArgumentException naming the requested type.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "\'s class does not exist");
		}
		
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteInt32(buffer, EquipId);
			MessageUtil.WriteByte(buffer, Operation);
		}
		
		/// <summary>
		/// Reads in write order and overwrites every property.
		/// </summary>
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			EquipId = MessageUtil.ReadInt32(buffer);
			Operation = MessageUtil.ReadByte(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgDealWithEquipmentInBag other = obj as CgDealWithEquipmentInBag;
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
			builder.Append("CgDealWithEquipmentInBag [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
		    builder.Append(", ");
			builder.Append("EquipId = ");
			builder.Append(EquipId);
		    builder.Append(", ");
			builder.Append("Operation = ");
			builder.Append(Operation);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
