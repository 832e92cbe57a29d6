/*
 * Describes an attack target under protocol code 204: a battle id, the defender's uid, name, level
 * and title, four fame values and three optional record arrays. WriteImpl encodes these through
 * MessageUtil in declaration order using Int16, Int64, string and Int32 writes, and ReadImpl
 * decodes them with the matching reads in the same order. Arrays use an Int32 count prefix with -1
 * for null, and the element macros are read back with casts to the declared element types.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    // gc被攻击者信息
	public class GcAttackTargetInfo : AbstractNetMessage
	{
        // 战斗ID
        public short BattleId { get; set; }
		// 被攻击者UID
        public long DefenderUid { get; set; }
		// 被攻击者名字
        public string TargetName { get; set; }
		// 被攻击者等级
        public int TargetLevel { get; set; }
		// 被攻击者称号
        public int TargetTitle { get; set; }
		// 攻击者胜利增加的声望
        public short Fame_atk_win { get; set; }
		// 被攻击者胜利增加的声望
        public short Fame_def_win { get; set; }
		// 攻击者失败增加的声望
        public short Fame_atk_lose { get; set; }
		// 被攻击者失败增加的声望
        public short Fame_def_lost { get; set; }
		// 被攻击者建筑基本信息
        public RecordBuildingInfoMacro[] RecordBuildingInfoList { get; set; }
		// 资源生产建筑
        public RecordResourceProducingMacro[] ResourceProducingRecords { get; set; }
		// 杂项信息
        public RecordSundryMacro[] SundryRecord { get; set; }

        public GcAttackTargetInfo()
        {
        }

        /// <summary>
        /// Twelve values stored in declaration order; the three arrays are kept by reference, not
        /// copied.
        /// </summary>
        public GcAttackTargetInfo(short BattleId, long DefenderUid, string TargetName, int TargetLevel, int TargetTitle, short Fame_atk_win, short Fame_def_win, short Fame_atk_lose, short Fame_def_lost, RecordBuildingInfoMacro[] RecordBuildingInfoList, RecordResourceProducingMacro[] ResourceProducingRecords, RecordSundryMacro[] SundryRecord)
        {
            this.BattleId = BattleId;
            this.DefenderUid = DefenderUid;
            this.TargetName = TargetName;
            this.TargetLevel = TargetLevel;
            this.TargetTitle = TargetTitle;
            this.Fame_atk_win = Fame_atk_win;
            this.Fame_def_win = Fame_def_win;
            this.Fame_atk_lose = Fame_atk_lose;
            this.Fame_def_lost = Fame_def_lost;
            this.RecordBuildingInfoList = RecordBuildingInfoList;
            this.ResourceProducingRecords = ResourceProducingRecords;
            this.SundryRecord = SundryRecord;
        }
			
	    /// <summary>
	    /// Fixed code 204 for this message, shared by every instance.
	    /// </summary>
	    public override short Type 
	    {
	        get { return 204; }
	    }
	  
	    public override string TypeName 
	    {
	        get { return "GC_ATTACK_TARGET_INFO"; }
	    }
	
	    /// <summary>
	    /// Every call throws an ArgumentException naming the given type code, since no local class
	    /// is available for any code.
	    /// </summary>
	    protected override AbstractMacro NewLocal(short type)
	    {
            throw new ArgumentException("local " + type + "'s class does not exist");
	    }
	    
		/// <summary>
		/// The wire order mixes widths (Int16, Int64, string, Int32, Int16, arrays), so each write
		/// here must pair with a read of the same width in ReadImpl or every later value is
		/// misread.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
	    {
	// BattleId is a short, so it travels as Int16 and only holds -32768 to 32767.
	MessageUtil.WriteInt16(buffer, this.BattleId);
	// The defender uid is the only Int64 in the layout.
	MessageUtil.WriteInt64(buffer, this.DefenderUid);
	MessageUtil.WriteString(buffer, this.TargetName);
	MessageUtil.WriteInt32(buffer, this.TargetLevel);
	MessageUtil.WriteInt32(buffer, this.TargetTitle);
	// The four fame values go out as Int16 in the order atk win, def win, atk lose, def lost;
	// since all four share a type, swapping two lines on one side only swaps the values silently.
	MessageUtil.WriteInt16(buffer, this.Fame_atk_win);
	MessageUtil.WriteInt16(buffer, this.Fame_def_win);
	MessageUtil.WriteInt16(buffer, this.Fame_atk_lose);
	MessageUtil.WriteInt16(buffer, this.Fame_def_lost);
	// Each of the three arrays is encoded the same way: null gives -1, otherwise the count then
	// its macros, e.g. two buildings give 2 and two macros.
	if (this.RecordBuildingInfoList == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.RecordBuildingInfoList.Length);
		foreach (RecordBuildingInfoMacro _element in this.RecordBuildingInfoList)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	if (this.ResourceProducingRecords == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.ResourceProducingRecords.Length);
		foreach (RecordResourceProducingMacro _element in this.ResourceProducingRecords)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	if (this.SundryRecord == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.SundryRecord.Length);
		foreach (RecordSundryMacro _element in this.SundryRecord)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
		}
	
		/// <summary>
		/// Properties are assigned one by one as read, so a failure midway leaves a mix of new and
		/// old values.
		/// </summary>
		public override void ReadImpl(RudpBuffer buffer)
	    {
	this.BattleId = MessageUtil.ReadInt16(buffer);
	this.DefenderUid = MessageUtil.ReadInt64(buffer);
	this.TargetName = MessageUtil.ReadString(buffer);
	this.TargetLevel = MessageUtil.ReadInt32(buffer);
	this.TargetTitle = MessageUtil.ReadInt32(buffer);
	// Read in the same atk win, def win, atk lose, def lost order WriteImpl uses.
	this.Fame_atk_win = MessageUtil.ReadInt16(buffer);
	this.Fame_def_win = MessageUtil.ReadInt16(buffer);
	this.Fame_atk_lose = MessageUtil.ReadInt16(buffer);
	this.Fame_def_lost = MessageUtil.ReadInt16(buffer);
	// A negative count leaves RecordBuildingInfoList unchanged; 0 gives an empty array.
	int _RecordBuildingInfoListLength = MessageUtil.ReadInt32(buffer);
	if (_RecordBuildingInfoListLength >= 0) 
	{
	// Allocation uses the received count before any element is read.
	this.RecordBuildingInfoList = new RecordBuildingInfoMacro[_RecordBuildingInfoListLength];
		for (int _index = 0; _index < _RecordBuildingInfoListLength; ++_index)
		{
	this.RecordBuildingInfoList[_index] = (RecordBuildingInfoMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	// The resource list starts right after the last building element, so both counts must be
	// accurate for it to align.
	int _ResourceProducingRecordsLength = MessageUtil.ReadInt32(buffer);
	if (_ResourceProducingRecordsLength >= 0) 
	{
	this.ResourceProducingRecords = new RecordResourceProducingMacro[_ResourceProducingRecordsLength];
		for (int _index = 0; _index < _ResourceProducingRecordsLength; ++_index)
		{
	this.ResourceProducingRecords[_index] = (RecordResourceProducingMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	// Last field of the layout; a negative count keeps the previous SundryRecord.
	int _SundryRecordLength = MessageUtil.ReadInt32(buffer);
	if (_SundryRecordLength >= 0) 
	{
	this.SundryRecord = new RecordSundryMacro[_SundryRecordLength];
		for (int _index = 0; _index < _SundryRecordLength; ++_index)
		{
	this.SundryRecord[_index] = (RecordSundryMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	    }
		
	    public override bool Equals(object obj)
	    {
			// Returns false for null or any object that is not a GcAttackTargetInfo.
			GcAttackTargetInfo _o = obj as GcAttackTargetInfo;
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
	    	// Array properties print as their type name through Append(object), not as their
	    	// elements.
	    	StringBuilder sb = new StringBuilder();
	    	sb.Append("GcAttackTargetInfo [");
	    	sb.Append("BattleId").Append(" = ").Append(this.BattleId).Append(", ");
	    	sb.Append("DefenderUid").Append(" = ").Append(this.DefenderUid).Append(", ");
	    	sb.Append("TargetName").Append(" = ").Append(this.TargetName).Append(", ");
	    	sb.Append("TargetLevel").Append(" = ").Append(this.TargetLevel).Append(", ");
	    	sb.Append("TargetTitle").Append(" = ").Append(this.TargetTitle).Append(", ");
	    	sb.Append("Fame_atk_win").Append(" = ").Append(this.Fame_atk_win).Append(", ");
	    	sb.Append("Fame_def_win").Append(" = ").Append(this.Fame_def_win).Append(", ");
	    	sb.Append("Fame_atk_lose").Append(" = ").Append(this.Fame_atk_lose).Append(", ");
	    	sb.Append("Fame_def_lost").Append(" = ").Append(this.Fame_def_lost).Append(", ");
	    	sb.Append("RecordBuildingInfoList").Append(" = ").Append(this.RecordBuildingInfoList).Append(", ");
	    	sb.Append("ResourceProducingRecords").Append(" = ").Append(this.ResourceProducingRecords).Append(", ");
	    	sb.Append("SundryRecord").Append(" = ").Append(this.SundryRecord);
	    	return sb.Append("]").ToString();
	    }
	}
}
