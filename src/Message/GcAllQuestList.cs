/*
 * Wraps one optional QuestMacro array under protocol code 601, serialized by WriteImpl as an Int32
 * count then each macro and restored by ReadImpl from that count, with -1 marking a null list.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    // Gc告知所有的任务 - [任务] 协议码：601
	public class GcAllQuestList : AbstractNetMessage
	{
        // 任务集合
        public QuestMacro[] QuestList { get; set; }

        public GcAllQuestList()
        {
        }

        /// <summary>
        /// QuestList keeps the caller's array reference; no copy is made.
        /// </summary>
        public GcAllQuestList(QuestMacro[] QuestList)
        {
            this.QuestList = QuestList;
        }
			
	    public override short Type 
	    {
	        get { return 601; }
	    }
	  
	    public override string TypeName 
	    {
	        get { return "GC_ALL_QUEST_LIST"; }
	    }
	
	    protected override AbstractMacro NewLocal(short type)
	    {
            throw new ArgumentException("local " + type + "'s class does not exist");
	    }
	    
		public override void WriteImpl(RudpBuffer buffer)
	    {
	// Null sends only -1; four quests send 4 followed by four macros.
	if (this.QuestList == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.QuestList.Length);
		foreach (QuestMacro _element in this.QuestList)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
		}
	
		public override void ReadImpl(RudpBuffer buffer)
	    {
	int _QuestListLength = MessageUtil.ReadInt32(buffer);
	// Negative counts leave QuestList untouched, while 0 gives an empty array rather than null.
	if (_QuestListLength >= 0) 
	{
	this.QuestList = new QuestMacro[_QuestListLength];
		for (int _index = 0; _index < _QuestListLength; ++_index)
		{
	// Throws InvalidCastException if a macro of another type is read here.
	this.QuestList[_index] = (QuestMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	    }
		
	    public override bool Equals(object obj)
	    {
			GcAllQuestList _o = obj as GcAllQuestList;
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
	    	sb.Append("GcAllQuestList [");
	    	sb.Append("QuestList").Append(" = ").Append(this.QuestList);
	    	return sb.Append("]").ToString();
	    }
	}
}
