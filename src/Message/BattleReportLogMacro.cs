/*
 * Carries one battle-log entry as a message macro: attacker details, a timestamp, read and op-data
 * flags, and two nested macros, a BattleReportMacro and a RecordEquipmentInfoMacro. WriteImpl puts
 * the ten properties into a Rudp.RudpBuffer through MessageUtil in a fixed order. ReadImpl takes
 * them back in that same order and with the same widths, so a change to one method must be
 * mirrored in the other or every later field is misread. The nested macros go through
 * MessageUtil.WriteMacro and ReadMacro, and each read result is cast back to its declared type.
 * Equals compares every property, and ToString lists them for logs.
 */
namespace Message
{
	using System;
	using System.Text;
	
	using Message;
	
	/// <summary>
	/// 战报日志
	/// </summary>
	public class BattleReportLogMacro : AbstractMacro
	{
	    /// <summary>
	    /// default constructor
	    /// </summary>
	    public BattleReportLogMacro() 
	    {
	    }
	    
	    /// <summary>
	    /// constructor with all fields
	    /// </summary>
	    public BattleReportLogMacro(short BattleId, long AttackerId, string AttackerName, int AttackerLevel, int AttackerTitle, long AttackTime, BattleReportMacro Report, bool IsRead, bool HasOpData, RecordEquipmentInfoMacro HeroEquipment)
	    {
	        // Arguments are stored as given with no checks; the two macro arguments are kept as
	        // the same references the caller passed, not copies.
	        this.BattleId = BattleId;
	        this.AttackerId = AttackerId;
	        this.AttackerName = AttackerName;
	        this.AttackerLevel = AttackerLevel;
	        this.AttackerTitle = AttackerTitle;
	        this.AttackTime = AttackTime;
	        this.Report = Report;
	        this.IsRead = IsRead;
	        this.HasOpData = HasOpData;
	        this.HeroEquipment = HeroEquipment;
	    }
	    
	    
	            
	    /// <summary>
	    /// BattleId
	    /// </summary>
	    public short BattleId { get; set; }
	            
	    /// <summary>
	    /// AttackerId
	    /// </summary>
	    public long AttackerId { get; set; }
	            
	    /// <summary>
	    /// AttackerName
	    /// </summary>
	    public string AttackerName { get; set; }
	            
	    /// <summary>
	    /// AttackerLevel
	    /// </summary>
	    public int AttackerLevel { get; set; }
	            
	    /// <summary>
	    /// AttackerTitle
	    /// </summary>
	    public int AttackerTitle { get; set; }
	            
	    /// <summary>
	    /// AttackTime
	    /// </summary>
	    public long AttackTime { get; set; }
	            
	    /// <summary>
	    /// Report
	    /// </summary>
	    public BattleReportMacro Report { get; set; }
	            
	    /// <summary>
	    /// IsRead
	    /// </summary>
	    public bool IsRead { get; set; }
	            
	    /// <summary>
	    /// HasOpData
	    /// </summary>
	    public bool HasOpData { get; set; }
	            
	    /// <summary>
	    /// HeroEquipment
	    /// </summary>
	    public RecordEquipmentInfoMacro HeroEquipment { get; set; }
	            
	    #region AbstractMacro Members
	    
	    /// <summary>
	    /// type of the macro
	    /// </summary>
	    public override short MacroType
	    {
	        get
	        {
	            // This class reports the constant 116; each macro class in this namespace returns
	            // its own constant, for example 115 for BattleReportMacro.
	            return (short) 116;
	        }
	    }
	    
	    /// <summary>
	    /// create local macro
	    /// </summary>
	    protected override AbstractMacro NewLocal(short type)
	    {
	        // This macro declares no local types, so any requested type ends in an
	        // ArgumentException naming the number; a request for 7 gives "local 7's class does not
	        // exist".
	        throw new ArgumentException("local " + type + "'s class does not exist");        
	    }
	    
	    /// <summary>
	    /// write impl
	    /// </summary>
	    public override void WriteImpl(Rudp.RudpBuffer buffer)
	    {
	        // Layout is Int16, Int64, string, Int32, Int32, Int64, macro, bool, bool, macro, and
	        // ReadImpl consumes exactly this sequence.
	        MessageUtil.WriteInt16(buffer, BattleId);
	        MessageUtil.WriteInt64(buffer, AttackerId);
	        MessageUtil.WriteString(buffer, AttackerName);
	        MessageUtil.WriteInt32(buffer, AttackerLevel);
	        MessageUtil.WriteInt32(buffer, AttackerTitle);
	        MessageUtil.WriteInt64(buffer, AttackTime);
	        // The report is written at this point, between AttackTime and IsRead, so ReadImpl must
	        // read it at the same point before the two flags.
	        MessageUtil.WriteMacro(buffer, Report);
	        MessageUtil.WriteBool(buffer, IsRead);
	        MessageUtil.WriteBool(buffer, HasOpData);
	        MessageUtil.WriteMacro(buffer, HeroEquipment);
	    }

