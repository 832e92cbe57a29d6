/*
 * Carries the outcome of binding an old user name and password under protocol code 137: a bool
 * result and an error code string, written by WriteImpl and read by ReadImpl in that order.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    // Gs玩家绑定老用户名和密码 - [登录] 协议码：137
	public class GcBindOldUserPassword : AbstractNetMessage
	{
        // 是否设置密码成功
        public bool Result { get; set; }
		// 错误码
        public string Errorcode { get; set; }

        public GcBindOldUserPassword()
        {
        }

        public GcBindOldUserPassword(bool Result, string Errorcode)
        {
            this.Result = Result;
            this.Errorcode = Errorcode;
        }
			
	    public override short Type 
	    {
	        get { return 137; }
	    }
	  
	    public override string TypeName 
	    {
	        get { return "GC_BIND_OLD_USER_PASSWORD"; }
	    }
	
	    protected override AbstractMacro NewLocal(short type)
	    {
            throw new ArgumentException("local " + type + "'s class does not exist");
	    }
	    
		public override void WriteImpl(RudpBuffer buffer)
	    {
	// Bool first, then the string; ReadImpl must read them in the same order.
	MessageUtil.WriteBool(buffer, this.Result);
	MessageUtil.WriteString(buffer, this.Errorcode);
		}
	
		public override void ReadImpl(RudpBuffer buffer)
	    {
	// Result is read before Errorcode, matching the order WriteImpl uses.
	this.Result = MessageUtil.ReadBool(buffer);
	this.Errorcode = MessageUtil.ReadString(buffer);
	    }
		
	    public override bool Equals(object obj)
	    {
			GcBindOldUserPassword _o = obj as GcBindOldUserPassword;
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
	    	sb.Append("GcBindOldUserPassword [");
	    	// The bool is appended through StringBuilder, so it prints as True or False.
	    	sb.Append("Result").Append(" = ").Append(this.Result).Append(", ");
	    	sb.Append("Errorcode").Append(" = ").Append(this.Errorcode);
	    	return sb.Append("]").ToString();
	    }
	}
}
