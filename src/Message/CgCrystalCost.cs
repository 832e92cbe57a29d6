/*
 * Carries PlayerId, CostCount and Reasion as a network message. WriteImpl writes them to a
 * RudpBuffer in that order, and ReadImpl restores them from one in the same order.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgCrystalCost : AbstractNetMessage
	{
		
		public CgCrystalCost()
		{
		}
	
		/// <summary>
		/// Values are stored unchecked, so a negative CostCount passes through as is.
		/// </summary>
		public CgCrystalCost(long PlayerId, int CostCount, int Reasion)
		{
			this.PlayerId = PlayerId;
			this.CostCount = CostCount;
			this.Reasion = Reasion;
		}
		
	    public long PlayerId
	    {
	    	get;
	    	set;
	    }
	
	    public int CostCount
	    {
	    	get;
	    	set;
	    }
	
	    public int Reasion
	    {
	    	get;
	    	set;
	    }
	    
	    public override short Type
	    {
			get
			{
				return 143;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_CRYSTAL_COST";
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
		/// CostCount and Reasion are both written with WriteInt32. Swapping them on one side only
		/// would still parse without error but would exchange the two values.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteInt32(buffer, CostCount);
			MessageUtil.WriteInt32(buffer, Reasion);
		}
		
		/// <summary>
		/// All three properties are overwritten on each read.
		/// </summary>
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			CostCount = MessageUtil.ReadInt32(buffer);
			Reasion = MessageUtil.ReadInt32(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgCrystalCost other = obj as CgCrystalCost;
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
			builder.Append("CgCrystalCost [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
		    builder.Append(", ");
			builder.Append("CostCount = ");
			builder.Append(CostCount);
		    builder.Append(", ");
			builder.Append("Reasion = ");
			builder.Append(Reasion);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
