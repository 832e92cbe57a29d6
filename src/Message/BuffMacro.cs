/*
 * Describes a buff as a message macro: an Int32 type and an array of BuffEffectorMacro entries.
 * WriteImpl writes the type, then the array as an Int32 count followed by each element through
 * MessageUtil.WriteMacro, using -1 for a null array. ReadImpl reverses this, with the count sizing
 * the new array. The two methods must stay in step, since everything after the count is read as
 * exactly that many macros.
 */
namespace Message
{
	using System;
	using System.Text;
	
	using Message;
	
	public class BuffMacro : AbstractMacro
	{
	    /// <summary>
	    /// default constructor
	    /// </summary>
	    public BuffMacro() 
	    {
	    }
	    
	    /// <summary>
	    /// constructor with all fields
	    /// </summary>
	    public BuffMacro(int BuffType, BuffEffectorMacro[] EffectorArray)
	    {
	        // The array is stored by reference, so later edits to the caller's array show up here.
	        this.BuffType = BuffType;
	        this.EffectorArray = EffectorArray;
	    }
	    
	    
	            
	    /// <summary>
	    /// BuffType
	    /// </summary>
	    public int BuffType { get; set; }
	            
	    /// <summary>
	    /// EffectorArray
	    /// </summary>
	    public BuffEffectorMacro[] EffectorArray { get; set; }
	            
	    #region AbstractMacro Members
	    
	    /// <summary>
	    /// type of the macro
	    /// </summary>
	    public override short MacroType
	    {
	        get
	        {
	            // This class reports the constant 145; BuffEffectorMacro, its element type,
	            // reports 144.
	            return (short) 145;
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
	        MessageUtil.WriteInt32(buffer, BuffType);
	        
	        // -1 marks null so the reader can keep a null array apart from an empty one, written
	        // as 0.
	        if (EffectorArray == null)
	        {
	            MessageUtil.WriteInt32(buffer, -1);
	        }
	        else
	        {
	            // With two effectors the buffer holds BuffType, then 2, then two macros.
	            MessageUtil.WriteInt32(buffer, EffectorArray.Length);
	            foreach (BuffEffectorMacro v in EffectorArray)
	            {
	                MessageUtil.WriteMacro(buffer, v);
	            }        
	        }
	    }

	    /// <summary>
	    /// read impl
	    /// </summary>
	    public override void ReadImpl(Rudp.RudpBuffer buffer)
	    {
	        BuffType = MessageUtil.ReadInt32(buffer);
	        {
	            // Braces scope count to this block; the value read here decides how many macros
	            // follow.
	            int count = MessageUtil.ReadInt32(buffer);
	            // A negative count skips allocation and leaves EffectorArray as it was, null on a
	            // fresh instance and the old array on a reused one.
	            if (count >= 0)
	            {
	                EffectorArray = new BuffEffectorMacro[count];
	                for (int i = 0; i < count; ++i)
	                {
	                    // Each element is cast to BuffEffectorMacro; a macro of another class
	                    // throws InvalidCastException partway through the array.
	                    EffectorArray[i] = (BuffEffectorMacro)MessageUtil.ReadMacro(buffer);
	                }
	            }
	        }
	    }



	    /// <summary>
	    /// override equals
	    /// </summary>
	    public override bool Equals(object obj)
	    {
	        // as yields null for a null argument or any other type, so both return false.
	        BuffMacro tmp = obj as BuffMacro;
	        if (tmp == null)
	        {
	            return false;
	        }

	        bool isEquals = true;
	              
	        isEquals &= new EqualsBuilder().IsEquals;
	              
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
	        StringBuilder sb = new StringBuilder();
	        
	        sb.Append("BuffMacro [");
	        
	        sb.Append("BuffType = ");
	        sb.Append(BuffType);
	        sb.Append(", ");
	        sb.Append("EffectorArray = ");
	        // Append on an array writes its type name, such as "Message.BuffEffectorMacro[]", not
	        // the elements; a null array adds nothing.
	        sb.Append(EffectorArray);
	        
	        sb.Append("]");
	    
	        return sb.ToString();
	    }

	    #endregion
	}
}
