/*
 * Carries an alliance ranking list plus the caller's own entry under protocol code 325. WriteImpl
 * sends the Rankings array as an Int32 count and its macros, then SelfInfo as a single macro;
 * ReadImpl reads them back in that order.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    // Gs返回联盟排行返回给gc - [联盟信息] 协议码：325
	public class GcAllianceRankings : AbstractNetMessage
	{
        // 排行信息，leaderId是填充的名字
        public AllianceRankingsMacro[] Rankings { get; set; }
		// 玩家位置信息
        public AllianceRankingsMacro SelfInfo { get; set; }

        public GcAllianceRankings()
        {
        }

        /// <summary>
        /// Both values are stored by reference; the array is not copied.
        /// </summary>
        public GcAllianceRankings(AllianceRankingsMacro[] Rankings, AllianceRankingsMacro SelfInfo)
        {
            this.Rankings = Rankings;
            this.SelfInfo = SelfInfo;
        }
			
	    public override short Type 
	    {
	        get { return 325; }
	    }
	  
	    public override string TypeName 
	    {
	        get { return "GC_ALLIANCE_RANKINGS"; }
	    }
	
	    protected override AbstractMacro NewLocal(short type)
	    {
            throw new ArgumentException("local " + type + "'s class does not exist");
	    }
	    
		public override void WriteImpl(RudpBuffer buffer)
	    {
	// A null list writes -1, so ReadImpl can tell it from an empty list, which writes 0.
	if (this.Rankings == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.Rankings.Length);
		foreach (AllianceRankingsMacro _element in this.Rankings)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	// SelfInfo follows the last ranking element with no count or marker of its own.
	MessageUtil.WriteMacro(buffer, this.SelfInfo);
		}
	
		public override void ReadImpl(RudpBuffer buffer)
	    {
	int _RankingsLength = MessageUtil.ReadInt32(buffer);
	// Any negative count skips the loop and leaves Rankings at its previous value.
	if (_RankingsLength >= 0) 
	{
	this.Rankings = new AllianceRankingsMacro[_RankingsLength];
		for (int _index = 0; _index < _RankingsLength; ++_index)
		{
	this.Rankings[_index] = (AllianceRankingsMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	// Read only after every ranking element, so a wrong count upstream misplaces SelfInfo as well.
	this.SelfInfo = (AllianceRankingsMacro)MessageUtil.ReadMacro(buffer);
	    }
		
	    public override bool Equals(object obj)
	    {
			GcAllianceRankings _o = obj as GcAllianceRankings;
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
	    	sb.Append("GcAllianceRankings [");
	    	sb.Append("Rankings").Append(" = ").Append(this.Rankings).Append(", ");
	    	sb.Append("SelfInfo").Append(" = ").Append(this.SelfInfo);
	    	return sb.Append("]").ToString();
	    }
	}
}
