/*
 * Carries PlayerId, an int EquipName and a CreateType byte as a network message. WriteImpl writes
 * the three into a RudpBuffer in that order, and ReadImpl reads them back in the same order to
 * rebuild the properties.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgCreateEquipByName : AbstractNetMessage
	{
		
		public CgCreateEquipByName()
		{
		}
	
		public CgCreateEquipByName(long PlayerId, int EquipName, byte CreateType)
		{
			this.PlayerId = PlayerId;
			this.EquipName = EquipName;
			this.CreateType = CreateType;
		}
		
	    public long PlayerId
	    {
	    	get;
	    	set;
	    }
	
	    /// <summary>
	    /// Sent as a 32-bit integer via WriteInt32.
	    /// </summary>
	    public int EquipName
	    {
	    	get;
	    	set;
	    }
	
	    /// <summary>
	    /// A single byte, so only values 0 to 255 can be sent.
	    /// </summary>
	    public byte CreateType
	    {
	    	get;
	    	set;
	    }
	    
	    public override short Type
	    {
			get
			{
				return 172;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_CREATE_EQUIP_BY_NAME";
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
			MessageUtil.WriteInt32(buffer, EquipName);
			MessageUtil.WriteByte(buffer, CreateType);
		}
		
		/// <summary>
		/// Reads in write order. If a field type changes in WriteImpl without the matching Read
		/// call here, CreateType is read from the wrong position.
		/// </summary>
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			EquipName = MessageUtil.ReadInt32(buffer);
			CreateType = MessageUtil.ReadByte(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgCreateEquipByName other = obj as CgCreateEquipByName;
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
			builder.Append("CgCreateEquipByName [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
		    builder.Append(", ");
			builder.Append("EquipName = ");
			builder.Append(EquipName);
		    builder.Append(", ");
			builder.Append("CreateType = ");
			builder.Append(CreateType);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
