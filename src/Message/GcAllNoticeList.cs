/*
 * Wraps one optional array of NoticeMacro under protocol code 701; WriteImpl sends it as an Int32
 * count followed by that many macros, with -1 marking null, and ReadImpl rebuilds the array from
 * that count.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    // Gc告知所有的公告 - [邮件] 协议码：701
	public class GcAllNoticeList : AbstractNetMessage
	{
        // 公告集合
        public NoticeMacro[] NoticeArray { get; set; }

        public GcAllNoticeList()
        {
        }

        /// <summary>
        /// The array is stored by reference, not copied.
        /// </summary>
        public GcAllNoticeList(NoticeMacro[] NoticeArray)
        {
            this.NoticeArray = NoticeArray;
        }
			
	    public override short Type 
	    {
	        get { return 701; }
	    }
	  
	    public override string TypeName 
	    {
	        get { return "GC_ALL_NOTICE_LIST"; }
	    }
	
	    protected override AbstractMacro NewLocal(short type)
	    {
            throw new ArgumentException("local " + type + "'s class does not exist");
	    }
	    
		public override void WriteImpl(RudpBuffer buffer)
	    {
	// Two notices are written as 2 then two macros; an empty array is just 0, and null is -1 with
	// no elements.
	if (this.NoticeArray == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.NoticeArray.Length);
		foreach (NoticeMacro _element in this.NoticeArray)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
		}
	
		public override void ReadImpl(RudpBuffer buffer)
	    {
	int _NoticeArrayLength = MessageUtil.ReadInt32(buffer);
	// A negative count keeps the previous NoticeArray (null on a fresh instance); 0 produces an
	// empty array.
	if (_NoticeArrayLength >= 0) 
	{
	this.NoticeArray = new NoticeMacro[_NoticeArrayLength];
		for (int _index = 0; _index < _NoticeArrayLength; ++_index)
		{
	this.NoticeArray[_index] = (NoticeMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	    }
		
	    public override bool Equals(object obj)
	    {
			GcAllNoticeList _o = obj as GcAllNoticeList;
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
	    	sb.Append("GcAllNoticeList [");
	    	// The array is appended as an object, so the text shows its type name, not the
	    	// notices.
	    	sb.Append("NoticeArray").Append(" = ").Append(this.NoticeArray);
	    	return sb.Append("]").ToString();
	    }
	}
}
