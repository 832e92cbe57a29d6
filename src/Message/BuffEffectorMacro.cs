/*
 * Carries one buff effect as a message macro: an Int32 reason, a rate and a fixed float value, and
 * a limit flag with a remaining count. WriteImpl and ReadImpl move these five values through a
 * Rudp.RudpBuffer in the same order, Int32, float, float, bool, Int32, and that order is the
 * contract between them. BuffMacro holds an array of these. Equals compares all five values, and
 * ToString lists them.
 */
namespace Message
{
	using System;
	using System.Text;
	
	using Message;
	
	public class BuffEffectorMacro : AbstractMacro
	{
	    /// <summary>
	    /// default constructor
	    /// </summary>
	    public BuffEffectorMacro() 
	    {
	    }
	    
	    /// <summary>
	    /// constructor with all fields
	    /// </summary>
	    public BuffEffectorMacro(int Reason, float RateValue, float FixedValue, bool HasCountLimit, int RemainCount)
	    {
	        this.Reason = Reason;
	        this.RateValue = RateValue;
	        this.FixedValue = FixedValue;
	        this.HasCountLimit = HasCountLimit;
	        this.RemainCount = RemainCount;
	    }
	    
	    
	            
	    /// <summary>
	    /// Reason
	    /// </summary>
	    public int Reason { get; set; }
	            
	    /// <summary>
	    /// RateValue
	    /// </summary>
	    public float RateValue { get; set; }
	            
	    /// <summary>
	    /// FixedValue
	    /// </summary>
	    public float FixedValue { get; set; }
	            
	    /// <summary>
	    /// HasCountLimit
	    /// </summary>
	    public bool HasCountLimit { get; set; }
	            
	    /// <summary>
	    /// RemainCount
	    /// </summary>
	    public int RemainCount { get; set; }
	            
	    #region AbstractMacro Members
	    
	    /// <summary>
	    /// type of the macro
	    /// </summary>
	    public override short MacroType
	    {
	        get
	        {
	            // This class reports the constant 144; BuffMacro, which holds arrays of these,
	            // reports 145.
	            return (short) 144;
	        }
	    }
	    
	    /// <summary>
	    /// create local macro
	    /// </summary>
	    protected override AbstractMacro NewLocal(short type)
	    {
	        // No local types exist here, so every call throws with the requested number in the
	        // message.
	        throw new ArgumentException("local " + type + "'s class does not exist");        
	    }
	    
	    /// <summary>
	    /// write impl
	    /// </summary>
	    public override void WriteImpl(Rudp.RudpBuffer buffer)
	    {
	        // Order here must match ReadImpl line for line; swapping RateValue and FixedValue
	        // would still read without error, since both are floats, but would exchange their
	        // values.
	        MessageUtil.WriteInt32(buffer, Reason);
	        MessageUtil.WriteFloat(buffer, RateValue);
	        MessageUtil.WriteFloat(buffer, FixedValue);
	        // RemainCount is written whether or not HasCountLimit is set, so the layout length
	        // never depends on the flag.
	        MessageUtil.WriteBool(buffer, HasCountLimit);
	        MessageUtil.WriteInt32(buffer, RemainCount);
	    }

	    /// <summary>
	    /// read impl
	    /// </summary>
	    public override void ReadImpl(Rudp.RudpBuffer buffer)
	    {
	        Reason = MessageUtil.ReadInt32(buffer);
	        RateValue = MessageUtil.ReadFloat(buffer);
	        FixedValue = MessageUtil.ReadFloat(buffer);
	        HasCountLimit = MessageUtil.ReadBool(buffer);
	        RemainCount = MessageUtil.ReadInt32(buffer);
	    }



	    /// <summary>
	    /// override equals
	    /// </summary>
	    public override bool Equals(object obj)
	    {
	        // as yields null for a null argument or any other type, so both return false.
	        BuffEffectorMacro tmp = obj as BuffEffectorMacro;
	        if (tmp == null)
	        {
	            return false;
	        }

	        bool isEquals = true;
	              
	        // &= keeps evaluating after a mismatch, so every comparison below runs.
	        isEquals &= new EqualsBuilder().IsEquals;
	        isEquals &= Reason == tmp.Reason;
	        // float.Equals treats NaN as equal to NaN, where == would not; 0.5f against 0.5f gives
	        // true, 0.5f against 0.50001f gives false.
	        isEquals &= RateValue.Equals(tmp.RateValue);
	        isEquals &= FixedValue.Equals(tmp.FixedValue);
	        isEquals &= HasCountLimit == tmp.HasCountLimit;
	        isEquals &= RemainCount == tmp.RemainCount;
	              
	        return isEquals;
	    }
	    
	    /// <summary>
	    /// override hashCode
	    /// </summary>
	    public override int GetHashCode()
	    {
	        return new HashCodeBuilder().HashCode;
	    }

	    /// <summary>
	    /// override toString
	    /// </summary>
	    public override string ToString()
	    {
	        // Produces text such as "BuffEffectorMacro [Reason = 2, RateValue = 0.5, ...]".
	        StringBuilder sb = new StringBuilder();
	        
	        sb.Append("BuffEffectorMacro [");
	        
	        sb.Append("Reason = ");
	        sb.Append(Reason);
	        sb.Append(", ");
	        sb.Append("RateValue = ");
	        sb.Append(RateValue);
	        sb.Append(", ");
	        sb.Append("FixedValue = ");
	        sb.Append(FixedValue);
	        sb.Append(", ");
	        sb.Append("HasCountLimit = ");
	        sb.Append(HasCountLimit);
	        sb.Append(", ");
	        sb.Append("RemainCount = ");
	        sb.Append(RemainCount);
	        
	        sb.Append("]");
	    
	        return sb.ToString();
	    }

	    #endregion
	}
}
