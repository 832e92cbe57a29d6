/*
 * Reports troops given to the player by another player, under protocol code 319. WriteImpl sends
 * the source player's Int64 id, name, an optional AllianceTroopMacro array and an Int64 server
 * time, and ReadImpl reads them back in that order. The array uses an Int32 count prefix with -1
 * for null.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    // gc被捐赠信息
	public class GcBeDonated : AbstractNetMessage
	{
        // 捐赠 - 玩家ID
        public long SourcePlayerId { get; set; }
		// 捐赠 - 玩家昵称
        public string SourcePlayerName { get; set; }
		// 捐赠 - 部队类型集合
        public AllianceTroopMacro[] TroopTypeList { get; set; }
		// 消息发送时间
        public long MsgTimeInServer { get; set; }

        public GcBeDonated()
        {
        }

        /// <summary>
        /// Stores the four values as given; the troop array is kept by reference.
        /// </summary>
        public GcBeDonated(long SourcePlayerId, string SourcePlayerName, AllianceTroopMacro[] TroopTypeList, long MsgTimeInServer)
        {
            this.SourcePlayerId = SourcePlayerId;
            this.SourcePlayerName = SourcePlayerName;
            this.TroopTypeList = TroopTypeList;
            this.MsgTimeInServer = MsgTimeInServer;
        }
			
	    public override short Type 
	    {
	        get { return 319; }
	    }
	  
	    public override string TypeName 
	    {
	        get { return "GC_BE_DONATED"; }
	    }
	
	    protected override AbstractMacro NewLocal(short type)
	    {
            throw new ArgumentException("local " + type + "'s class does not exist");
	    }
	    
		public override void WriteImpl(RudpBuffer buffer)
	    {
	// The order id, name, troop list, time must match ReadImpl exactly.
	MessageUtil.WriteInt64(buffer, this.SourcePlayerId);
	MessageUtil.WriteString(buffer, this.SourcePlayerName);
	// Null writes -1 with no elements; three troop entries write 3 then three macros.
	if (this.TroopTypeList == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.TroopTypeList.Length);
		foreach (AllianceTroopMacro _element in this.TroopTypeList)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	// The timestamp comes after the array, so it is only found correctly when the array count
	// matches its elements.
	MessageUtil.WriteInt64(buffer, this.MsgTimeInServer);
		}
	
		public override void ReadImpl(RudpBuffer buffer)
	    {
	// Read in the same id, name, list, time order as WriteImpl.
	this.SourcePlayerId = MessageUtil.ReadInt64(buffer);
	this.SourcePlayerName = MessageUtil.ReadString(buffer);
	int _TroopTypeListLength = MessageUtil.ReadInt32(buffer);
	// Negative counts skip the loop and keep the previous TroopTypeList; 0 gives an empty array.
	if (_TroopTypeListLength >= 0) 
	{
	this.TroopTypeList = new AllianceTroopMacro[_TroopTypeListLength];
		for (int _index = 0; _index < _TroopTypeListLength; ++_index)
		{
	// A macro of another type makes this cast throw InvalidCastException.
	this.TroopTypeList[_index] = (AllianceTroopMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	// Last value read; it follows the final troop element.
	this.MsgTimeInServer = MessageUtil.ReadInt64(buffer);
	    }
		
	    public override bool Equals(object obj)
	    {
			GcBeDonated _o = obj as GcBeDonated;
			if (_o == null) 
				return false; 
			return new EqualsBuilder().IsEquals;
		}
		
	    public override int GetHashCode()
	    {
			return new HashCodeBuilder().HashCode;
		}
	
	    public override string ToString()
	    {
	    	// The troop array is appended as an object, so its elements are not listed.
	    	StringBuilder sb = new StringBuilder();
	    	sb.Append("GcBeDonated [");
	    	sb.Append("SourcePlayerId").Append(" = ").Append(this.SourcePlayerId).Append(", ");
	    	sb.Append("SourcePlayerName").Append(" = ").Append(this.SourcePlayerName).Append(", ");
	    	sb.Append("TroopTypeList").Append(" = ").Append(this.TroopTypeList).Append(", ");
	    	sb.Append("MsgTimeInServer").Append(" = ").Append(this.MsgTimeInServer);
	    	return sb.Append("]").ToString();
	    }
	}
}
