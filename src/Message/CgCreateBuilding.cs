/*
 * Sends a building record for a player as a network message: PlayerId followed by one
 * RecordBuildingInfoMacro. WriteImpl writes the id and then the macro via WriteMacro. ReadImpl
 * reads them in that order and casts the macro back to RecordBuildingInfoMacro.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgCreateBuilding : AbstractNetMessage
	{
		
		public CgCreateBuilding()
		{
		}
	
		/// <summary>
		/// Keeps the given macro reference; the macro is not copied.
		/// </summary>
		public CgCreateBuilding(long PlayerId, RecordBuildingInfoMacro BuildingRecord)
		{
			this.PlayerId = PlayerId;
			this.BuildingRecord = BuildingRecord;
		}
		
	    public long PlayerId
	    {
	    	get;
	    	set;
	    }
	
	    public RecordBuildingInfoMacro BuildingRecord
	    {
	    	get;
	    	set;
	    }
	    
	    public override short Type
	    {
			get
			{
				return 145;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_CREATE_BUILDING";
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
		/// The id must come before the macro, because ReadImpl assumes that order.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteMacro(buffer, BuildingRecord);
		}
		
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			// The cast throws InvalidCastException if the macro read here is of an unrelated type.
			BuildingRecord = (RecordBuildingInfoMacro)MessageUtil.ReadMacro(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgCreateBuilding other = obj as CgCreateBuilding;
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
			builder.Append("CgCreateBuilding [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
		    builder.Append(", ");
			builder.Append("BuildingRecord = ");
			builder.Append(BuildingRecord);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
