/*
 * Base class for one quest objective. It tracks progress (CompleteNum) toward TargetNum and a
 * triggered flag, and marks data as changed when either value really changes. Subclasses parse
 * _target in ParseTarget, which Init calls, and update progress from GUI quest messages after
 * RegisterMsg. They also decide completion in Check and supply localised text and a Version.
 * ReadTrigger and WriteTrigger wrap the data in a length-prefixed record through QuestManager, so
 * a record whose version does not match is skipped whole.
 */
using System;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// 触发器基类
/// 定义了触发时的操作，和触发信息的数据存储与读取
/// 
/// </summary>
public abstract class QuestTrigger
{
	public static bool EnableDebug = false;
	
	public readonly int id;

	protected AutoGenerate.Type.QuestTriggerType _triggerType;

	/// <summary>
	/// 是否触发
	/// </summary>
	private	bool _triggered;
	
	#region 填充数据
	
	/// <summary>
	/// 标题
	/// </summary>
	protected	string			_titleId;

	/// <summary>
	/// 要达成的目标
	/// </summary>
	protected	string			_target;
	
	/// <summary>
	/// 已完成的目标
	/// </summary>
	private		int				_completeNum;
	
	/// <summary>
	/// 要达成的目标数量
	/// </summary>
	protected	int				_targetNum;

	protected bool _dataChanged;

	protected Quest _owner;
	
	#endregion

	public QuestTrigger(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum)
	{
		_owner				= owner;
		this.id				= id;
		_triggerType		= triggerType;
		_target				= target;
		_targetNum			= targetNum;
		_triggered			= false;
	}
	public void RegisterMsg()
	{
		MsgCenter.GUICenter.AddListener(OnUIMsg, MsgInternalDefine.Quest);
	}
	protected virtual void OnUIMsg(MsgBase note)
	{
	}
	/// <summary>
	/// Null, "-1", empty or a single space falls back to the localised "_TITLE" key built by
	/// AnalyzeQuestString. Any other value is used as a localisation key.
	/// </summary>
	public	string				TitleId{set
	{
		if (value == null || value.Equals("-1") || value.Equals(string.Empty) || value.Equals(" "))
		{
			_titleId = AnalyzeQuestString("_TITLE");
		}
		else
		{
			_titleId = LeLocalization.Dynamic.Get(value);
		}
	}}
	/// <summary>
	/// The change flag is set only on a real transition, so assigning the same value again does not
	/// cause a resync.
	/// </summary>
	public	bool				isTriggered{get {return _triggered;} set
	{
		if (_triggered != value) _dataChanged = true;
		_triggered = value;
	}}
	public AutoGenerate.Type.QuestTriggerType triggerType{ get {	return _triggerType;	} }

	public virtual string Title	{	get	{	return _titleId; }	}
	public virtual void Init()
	{
		ParseTarget();
	}

	public	abstract void Check();
	public	abstract void Goto();
	
	public bool dataChanged { get { return _dataChanged; } set { _dataChanged = value; } }
	/// <summary>
	/// A different value marks data as changed and sends TargetValueChanged with the owning quest.
	/// An equal value does neither.
	/// </summary>
	public	int				CompleteNum
	{
		get
		{
			return _completeNum;
		}
		set
		{
			bool change = false;
			if (_completeNum != value)
			{
				_dataChanged = true;
				change = true;
			}
			_completeNum = value;
			if (change) MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.TargetValueChanged, _owner));
		}
	}
	
	public int TargetNum {	get	{	return _targetNum; } }

	protected abstract void ParseTarget();
	protected abstract int Version { get; }

	
	protected abstract void ReadData(MemoryStream stream);
	protected abstract void WriteData(MemoryStream stream);
	
	/// <summary>
	/// 解析符合制定的格式eg:$Target/$TargetNum的字符串，组合成为游戏中真正要显示的NGUI字符串
	/// </summary>
	/// <param name="str">要解析的字符串</param>
	/// <returns>解析好的字符串</returns>
	public abstract string AnalyzeQuestString(string str);

	public void ReadTrigger(MemoryStream stream)
	{
		// When the stored length is 0, nothing is read. When the version does not match, the
		// payload is left unread and EndReadQuest skips past it.
		int len = QuestManager.BeginReadQuest(stream);
		if (len > 0)
		{
			int triggerVersion = RecordHelper.ReadInt(stream);
			if (triggerVersion == Version)
			{
				_triggered = RecordHelper.ReadBool(stream);
				ReadData(stream);
			}
			else
			{
				Debug.LogWarning("quest trigger data update version.");
			}
		}
		QuestManager.EndReadQuest(stream);
		// A triggered trigger has its progress forced to the target, for example target 5 gives
		// CompleteNum 5. This is set through the field, so no change flag or GUI message follows.
		if (isTriggered)
		{
			_completeNum = _targetNum;
		}
	}
	
	/// <summary>
	/// The layout is length, version, triggered flag, then subclass data. It must match the read
	/// order in ReadTrigger.
	/// </summary>
	public void WriteTrigger(MemoryStream stream)
	{
		QuestManager.BeginWriteQuest(stream);
		RecordHelper.WriteInt(stream, Version);
		RecordHelper.WriteBool(stream, _triggered);
		WriteData(stream);
		QuestManager.EndWriteQuest(stream);
	}
}
