/*
 * Carries one battle replay under protocol code 209: an Int32 uid and an optional byte array of
 * replay data. WriteImpl sends the uid, then the array's length and each byte individually, using
 * -1 for a null array; ReadImpl reverses that.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    // Gc告知战报 - [战斗] 协议码：209
	public class GcBattleReplay : AbstractNetMessage
	{
        // 战报 - 采集地块UID
        public int Uid { get; set; }
		// 战报数据
        public byte[] OpData { get; set; }

        public GcBattleReplay()
        {
        }

        /// <summary>
        /// OpData is stored by reference, so the caller's buffer is not copied.
        /// </summary>
        public GcBattleReplay(int Uid, byte[] OpData)
        {
            this.Uid = Uid;
            this.OpData = OpData;
        }
			
	    public override short Type 
	    {
	        get { return 209; }
	    }
	  
	    public override string TypeName 
	    {
	        get { return "GC_BATTLE_REPLAY"; }
	    }
	
	    protected override AbstractMacro NewLocal(short type)
	    {
            throw new ArgumentException("local " + type + "'s class does not exist");
	    }
	    
		public override void WriteImpl(RudpBuffer buffer)
	    {
	MessageUtil.WriteInt32(buffer, this.Uid);
	// Bytes are written one call at a time after the count; a 4-byte array produces the count 4
	// followed by four WriteByte calls, and an empty array writes only 0.
	if (this.OpData == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.OpData.Length);
		foreach (byte _element in this.OpData)
		{
		MessageUtil.WriteByte(buffer, _element);
		}
	}
		}
	
		public override void ReadImpl(RudpBuffer buffer)
	    {
	this.Uid = MessageUtil.ReadInt32(buffer);
	int _OpDataLength = MessageUtil.ReadInt32(buffer);
	// A negative count leaves OpData as it was, so null on a fresh instance; 0 yields an empty
	// byte array.
	if (_OpDataLength >= 0) 
	{
	// The byte array is allocated at the received size before any byte is read.
	this.OpData = new byte[_OpDataLength];
		for (int _index = 0; _index < _OpDataLength; ++_index)
		{
	this.OpData[_index] = MessageUtil.ReadByte(buffer);
		}
	}
	    }
		
	    public override bool Equals(object obj)
	    {
			GcBattleReplay _o = obj as GcBattleReplay;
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
	    	StringBuilder sb = new StringBuilder();
	    	sb.Append("GcBattleReplay [");
	    	sb.Append("Uid").Append(" = ").Append(this.Uid).Append(", ");
	    	// A byte array prints as its type name here, not its contents.
	    	sb.Append("OpData").Append(" = ").Append(this.OpData);
	    	return sb.Append("]").ToString();
	    }
	}
}
