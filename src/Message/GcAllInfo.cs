/*
 * Carries a player's full account snapshot as one message with protocol code 104: a nickname, two
 * second counters, several single record macros, eight macro arrays and a few Int32 counters and
 * uids. WriteImpl serializes every property into a RudpBuffer through MessageUtil in one fixed
 * sequence, and ReadImpl reads them back in exactly that sequence. The two methods therefore
 * define a single wire layout that must always be changed together. Each array goes out as an
 * Int32 count followed by its elements, with -1 standing for a null array, while single macros are
 * written without any prefix.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    // Gs将玩家天梯信息返回给Gc - [全局信息推送] 协议码：104
	public class GcAllInfo : AbstractNetMessage
	{
        // 玩家昵称
        public string NickName { get; set; }
		// 新手保护剩余时间 - 单位秒
        public int ShieldLeftTime { get; set; }
		// 该发新手保护时间的剩余时间 - 单位秒
        public int ShieldBuyCdLeftTime { get; set; }
		// 玩家通用信息
        public RoleRecordMacro RoleRecord { get; set; }
		// 玩家建筑信息列表
        public RecordBuildingInfoMacro[] BuildingRecords { get; set; }
		// 最大建筑Uid
        public int BuildingMaxUid { get; set; }
		// 资源生产建筑
        public RecordResourceProducingMacro[] ResourceProducingRecords { get; set; }
		// 兵营生产建筑信息
        public RecordTroopProducingMacro[] TroopProducingRecords { get; set; }
		// 兵种信息
        public RecordTroopProducedMacro[] TroopProducedRecords { get; set; }
		// 兵种科技信息
        public RecordTroopTechnologyMacro TroopTechnologyRecord { get; set; }
		// 杂项信息
        public RecordSundryMacro[] SundryRecord { get; set; }
		// 当日刷新次数
        public int SundryRefreshNum { get; set; }
		// 杂项最大的Uid
        public int SundryMaxUid { get; set; }
		// 捐赠信息
        public AllianceTroopMacro[] AllianceTroop { get; set; }
		// 事件信息 - 采集事件
        public EventMacro CurrentEvent { get; set; }
		// 成就
        public AchievementMacro[] AchievementRecords { get; set; }
		// 成就数据
        public AchievementDataMacro AchievementData { get; set; }

        /// <summary>
        /// Leaves every property at its default, so arrays and macros are null and numbers are
        /// zero, letting an instance be created empty and then filled by ReadImpl.
        /// </summary>
        public GcAllInfo()
        {
        }

        /// <summary>
        /// Each argument is stored as given; arrays are kept by reference, not copied, so a later
        /// change to a caller's array shows up in what WriteImpl sends.
        /// </summary>
        public GcAllInfo(string NickName, int ShieldLeftTime, int ShieldBuyCdLeftTime, RoleRecordMacro RoleRecord, RecordBuildingInfoMacro[] BuildingRecords, int BuildingMaxUid, RecordResourceProducingMacro[] ResourceProducingRecords, RecordTroopProducingMacro[] TroopProducingRecords, RecordTroopProducedMacro[] TroopProducedRecords, RecordTroopTechnologyMacro TroopTechnologyRecord, RecordSundryMacro[] SundryRecord, int SundryRefreshNum, int SundryMaxUid, AllianceTroopMacro[] AllianceTroop, EventMacro CurrentEvent, AchievementMacro[] AchievementRecords, AchievementDataMacro AchievementData)
        {
            this.NickName = NickName;
            this.ShieldLeftTime = ShieldLeftTime;
            this.ShieldBuyCdLeftTime = ShieldBuyCdLeftTime;
            this.RoleRecord = RoleRecord;
            this.BuildingRecords = BuildingRecords;
            this.BuildingMaxUid = BuildingMaxUid;
            this.ResourceProducingRecords = ResourceProducingRecords;
            this.TroopProducingRecords = TroopProducingRecords;
            this.TroopProducedRecords = TroopProducedRecords;
            this.TroopTechnologyRecord = TroopTechnologyRecord;
            this.SundryRecord = SundryRecord;
            this.SundryRefreshNum = SundryRefreshNum;
            this.SundryMaxUid = SundryMaxUid;
            this.AllianceTroop = AllianceTroop;
            this.CurrentEvent = CurrentEvent;
            this.AchievementRecords = AchievementRecords;
            this.AchievementData = AchievementData;
        }
			
	    /// <summary>
	    /// Fixed protocol code 104, independent of instance state; each message class here returns
	    /// its own constant (701, 601, 325, 204, 209, 319, 137).
	    /// </summary>
	    public override short Type 
	    {
	        get { return 104; }
	    }
	  
	    /// <summary>
	    /// Constant name string paired with code 104, returned the same for every instance.
	    /// </summary>
	    public override string TypeName 
	    {
	        get { return "GC_ALL_INFO"; }
	    }
	
	    /// <summary>
	    /// No type code maps to a local class here: every call throws an ArgumentException whose
	    /// text names the code, e.g. 5 gives "local 5's class does not exist".
	    /// </summary>
	    protected override AbstractMacro NewLocal(short type)
	    {
            throw new ArgumentException("local " + type + "'s class does not exist");
	    }
	    
		/// <summary>
		/// Writes the properties in the order they are declared, and ReadImpl reads that same
		/// order; inserting, removing or reordering a value on one side only shifts every later
		/// value out of step.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
	    {
	MessageUtil.WriteString(buffer, this.NickName);
	MessageUtil.WriteInt32(buffer, this.ShieldLeftTime);
	MessageUtil.WriteInt32(buffer, this.ShieldBuyCdLeftTime);
	// Single macros get no count or null marker, unlike the arrays, so how an unset RoleRecord is
	// encoded is left to MessageUtil.WriteMacro.
	MessageUtil.WriteMacro(buffer, this.RoleRecord);
	// Array encoding: null becomes a lone -1, otherwise the length and then each element; three
	// buildings give 3 followed by three macros, and an empty array gives just 0, which ReadImpl
	// turns back into an empty array rather than null.
	if (this.BuildingRecords == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.BuildingRecords.Length);
		foreach (RecordBuildingInfoMacro _element in this.BuildingRecords)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	// BuildingMaxUid sits between the building and resource arrays, so it lands right after the
	// last building element.
	MessageUtil.WriteInt32(buffer, this.BuildingMaxUid);
	if (this.ResourceProducingRecords == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.ResourceProducingRecords.Length);
		foreach (RecordResourceProducingMacro _element in this.ResourceProducingRecords)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	if (this.TroopProducingRecords == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.TroopProducingRecords.Length);
		foreach (RecordTroopProducingMacro _element in this.TroopProducingRecords)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	if (this.TroopProducedRecords == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.TroopProducedRecords.Length);
		foreach (RecordTroopProducedMacro _element in this.TroopProducedRecords)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	// A single macro placed between two arrays; ReadImpl expects it immediately after the last
	// troop-produced element.
	MessageUtil.WriteMacro(buffer, this.TroopTechnologyRecord);
	if (this.SundryRecord == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.SundryRecord.Length);
		foreach (RecordSundryMacro _element in this.SundryRecord)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	// Two plain Int32 counters follow the sundry elements and come before the alliance troop
	// count.
	MessageUtil.WriteInt32(buffer, this.SundryRefreshNum);
	MessageUtil.WriteInt32(buffer, this.SundryMaxUid);
	if (this.AllianceTroop == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.AllianceTroop.Length);
		foreach (AllianceTroopMacro _element in this.AllianceTroop)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	// CurrentEvent is written between the alliance troop and achievement arrays, with no null
	// marker of its own.
	MessageUtil.WriteMacro(buffer, this.CurrentEvent);
	if (this.AchievementRecords == null) MessageUtil.WriteInt32(buffer, -1); else 
	{
		MessageUtil.WriteInt32(buffer, this.AchievementRecords.Length);
		foreach (AchievementMacro _element in this.AchievementRecords)
		{
		MessageUtil.WriteMacro(buffer, _element);
		}
	}
	// Final value of the layout; ReadImpl likewise reads AchievementData last.
	MessageUtil.WriteMacro(buffer, this.AchievementData);
		}
	
		/// <summary>
		/// Each property is assigned as soon as its value is read, so if a read throws partway,
		/// properties before that point already hold new values while later ones keep their old
		/// ones.
		/// </summary>
		public override void ReadImpl(RudpBuffer buffer)
	    {
	this.NickName = MessageUtil.ReadString(buffer);
	this.ShieldLeftTime = MessageUtil.ReadInt32(buffer);
	this.ShieldBuyCdLeftTime = MessageUtil.ReadInt32(buffer);
	// The cast throws InvalidCastException if the macro read back is of another type; a null
	// result passes through the cast unchanged.
	this.RoleRecord = (RoleRecordMacro)MessageUtil.ReadMacro(buffer);
	// Any negative count, not only -1, skips the block and leaves BuildingRecords as it was (null
	// on a fresh instance) instead of resetting it; a count of 0 yields an empty array.
	int _BuildingRecordsLength = MessageUtil.ReadInt32(buffer);
	if (_BuildingRecordsLength >= 0) 
	{
	// The array is sized from the received count before any element is read, so the whole array is
	// allocated up front.
	this.BuildingRecords = new RecordBuildingInfoMacro[_BuildingRecordsLength];
		for (int _index = 0; _index < _BuildingRecordsLength; ++_index)
		{
	this.BuildingRecords[_index] = (RecordBuildingInfoMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	// Read right after the building elements, mirroring the position WriteImpl gives it.
	this.BuildingMaxUid = MessageUtil.ReadInt32(buffer);
	// Same count rule as the building list: a negative count keeps the previous value, 0 gives an
	// empty array.
	int _ResourceProducingRecordsLength = MessageUtil.ReadInt32(buffer);
	if (_ResourceProducingRecordsLength >= 0) 
	{
	this.ResourceProducingRecords = new RecordResourceProducingMacro[_ResourceProducingRecordsLength];
		for (int _index = 0; _index < _ResourceProducingRecordsLength; ++_index)
		{
	this.ResourceProducingRecords[_index] = (RecordResourceProducingMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	int _TroopProducingRecordsLength = MessageUtil.ReadInt32(buffer);
	if (_TroopProducingRecordsLength >= 0) 
	{
	this.TroopProducingRecords = new RecordTroopProducingMacro[_TroopProducingRecordsLength];
		for (int _index = 0; _index < _TroopProducingRecordsLength; ++_index)
		{
	this.TroopProducingRecords[_index] = (RecordTroopProducingMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	int _TroopProducedRecordsLength = MessageUtil.ReadInt32(buffer);
	if (_TroopProducedRecordsLength >= 0) 
	{
	this.TroopProducedRecords = new RecordTroopProducedMacro[_TroopProducedRecordsLength];
		for (int _index = 0; _index < _TroopProducedRecordsLength; ++_index)
		{
	this.TroopProducedRecords[_index] = (RecordTroopProducedMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	// Read between the troop-produced elements and the sundry count, matching WriteImpl.
	this.TroopTechnologyRecord = (RecordTroopTechnologyMacro)MessageUtil.ReadMacro(buffer);
	int _SundryRecordLength = MessageUtil.ReadInt32(buffer);
	if (_SundryRecordLength >= 0) 
	{
	this.SundryRecord = new RecordSundryMacro[_SundryRecordLength];
		for (int _index = 0; _index < _SundryRecordLength; ++_index)
		{
	this.SundryRecord[_index] = (RecordSundryMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	// These two counters must be read after the sundry elements and before the alliance troop
	// count.
	this.SundryRefreshNum = MessageUtil.ReadInt32(buffer);
	this.SundryMaxUid = MessageUtil.ReadInt32(buffer);
	int _AllianceTroopLength = MessageUtil.ReadInt32(buffer);
	if (_AllianceTroopLength >= 0) 
	{
	this.AllianceTroop = new AllianceTroopMacro[_AllianceTroopLength];
		for (int _index = 0; _index < _AllianceTroopLength; ++_index)
		{
	this.AllianceTroop[_index] = (AllianceTroopMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	// Expected directly after the last alliance troop element.
	this.CurrentEvent = (EventMacro)MessageUtil.ReadMacro(buffer);
	int _AchievementRecordsLength = MessageUtil.ReadInt32(buffer);
	if (_AchievementRecordsLength >= 0) 
	{
	this.AchievementRecords = new AchievementMacro[_AchievementRecordsLength];
		for (int _index = 0; _index < _AchievementRecordsLength; ++_index)
		{
	this.AchievementRecords[_index] = (AchievementMacro)MessageUtil.ReadMacro(buffer);
		}
	}
	// Last read; any bytes still left in the buffer after this are not consumed here.
	this.AchievementData = (AchievementDataMacro)MessageUtil.ReadMacro(buffer);
	    }
		
	    public override bool Equals(object obj)
	    {
			// A null argument or an object of any other type returns false before the builder is
			// used.
			GcAllInfo _o = obj as GcAllInfo;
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
	    	// Builds "GcAllInfo [Name = value, ...]" in declaration order; values go through
	    	// StringBuilder.Append, so arrays print as their .NET type name rather than their
	    	// elements and null properties print as nothing.
	    	StringBuilder sb = new StringBuilder();
	    	sb.Append("GcAllInfo [");
	    	sb.Append("NickName").Append(" = ").Append(this.NickName).Append(", ");
	    	sb.Append("ShieldLeftTime").Append(" = ").Append(this.ShieldLeftTime).Append(", ");
	    	sb.Append("ShieldBuyCdLeftTime").Append(" = ").Append(this.ShieldBuyCdLeftTime).Append(", ");
	    	sb.Append("RoleRecord").Append(" = ").Append(this.RoleRecord).Append(", ");
	    	sb.Append("BuildingRecords").Append(" = ").Append(this.BuildingRecords).Append(", ");
	    	sb.Append("BuildingMaxUid").Append(" = ").Append(this.BuildingMaxUid).Append(", ");
	    	sb.Append("ResourceProducingRecords").Append(" = ").Append(this.ResourceProducingRecords).Append(", ");
	    	sb.Append("TroopProducingRecords").Append(" = ").Append(this.TroopProducingRecords).Append(", ");
	    	sb.Append("TroopProducedRecords").Append(" = ").Append(this.TroopProducedRecords).Append(", ");
	    	sb.Append("TroopTechnologyRecord").Append(" = ").Append(this.TroopTechnologyRecord).Append(", ");
	    	sb.Append("SundryRecord").Append(" = ").Append(this.SundryRecord).Append(", ");
	    	sb.Append("SundryRefreshNum").Append(" = ").Append(this.SundryRefreshNum).Append(", ");
	    	sb.Append("SundryMaxUid").Append(" = ").Append(this.SundryMaxUid).Append(", ");
	    	sb.Append("AllianceTroop").Append(" = ").Append(this.AllianceTroop).Append(", ");
	    	sb.Append("CurrentEvent").Append(" = ").Append(this.CurrentEvent).Append(", ");
	    	sb.Append("AchievementRecords").Append(" = ").Append(this.AchievementRecords).Append(", ");
	    	sb.Append("AchievementData").Append(" = ").Append(this.AchievementData);
	    	return sb.Append("]").ToString();
	    }
	}
}