	    /// <summary>
	    /// read impl
	    /// </summary>
	    public override void ReadImpl(Rudp.RudpBuffer buffer)
	    {
	        BattleId = MessageUtil.ReadInt16(buffer);
	        AttackerId = MessageUtil.ReadInt64(buffer);
	        AttackerName = MessageUtil.ReadString(buffer);
	        AttackerLevel = MessageUtil.ReadInt32(buffer);
	        AttackerTitle = MessageUtil.ReadInt32(buffer);
	        AttackTime = MessageUtil.ReadInt64(buffer);
	        // The cast throws InvalidCastException if ReadMacro yields a macro of another class; a
	        // null result passes through the cast unchanged.
	        Report = (BattleReportMacro)MessageUtil.ReadMacro(buffer);
	        IsRead = MessageUtil.ReadBool(buffer);
	        HasOpData = MessageUtil.ReadBool(buffer);
	        HeroEquipment = (RecordEquipmentInfoMacro)MessageUtil.ReadMacro(buffer);
	    }



	    /// <summary>
	    /// override equals
	    /// </summary>
	    public override bool Equals(object obj)
	    {
	        // as yields null both for a null argument and for an object of any other type, so both
	        // cases return false.
	        BattleReportLogMacro tmp = obj as BattleReportLogMacro;
	        if (tmp == null)
	        {
	            return false;
	        }

	        bool isEquals = true;
	              
	        isEquals &= new EqualsBuilder().IsEquals;
	        // &= does not short-circuit, so every property is compared even after a mismatch; the
	        // result stays true only if each comparison is true.
	        isEquals &= BattleId == tmp.BattleId;
	        isEquals &= AttackerId == tmp.AttackerId;
	        // String == compares contents ordinally and treats two null names as equal.
	        isEquals &= AttackerName == tmp.AttackerName;
	        isEquals &= AttackerLevel == tmp.AttackerLevel;
	        isEquals &= AttackerTitle == tmp.AttackerTitle;
	        isEquals &= AttackTime == tmp.AttackTime;
	        // object.Equals is true when both are null, false when only one is, and otherwise
	        // defers to Report's own Equals.
	        isEquals &= object.Equals(Report, tmp.Report);
	        isEquals &= IsRead == tmp.IsRead;
	        isEquals &= HasOpData == tmp.HasOpData;
	        isEquals &= object.Equals(HeroEquipment, tmp.HeroEquipment);
	              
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
	        // Produces text such as "BattleReportLogMacro [BattleId = 3, AttackerId = 42, ...]"; a
	        // null string or macro appends nothing after its label.
	        StringBuilder sb = new StringBuilder();
	        
	        sb.Append("BattleReportLogMacro [");
	        
	        sb.Append("BattleId = ");
	        sb.Append(BattleId);
	        sb.Append(", ");
	        sb.Append("AttackerId = ");
	        sb.Append(AttackerId);
	        sb.Append(", ");
	        sb.Append("AttackerName = ");
	        sb.Append(AttackerName);
	        sb.Append(", ");
	        sb.Append("AttackerLevel = ");
	        sb.Append(AttackerLevel);
	        sb.Append(", ");
	        sb.Append("AttackerTitle = ");
	        sb.Append(AttackerTitle);
	        sb.Append(", ");
	        sb.Append("AttackTime = ");
	        sb.Append(AttackTime);
	        sb.Append(", ");
	        sb.Append("Report = ");
	        // Append(object) calls the nested macro's ToString, so the report's own text is
	        // embedded inside this one.
	        sb.Append(Report);
	        sb.Append(", ");
	        sb.Append("IsRead = ");
	        sb.Append(IsRead);
	        sb.Append(", ");
	        sb.Append("HasOpData = ");
	        sb.Append(HasOpData);
	        sb.Append(", ");
	        sb.Append("HeroEquipment = ");
	        sb.Append(HeroEquipment);
	        
	        sb.Append("]");
	    
	        return sb.ToString();
	    }

	    #endregion
	}
}
