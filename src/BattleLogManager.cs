/*
 * Drives the client side of player-versus-player battles: finding or picking a target, starting
 * and cancelling a battle, reporting its result and replay data to the server, and keeping the
 * received battle logs, target base records and viewed player details. A lazily created singleton
 * holds this state between calls. Requests go out through MessageFactory and NetMessageCenter or
 * MsgTools, and replies come back through the two listeners registered in Init. Those listeners
 * and the OnStartAttack, OnViewPlayer and OnReplay callbacks fill the fields that the getters
 * expose. Ending a report also updates local achievement counters.
 */
using System.Collections.Generic;
using Message;
using System;
using UnityEngine;
using AutoGenerate.Type;

//========================================
// 系统信息管理,战报日志等
//========================================
internal class BattleLogManager
{
	/// <summary>
	/// Volatile so the double-checked lock in Instance never hands out a reference to a partly
	/// built object.
	/// </summary>
	private static volatile BattleLogManager _instance = null;
	private static readonly object Lock = new object();
	private BattleLogManager()
	{
	}
	
	static BattleLogManager()
		{
		}
	/// <summary>
	/// Lazily creates the single manager. The outer null check skips the lock once an instance
	/// exists, and the inner check inside the lock stops two threads that both saw null from each
	/// creating one.
	/// </summary>
	public static BattleLogManager Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (Lock)
				{
					if (_instance == null)
					{
						_instance = new BattleLogManager();
					}
				}
			}
			return _instance;
		}
	}

	#region =========internal data======
	/// <summary>
	/// Reused across refreshes: OnResiveBattleReports trims or grows this list in place instead of
	/// replacing it.
	/// </summary>
	private readonly List<BattleReportLog> _battleReportLogs = new List<BattleReportLog>();
	private readonly List<Record.RecordBuildingInfo> _recordBuildingInfos = new List<Record.RecordBuildingInfo>();
	private readonly List<Record.RecordResourceProducing> _recordResourceProducings = new List<Record.RecordResourceProducing>();
	/// <summary>
	/// Records of the current target's base, cleared and rebuilt from each attack target message.
	/// </summary>
	private readonly MsgDataList<Record.RecordSundry> _sundryRecords = new MsgDataList<Record.RecordSundry>();
	/// <summary>
	/// Number of unread logs in the last refresh. RequestBattleLogs and Clean reset it, and
	/// OnResiveBattleReports counts it again.
	/// </summary>
	private int _newBattleLog = 0;
	/// <summary>
	/// Op data of a replay. SendGetBattleReplay sets it to null and OnResiveBattleReplay fills it,
	/// so OnReplay can tell whether any replay arrived.
	/// </summary>
	private byte[] _battleOpInfo = null;
	/// <summary>
	/// Set to null before each details request, so OnViewPlayer reads null as "no details
	/// received".
	/// </summary>
	private MapDataCollection _playerDetails = null;

	public long AttackerUid
	{
		get
		{
			return MapDataCollection.PlayerId;
		}
	}

	private long _tmpUidDefender = 0;
	/// <summary>
	/// Every change to the defender id goes through this setter and is written to the debug log. A
	/// value of zero or less means no target is held.
	/// </summary>
	private long _defenderUid
	{
		get
		{
			return _tmpUidDefender;
		}
		set
		{
			_tmpUidDefender = value;
			DebugLog.Log(value);
		}
	}
	/// <summary>
	/// True only between DelMatchPlayer and the next attack target message. It tells
	/// OnResiveAttackTargetInfo to charge the search cost.
	/// </summary>
	private bool _bCostAttack = false;
	/// <summary>
	/// -1 means a normal search battle. Any positive value makes SendReportBattle send the report
	/// as a revenge battle.
	/// </summary>
	private short _revengeBattleId = -1;
	private short _battleId = -1;
	private string _defenderName = string.Empty;
	private int _defenderLevel = -1;
	private byte[] _fame_atk_win_bytes = null;
	/// <summary>
	/// The value is kept as a byte buffer made by BufferBite.Bite and read back with
	/// BufferBite.DebiteShort. A null buffer is first filled from Bite(0), so reading before any
	/// set gives the value decoded from that buffer. The other three fame properties follow the
	/// same pattern.
	/// </summary>
	public short Fame_atk_win
	{
		get
		{
			if (null == _fame_atk_win_bytes)
			{
				_fame_atk_win_bytes = BufferBite.Bite(0);
			}
			return BufferBite.DebiteShort(_fame_atk_win_bytes);
		}
		set
		{
			_fame_atk_win_bytes = BufferBite.Bite(value);
		}
	}

	private byte[] _fame_atk_los_bytes = null;
	public short Fame_atk_lose
	{
		get
		{
			if (null == _fame_atk_los_bytes)
			{
				_fame_atk_los_bytes = BufferBite.Bite(0);
			}
			return BufferBite.DebiteShort(_fame_atk_los_bytes);
		}
		set
		{
			_fame_atk_los_bytes = BufferBite.Bite(value);
		}
	}
	private byte[] _fame_def_win_bytes = null;
	public short Fame_def_win
	{
		get
		{
			if (null == _fame_def_win_bytes)
			{
				_fame_def_win_bytes = BufferBite.Bite(0);
			}
			return BufferBite.DebiteShort(_fame_def_win_bytes);
		}
		set
		{
			_fame_def_win_bytes = BufferBite.Bite(value);
		}
	}
	private byte[] _fame_def_los_bytes = null;
	public short Fame_def_lose
	{
		get
		{
			if (null == _fame_def_los_bytes)
			{
				_fame_def_los_bytes = BufferBite.Bite(0);
			}
			return BufferBite.DebiteShort(_fame_def_los_bytes);
		}
		set
		{
			_fame_def_los_bytes = BufferBite.Bite(value);
		}
	}
	#endregion

	/// <summary>
	/// Scales fame by star count: 1 star gives 33%, 2 stars give 66%, and any other count keeps
	/// 100%. The cast truncates toward zero, and the result is then pushed to at least 1 or at most
	/// -1. For example, fame 30 with 1 star gives 9.9, truncated to 9. Fame 2 with 1 star gives 0,
	/// raised to 1. Fame -10 with 2 stars gives -6. Fame 0 returns 1, because zero takes the
	/// non-negative branch.
	/// </summary>
	public static int AdjustBattleFame(int fame, int starNum)
	{
		float percentage = 1.0f;
		if (1 == starNum)
		{
			percentage = 0.33f;
		}
		else if (2 == starNum)
		{
			percentage = 0.66f;
		}

		if (fame >= 0)
		{
			return Math.Max((int)((fame) * percentage), 1);
		}
		else
		{
			return Math.Min((int)((fame) * percentage), -1);
		}
	}

	#region ==========damage=========
	private float _totalDamage = 0;
	private float _heroDamage = 0;
	/// <summary>
	/// Adds damage only while LevelStageConfig.Pvp is set, which OnStartAttack turns on.
	/// CleanLastBattleInfo resets both totals, and SendReportBattle sends them with the report.
	/// </summary>
	public void AddDamage(float damage, bool isHero)
	{
		if (LevelStageConfig.Pvp)
		{
			_totalDamage += damage;
			_heroDamage += isHero ? damage : 0;
		}
	}
	#endregion

	#region ========client data getter========
	public void AddBattleReportLog(BattleReportLog log)
	{
		_battleReportLogs.Add(log);
	}

	/// <summary>
	/// Returns the live list, so callers see later refreshes and any changes they make affect this
	/// manager.
	/// </summary>
	public List<BattleReportLog> GetBattleReportLogs()
	{
		return _battleReportLogs;
	}
	/// <summary>
	/// Linear search that returns the first log with a matching battle id, or null when none
	/// matches.
	/// </summary>
	public BattleReportLog GetBattleReportLog(short battleId)
	{
		foreach (var it in _battleReportLogs)
		{
			if (it.battleId == battleId)
			{
				return it;
			}
		}
		return null;
	}

	public List<Record.RecordBuildingInfo> GetDefenderRecordBuildingInfoList() { return _recordBuildingInfos; }
	public List<Record.RecordResourceProducing> GetDefenderResourceProducingList() { return _recordResourceProducings; }
	public MsgDataList<Record.RecordSundry> GetDefenderSundry() { return _sundryRecords; }

	public byte[] GetBattleOpInfo() { return _battleOpInfo; }

	public long DefenderUid
	{
		get
		{
			return _defenderUid;
		}
	}
	public string DefenderName
	{
		get
		{
			return _defenderName;
		}
	}
	public int DefenderLevel
	{
		get
		{
			return _defenderLevel;
		}
	}
	public MapDataCollection PlayerDetails
	{
		get
		{
			return _playerDetails;
		}
	}
	#endregion

	/// <summary>
	/// Registers the network and GUI handlers. Replies that arrive before this runs are not handled
	/// here, and calling it twice registers the handlers twice.
	/// </summary>
	public void Init()
	{
		MsgCenter.NetworkCenter.AddListener(OnResiveNetMsg, MsgInternalDefine.Network);
		MsgCenter.GUICenter.AddListener(OnResiveGUIMsg, MsgInternalDefine.UI);
	}

	/// <summary>
	/// Drops the target and unread count but keeps battle and revenge ids. CleanLastBattleInfo is
	/// the reset used between battles.
	/// </summary>
	public void Clean()
	{
		_defenderUid = -1;
		_playerDetails = null;
		_newBattleLog = 0;
	}

    /// <summary>
    /// Resets everything tied to one battle. Each new attack path calls this before or right after
    /// its request, so stale ids and damage are not reported.
    /// </summary>
    private void CleanLastBattleInfo()
    {
        _revengeBattleId = -1;
        _defenderUid = -1;
        _battleId = -1;
        _totalDamage = 0f;
        _heroDamage = 0f;
    }

    public short BattleId
    {
        get
        {
            return _battleId;
        }
    }

    public short RevengeBattleId
    {
        get
        {
            return _revengeBattleId;
        }
    }

	public List<PlayerInfoMacro> GetSearchedPlayerInfoList()
	{
		return _playerInfoList;
	}

	/// <summary>
	/// Builds the battle report. Ids passed as zero or less fall back to the stored attacker,
	/// defender and battle ids. With no valid defender it returns before sending anything, and the
	/// achievement update is skipped too.
	/// </summary>
	public void SendReportBattle(BattleReport report, byte[] opData, long attackerId = -1, long defendId = -1, short battleId = -1, bool Immediately = true)
	{
		var msgbattle = MessageFactory.NewMessage((short)MessageType.CG_REPORT_BATTLE) as CgReportBattle;
		msgbattle.AttackerUid = attackerId <= 0 ? AttackerUid : attackerId;
		if (defendId <= 0)
		{
			msgbattle.DefenderUid = _defenderUid;
			DebugLog.Assert(_defenderUid != -1);
		}
		else
		{
			msgbattle.DefenderUid = defendId;
			DebugLog.Assert(defendId != -1);
		}
		if (msgbattle.DefenderUid <= 0)
		{
			return;
		}
		// Only the report message takes the overridden ids. The op-info message below always uses
		// the stored defender and battle ids.
		msgbattle.BattleId = battleId <= 0 ? _battleId : battleId;
		msgbattle.RevengeBattleId = _revengeBattleId;
		if (_revengeBattleId > 0)
		{
			msgbattle.BattleType = (byte)MessageBattleType.REVENGE;
		}
		else
		{
			msgbattle.BattleType = (byte)MessageBattleType.SEARCH;
		}


		// Turns the integer percentage back into a fraction, the reverse of
		// FillBattleReportByMacro. For example, 75 becomes 0.75.
		float highVer_damageExtent = report.damageExtent / 100.0f;

		DropedTroopInfoMacro[] dropedTroopInfoPara = null;
		// With no dropped troops the macro gets null rather than an empty array. The same holds
		// for the damaged building list below.
		if (report.dropedTroopInfo.Count > 0)
		{
			dropedTroopInfoPara = new DropedTroopInfoMacro[report.dropedTroopInfo.Count];
			for (int i = 0; i < dropedTroopInfoPara.Length; i++)
			{
				// The macro order is type, number, level.
				dropedTroopInfoPara[i] = new DropedTroopInfoMacro(report.dropedTroopInfo[i].type, report.dropedTroopInfo[i].number, report.dropedTroopInfo[i].lv);
			}
		}

		DropedHeroInfoMacro dropedHeroPara = null;
		if (report.dropedHeroInfo != null)
		{
			// The current second of the day, from TimerManager, is sent along with the hero's
			// state.
			dropedHeroPara = new DropedHeroInfoMacro(
				report.dropedHeroInfo.type,
				(int)report.dropedHeroInfo.lv,
				report.dropedHeroInfo.exp,
				(int)report.dropedHeroInfo.life,
				report.dropedHeroInfo.SkillCollDownTimer0,
				report.dropedHeroInfo.SkillCollDownTimer1,
				report.dropedHeroInfo.SkillCount0,
				report.dropedHeroInfo.SkillCount1,
				TimerManager.GetSecondFromTodayDateTime()
				);
		}
		

		msgbattle.Report = new BattleReportMacro(report.bVictory, report.bRead, highVer_damageExtent, report.gold, report.energy, report.Fame_atk_win, report.Fame_def_win, report.Fame_atk_lose, report.Fame_def_lost,
			report.heroExp, report.heroGetExp, dropedTroopInfoPara, dropedHeroPara,report.isDropAllianceTroop, 
			report.damagedBuildingList != null && report.damagedBuildingList.Count > 0 ? report.damagedBuildingList.ToArray() : null,
            report.starNum, false, this._heroDamage, this._totalDamage);

		DebugLog.Log("send to server with damage, hero:" + _heroDamage + ", total:" + _totalDamage);
		
		// When there is replay data, the report is always queued and only the op-info message
		// follows the Immediately flag. Without it, the report itself follows that flag.
		if (opData != null)
		{
			NetMessageCenter.Instance.AddMessage(msgbattle);

			var msgOpinfo = MessageFactory.NewMessage((short)MessageType.CG_BATTLE_OP_INFO) as CgBattleOpInfo;
			msgOpinfo.AttackerUid = AttackerUid;
			msgOpinfo.DefenderUid = _defenderUid;
			msgOpinfo.BattleId = _battleId;
			msgOpinfo.OpData = opData;

			if (Immediately)
			{
				NetMessageCenter.Instance.SendMessageImmediately(msgOpinfo);
			}
			else
			{
				NetMessageCenter.Instance.AddMessage(msgOpinfo);
			}
		}
		else
		{
			if (Immediately)
			{
                NetMessageCenter.Instance.SendMessageImmediately(msgbattle);
			}
			else
			{
                NetMessageCenter.Instance.AddMessage(msgbattle);
			}
		}
        // Runs once any message has been sent or queued, and updates local achievement data from
        // the same report.
        CheckBattleEndAchievement(report, msgbattle.BattleId, msgbattle.DefenderUid);
	}

	/// <summary>
	/// Does nothing while Level is missing or changing level. Clearing _battleOpInfo first lets
	/// OnReplay detect a reply that carried no op data.
	/// </summary>
	public void SendGetBattleReplay(short id)
	{
		if (Level.Instance == null || Level.Instance.IsGotoLevel())
		{
			return;
		}

		_battleOpInfo = null;

		var msgbattle = MessageFactory.NewMessage((short)MessageType.CG_GET_BATTLE_REPLAY) as CgGetBattleReplay;
		msgbattle.PlayerId = MapDataCollection.PlayerId;
		msgbattle.Uid = id;

		MsgTools.Instance.SendMsgAndWaitResponse(msgbattle, OnReplay);
	}
	/// <summary>
	/// Clears the unread count at once. The reply is handled by OnResiveBattleReports, which sets
	/// the count again.
	/// </summary>
	public void RequestBattleLogs()
	{
		_newBattleLog = 0;
		var msg = (CgRequestBattleLogs)MessageFactory.NewMessage((short)MessageType.CG_REQUEST_BATTLE_LOGS);
		msg.Uid = MapDataCollection.PlayerId;
		NetMessageCenter.Instance.SendMessageImmediately(msg); 
	}
	public int newBattleLogNum
	{
		set
		{
			_newBattleLog = value;
		}
		get
		{
			return _newBattleLog;
		}
	}
	/// <summary>
	/// Without a target it returns and leaves the battle state untouched. With a target it tells
	/// the server only when a battle id has been assigned (zero or more), and it always clears the
	/// battle state afterwards.
	/// </summary>
	public void CancelBattle()
	{
		if (_defenderUid <= 0)
		{
			return;
		}

		if (_battleId >= 0)
        {
            DebugLog.Log("cancel battle");
            
            var msg = (CgCancelBattle)MessageFactory.NewMessage((short)MessageType.CG_CANCEL_BATTLE);
            msg.DisarmUid = _defenderUid;
            msg.PlayerId = AttackerUid;
            msg.BattleId = _battleId;

            NetMessageCenter.Instance.SendMessageImmediately(msg);
        }

        CleanLastBattleInfo();
	}

	/// <summary>
	/// Skipped while another request is waiting or the level is changing. DelMatchPlayer is handed
	/// to GoldCost as the callback that carries the search on.
	/// </summary>
	public void MatchPlayer()
	{
		if (MsgTools.Instance.IsWait())
		{
			return;
		}

		if (Level.Instance == null || Level.Instance.IsGotoLevel())
		{
			return;
		}

		_bCostAttack = false;
        // The cost is worked out here and again in DelMatchPlayer and OnResiveAttackTargetInfo, so
        // it depends on the building level and buff at each of those times.
        int cost = GetMatchCost();
		Level.Instance.PlayerRole.ResourceManager.GoldCost(cost, true, DelMatchPlayer);
	}

    /// <summary>
    /// Attacks a chosen player without a search cost, so _bCostAttack stays false. The reply goes
    /// to OnStartAttack like the other attack paths.
    /// </summary>
    public void AttackPlayer(long id)
    {
		if (MsgTools.Instance.IsWait())
		{
			return;
		}
		
		if (Level.Instance == null || Level.Instance.IsGotoLevel())
		{
			return;
		}

        CleanLastBattleInfo();
		_bCostAttack = false;

        CgAttackAppointTarget msgbattle = new CgAttackAppointTarget(MapDataCollection.PlayerId, id);

        MsgTools.Instance.SendMsgAndWaitResponse(msgbattle, OnStartAttack);
    }

	/// <summary>
	/// Level 1 costs the initial amount. Higher levels use delta*(L-1)^1.75 - delta*(L-2)^0.5 +
	/// initial, rounded to the nearest 10 with a remainder of 5 rounding up, before any buff. For
	/// example, with initial 100, delta 10 and level 3: 33.64 - 10 + 100 = 123.64, the remainder
	/// 3.64 is dropped, and the cost is 120.
	/// </summary>
	public static int GetMatchCost()
	{
	    int gold_initial = LevelStageConfig.PVPSearchCostInitial;
	    int gold_delta = LevelStageConfig.PVPSearchCostDelta;
	    int PlayerLevel = Level.Instance.PlayerRole.BuildingMain.BuildingLevel;
	    float matchcost = PlayerLevel == 1 ? gold_initial : (gold_delta * Mathf.Pow(PlayerLevel - 1, 1.75f) - gold_delta * Mathf.Pow(PlayerLevel - 2, 0.5f) + gold_initial);
	    float leftcost = matchcost % 10;
	    matchcost = matchcost - leftcost;
	    if (leftcost >= 5)
	    {
	        matchcost += 10;
	    }


	    // A MatchPlayerCostEnhance buff adds its effect on the rounded cost, itself rounded to a
	    // whole number.
	    var buff = GameBuffManager.Instance.GetBuff(BufType.MatchPlayerCostEnhance);
	    if (buff != null)
	    {
	        matchcost += (int)Mathf.Round(buff.GetTotalEffectValue((float)matchcost));
	    }
	    int cost = Mathf.RoundToInt(matchcost);
        return cost;
	}
	/// <summary>
	/// Adds the search cost back unless FreeBuild is on, and sets _bCostAttack so
	/// OnResiveAttackTargetInfo calls GoldCost again once a target arrives. A still-held target is
	/// cancelled with a queued message before the battle state is cleared and the new search
	/// request is sent.
	/// </summary>
	private void DelMatchPlayer()
	{
        NativeBridges.LogEvent(UserLogEventDefine.PVP_SEARCH);

        _bCostAttack = true;
        if (ConfigManager.Instance.FreeBuild == false)
        {
            Level.Instance.PlayerRole.ResourceManager.AddGold(GetMatchCost());
        }

		LoadManager.Instance.PlayLoadingAnim();

		if(_defenderUid > 0)
		{
            var msg = (CgCancelBattle)MessageFactory.NewMessage((short)MessageType.CG_CANCEL_BATTLE);
            msg.DisarmUid = DefenderUid;
            msg.PlayerId = AttackerUid;
            msg.BattleId = _battleId;

			NetMessageCenter.Instance.AddMessage(msg);
		}

        CleanLastBattleInfo();

		var msgbattle = MessageFactory.NewMessage((short)MessageType.CG_ATTACK_TARGET_BY_ID) as CgMarchAttackTargetById;
		msgbattle.AttackerUid = AttackerUid;
		
		MsgTools.Instance.SendMsgAndWaitResponse(msgbattle, OnStartAttack);
	}

	
	/// <summary>
	/// Starts a revenge attack. It is not gated by IsWait. CleanLastBattleInfo runs after the
	/// request is handed off, and then _revengeBattleId is set, so the report for this battle is
	/// sent as REVENGE as long as the id is positive.
	/// </summary>
	public void RequestAttackPlayer(long playerId, short battleId)
	{
		LoadManager.Instance.PlayLoadingAnim();

		var msgbattle = MessageFactory.NewMessage((short)MessageType.CG_REVENGE) as CgRevenge;
		msgbattle.AttackerId = MapDataCollection.PlayerId;
		msgbattle.DefenceId = playerId;
		msgbattle.BattleId = battleId;

		MsgTools.Instance.SendMsgAndWaitResponse(msgbattle, OnStartAttack);
        CleanLastBattleInfo();
		_revengeBattleId = battleId;
		_bCostAttack = false;
	}

	/// <summary>
	/// Asks for another player's base to view. The existing building objects are dismantled before
	/// the request, and OnViewPlayer acts on the result.
	/// </summary>
	public void RequestGetPlayerDetails(long playerId)
	{
		if (MsgTools.Instance.IsWait())
		{
			return;
		}
		
		if (Level.Instance == null || Level.Instance.IsGotoLevel())
		{
			return;
		}

		LoadManager.Instance.PlayLoadingAnim();

		_playerDetails = null;
		// 进入时dismantle所有的建筑对象
		MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Dismantle));

		var msg = (CgGetPlayerDetails)MessageFactory.NewMessage((short)MessageType.CG_GET_PLAYER_DETAILS);
		msg.Uid = MapDataCollection.PlayerId;
		msg.PlayerId = playerId;
		
		MsgTools.Instance.SendMsgAndWaitResponse(msg, OnViewPlayer);
	}

	/// <summary>
	/// Handles a search or attack target reply. The pending search cost is charged first. The
	/// target id, battle id, name, level and fame values are then stored before the result is
	/// checked, so a failed match still overwrites them.
	/// </summary>
	public void OnResiveAttackTargetInfo(GcAttackTargetInfo msg)
	{
        if (_bCostAttack)
		{
            int cost = GetMatchCost();
			Level.Instance.PlayerRole.ResourceManager.GoldCost(cost, true, null);
			RecordManager.Instance().CurrentMapData.RefeshByType(Record.RecordType.RecordResourceProducing);

			_bCostAttack = false;
		}

		_defenderUid = msg.DefenderUid;
		_battleId = msg.BattleId;
        _defenderName = TitleManager.FillPlayerNameWithTitle(msg.TargetName, msg.TargetTitle, TitleManager.FillStyle.TwoLineWithBrackets);
		_defenderLevel = msg.TargetLevel;
		this.Fame_atk_win = msg.Fame_atk_win;
		this.Fame_atk_lose = msg.Fame_atk_lose;
		this.Fame_def_win = msg.Fame_def_win;
		this.Fame_def_lose = msg.Fame_def_lost;
		
		// A negative defender or no building list means no match. The wait is stopped, a message
		// box is shown, and the player is sent home on confirm.
		if (_defenderUid < 0 || msg.RecordBuildingInfoList == null)
		{
			MsgTools.Instance.StopWaite();
			MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_MESSAGE_NOT_FIND_MATCH_TITLE"),
								Localization.instance.Get("HINT_SERVER_MESSAGE_NOT_FIND_MATCH_CONTENT"),
								Localization.instance.Get("OKAY"),
								string.Empty,
                                OnBackHome);
			return;
		}

		// The list is reused: it is trimmed to the incoming count and then grown one entry per
		// pass. For example, 5 held and 3 received removes 2 entries. 2 held and 4 received adds 2
		// entries while refreshing.
		int cnt = msg.RecordBuildingInfoList.Length;
		if (cnt < _recordBuildingInfos.Count)
		{
			_recordBuildingInfos.RemoveRange(cnt, _recordBuildingInfos.Count - cnt);
		}
		for (int i = 0; i < cnt; ++i)
		{	
			if(_recordBuildingInfos.Count < cnt)
			{
				_recordBuildingInfos.Add(new Record.RecordBuildingInfo());
			}
			_recordBuildingInfos[i].RefeshFromMacro(msg.RecordBuildingInfoList[i]);
		}

		cnt = msg.ResourceProducingRecords.Length;
		if (cnt < _recordResourceProducings.Count)
		{
			_recordResourceProducings.RemoveRange(cnt, _recordResourceProducings.Count - cnt);
		}
		for (int i = 0; i < cnt; ++i)
		{
			if(_recordResourceProducings.Count < cnt)
			{
				_recordResourceProducings.Add(new Record.RecordResourceProducing());
			}
			_recordResourceProducings[i].RefeshFromMacro(msg.ResourceProducingRecords[i]);
        }


        // Sundry records are rebuilt from scratch rather than reused.
        _sundryRecords.Clear();
        foreach(RecordSundryMacro record in msg.SundryRecord)
        {
            Record.RecordSundry recordSundry = new Record.RecordSundry();
            recordSundry.RefeshFromMacro(record);
            _sundryRecords.Add(recordSundry);
        }

    }
	
	/// <summary>
	/// Rebuilds the log list in place, with the same trim and grow pattern as the target records.
	/// Every log gets a new BattleReport filled from its macro.
	/// </summary>
	public void OnResiveBattleReports(GcRefreshBattleReportLog msg)
	{
		DebugLog.Log("OnResiveBattleReports " + msg.BattleReportLogList.Length);
		
		_newBattleLog = 0;
		int cnt = msg.BattleReportLogList.Length;
		if (cnt < _battleReportLogs.Count)
		{
			_battleReportLogs.RemoveRange(cnt, _battleReportLogs.Count - cnt);
		}
		var localRmsData = ((LocalDataMap)RMS.Instance.GetRecord(RecordDataType.MapLocalData));
		for (int i = 0; i < cnt; ++i)
		{
			if (_battleReportLogs.Count < cnt)
			{
				_battleReportLogs.Add(new BattleReportLog());
			}
			var log = _battleReportLogs[i];
			var macro = msg.BattleReportLogList[i];
			log.attackerUid = macro.AttackerId;
			log.battleId = macro.BattleId;
			log.attackerName = macro.AttackerName;
            log.attackerTitle = macro.AttackerTitle;

			log.attackerLevel = macro.AttackerLevel;
			log.attackTime = macro.AttackTime;
			log.bRead = macro.IsRead;
			log.bHasReplay = macro.HasOpData;
			// A log can be revenged only if the battle it records was not itself a revenge.
			log.bCanRevenge = !macro.Report.IsRevenge;

			log.report = new BattleReport();
			FillBattleReportByMacro(log.report, macro.Report);

			log.equipmentInfo = null;
			if (macro.HeroEquipment != null)
			{
				log.equipmentInfo = new EquipmentInfo();
				FillEquipmentInfoByMacro(log.equipmentInfo, macro.HeroEquipment);
			}
			// Each unread log adds to the unread count. An unread log whose report is not a
			// victory also raises the persisted defend-success counter and triggers that
			// achievement.
			if(!log.bRead)
			{
				_newBattleLog += 1;
			    if (!log.report.bVictory)
			    {
			        localRmsData.achievementData.MpDefendSucess += 1;
			        AchievementManager.Instance.TriggerAchievement(TriggerType.DefendSuccessfully, localRmsData.achievementData.MpDefendSucess, "Multiplayer");
			    }
			}
		}

		// Any unread log opens the enemy raid view, adds to the battle log badge and broadcasts
		// onNewBattleLog.
		if(_newBattleLog > 0)
		{
			ViewEnemyRaid view = UIManager.Instance.GetViewByType(typeof(ViewEnemyRaid)) as ViewEnemyRaid;
			view.OpenView();
			ViewMsgCenter.AddCountToType(ViewMsgCenter.StateType.BattleLog, _newBattleLog);
			
			MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onNewBattleLog));
		}
	}

	/// <summary>
	/// Copies the server macro into the client report. The damage fraction is scaled to an integer
	/// percentage, so 0.456 becomes 46 after Convert.ToInt32 rounds it.
	/// </summary>
	private void FillBattleReportByMacro(BattleReport battleReport, BattleReportMacro macro)
	{
		battleReport.bRead = macro.BReaded;
		battleReport.bVictory = macro.BVictory;
		battleReport.damageExtent = Convert.ToInt32(macro.DamagePercentage * 100.0f);
		battleReport.gold = macro.LootGold;
		battleReport.energy = macro.LootEnergy;
		battleReport.Fame_atk_win = macro.Fame_atk_win;
		battleReport.Fame_atk_lose = macro.Fame_atk_lose;
		battleReport.Fame_def_win = macro.Fame_def_win;
		battleReport.Fame_def_lost = macro.Fame_def_lost;
		battleReport.heroExp = macro.HeroExp;
		battleReport.heroGetExp = macro.HeroGetExp;
        battleReport.starNum = macro.Star;
		
		// When the macro has no troop list, the report's existing troop list is left as it is.
		if (macro.DropedTroopInfoList != null)
		{
			battleReport.dropedTroopInfo = new List<DropedTroopInfo>(macro.DropedTroopInfoList.Length);
			for (int i = 0; i < macro.DropedTroopInfoList.Length; i++)
			{
				battleReport.dropedTroopInfo.Add(new DropedTroopInfo(macro.DropedTroopInfoList[i].Type, macro.DropedTroopInfoList[i].Number, macro.DropedTroopInfoList[i].Level));
			}
		}
		
		battleReport.dropedHeroInfo = null;
		// A hero is kept only when the macro has one with a type above zero. Level and life are
		// narrowed to byte.
		if (macro.DropedHeroInfo != null && macro.DropedHeroInfo.Type > 0)
		{
			battleReport.dropedHeroInfo = new DropedHeroInfo();
			battleReport.dropedHeroInfo.type = macro.DropedHeroInfo.Type;
			battleReport.dropedHeroInfo.lv = (byte)macro.DropedHeroInfo.Level;
			battleReport.dropedHeroInfo.exp = macro.DropedHeroInfo.Exp;
			battleReport.dropedHeroInfo.life = (byte)macro.DropedHeroInfo.Life;

			battleReport.dropedHeroInfo.SkillCollDownTimer0 = macro.DropedHeroInfo.SkillCollDownTimer0;
			battleReport.dropedHeroInfo.SkillCollDownTimer1 = macro.DropedHeroInfo.SkillCollDownTimer1;
			battleReport.dropedHeroInfo.SkillCount0 = macro.DropedHeroInfo.SkillCount0;
			battleReport.dropedHeroInfo.SkillCount1 = macro.DropedHeroInfo.SkillCount1;
		}
		battleReport.isDropAllianceTroop = macro.IsDropAllianceTroop;
	}
	
	/// <summary>
	/// Fills the equipment from the macro's id and name, then lets EquipmentInfo fill itself from
	/// that name and the macro's property list.
	/// </summary>
	private void FillEquipmentInfoByMacro(EquipmentInfo info, RecordEquipmentInfoMacro macro)
	{
		info.EquipId = macro.EquipId;
		info.EquipName = macro.EquipName;
		info.fillByName(macro.EquipName);
		info.FillPropertyByMarcoArray(macro.PropertyList);
	}
	
	public void OnResiveBattleReplay(GcBattleReplay msg)
	{
		_battleOpInfo = msg.OpData;
	}
	
	public void OnResiveGetEquipment(GcGetEquipment msg)
	{
	}

	private readonly List<PlayerInfoMacro> _playerInfoList = new List<PlayerInfoMacro>();
	/// <summary>
	/// Replaces the search results held in _playerInfoList, the list GetSearchedPlayerInfoList
	/// returns.
	/// </summary>
	public void OnResiveFindPlayerInfos(GcFindPlayerInfos msg)
	{
		_playerInfoList.Clear();
		_playerInfoList.AddRange(msg.PlayerInfoList);
	}
	
	/// <summary>
	/// Always builds a new MapDataCollection, so OnViewPlayer sees a non-null value once any reply
	/// has arrived.
	/// </summary>
	public void OnResivePlayerDetails(GcGetPlayerDetails msg)
	{
		_playerDetails = new MapDataCollection();
		_playerDetails.ReadFromNetMessage(msg);
	}
	
	/// <summary>
	/// Sends each server message type to its handler. Types with no case are ignored.
	/// </summary>
	private void OnResiveNetMsg(MsgBase msg)
	{
		if (this == null)
		{
			return;
		}
		
		var rMsg = msg.msgBody as AbstractNetMessage;
		if (rMsg == null)
		{
			return;
		}
		
		switch (rMsg.Type)
		{
		case (int)MessageType.GC_ATTACK_TARGET:
			OnResiveAttackTargetInfo(rMsg as GcAttackTargetInfo);
			break;
		case (int)MessageType.GC_REVENGE_RESULT:
		{
			var result = rMsg as GcRevengeResult;
			// Result codes 1 to 4 each show their own red screen text. Any other code shows
			// nothing. The wait is stopped in every case.
			switch (result.Result)
			{
			case 1:
				LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("REVENGE_PLAYER_UNDER_ATK"), LeTextAnimatorManager.Red, false, 0);
				break;
			case 2:
				LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("REVENGE_PLAYER_ONLINE"), LeTextAnimatorManager.Red, false, 0);
				break;
			case 3:
				LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("REVENGE_SHIELD_PROTECTED"), LeTextAnimatorManager.Red, false, 0);
				break;
			case 4:
				LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("REVENGE_ALREADY"), LeTextAnimatorManager.Red, false, 0);
				break;
			}
			MsgTools.Instance.StopWaite();
			break;
		}
		case (int)MessageType.GC_REFRESH_BATTLE_REPORT_LOGS:
			OnResiveBattleReports(rMsg as GcRefreshBattleReportLog);
			break;
		case (int)MessageType.GC_BATTLE_REPLAY:
			OnResiveBattleReplay(rMsg as GcBattleReplay);
			break;
		case (int)MessageType.GC_GET_EQUIPMENT:
			OnResiveGetEquipment(rMsg as GcGetEquipment);
			break;
			
		case (int)MessageType.GC_REPORT_BATTLE_SUC:
			// After the server accepts a report, the stored last-battle record is cleared and
			// saved, but only when it still holds a battle id.
			var rlbd = (LocalDataMap)RMS.Instance.GetRecord(RecordDataType.MapLocalData);
			if (rlbd.lastBattleLogData.BattleId >= 0)
			{
				rlbd.lastBattleLogData.BattleId = -1;
				rlbd.lastBattleLogData.LastBattleDefenderId = -1;
				RMS.Instance.SaveRecord(RecordDataType.MapLocalData);
			}
                DebugLog.LogWarning("MessageType.GC_REPORT_BATTLE_SUC");
			break;
			
		case (int)MessageType.GC_FIND_PLAYER_INFOS:
			OnResiveFindPlayerInfos(rMsg as GcFindPlayerInfos);
			break;

		case (int)MessageType.GC_GET_PLAYER_DETAILS:
			OnResivePlayerDetails(rMsg as GcGetPlayerDetails);
			break;
		}
	}
	
	/// <summary>
	/// Handles only onNetOperationResult messages for the search and player-details requests, and
	/// stops their wait.
	/// </summary>
	private void OnResiveGUIMsg(MsgBase msg)
	{
		if (this == null)
		{
			return;
		}
		var showErrorMsg = msg as MsgUIOperationResult;
		if (showErrorMsg == null)
		{
			return;
		}

		if (MsgUIDefine.onNetOperationResult != showErrorMsg.msgType)
		{
			return;
		}

		switch (showErrorMsg.cgMsgId)
		{
		case (int)MessageType.CG_ATTACK_TARGET_BY_ID:
			MsgTools.Instance.StopWaite();
			if (showErrorMsg.errorCode != 0)
			{
				// Too little gold shows screen text and keeps the player where they are. Any other
				// error shows the no-match box, which sends the player home on confirm.
				if(showErrorMsg.errorCode == (int)Common.ErrorCode.MARCH_NO_GOLD)
				{
					LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("REMINDER_MORE_GOLD"), LeTextAnimatorManager.Red, false, 0);
				}
				else
				{
					MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_MESSAGE_NOT_FIND_MATCH_TITLE"),
									Localization.instance.Get("HINT_SERVER_MESSAGE_NOT_FIND_MATCH_CONTENT"),
									Localization.instance.Get("OKAY"),
									string.Empty,
                                    OnBackHome);
				}
			}
			break;
		case (int)MessageType.CG_GET_PLAYER_DETAILS:
			MsgTools.Instance.StopWaite();
			if (showErrorMsg.errorCode != 0)
			{
				MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_MESSAGE_NOT_FIND_MATCH_TITLE"),
								Localization.instance.Get("HINT_SERVER_MESSAGE_NOT_FIND_MATCH_CONTENT"),
								Localization.instance.Get("OKAY"),
								string.Empty,
								null);
			}
			break;
		}
	}
	
	/// <summary>
	/// Shared reply callback of the search, chosen-target and revenge requests. It runs after the
	/// target message has set _defenderUid, so a success without a defender is still treated as no
	/// match.
	/// </summary>
	private void OnStartAttack(int result)
	{
		bool success = result == (int)Common.ErrorCode.SERVER_OK;
		
		LoadManager.Instance.StopLoadingAnim();
		
		if (!success)
		{
            OnBackHome(0);
			DebugLog.LogWarning("attack player failed, plz check network!!!");
		}
		else
		{
			if (_defenderUid <= 0)
			{
				MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_MESSAGE_NOT_FIND_MATCH_TITLE"),
								Localization.instance.Get("HINT_SERVER_MESSAGE_NOT_FIND_MATCH_CONTENT"),
								Localization.instance.Get("OKAY"),
                                string.Empty,
                                OnBackHome);
				return;
			}
			
			// Setting Pvp here is what lets AddDamage start counting for this battle.
			LevelStageConfig.Pvp = true;
			Level.OnAttack();
		}
	}
	
	/// <summary>
	/// Reply callback of RequestGetPlayerDetails. Viewing needs the details that
	/// OnResivePlayerDetails stored. If they are missing, a box is shown without a callback.
	/// </summary>
	public void OnViewPlayer(int result)
	{
		bool success = result == (int)Common.ErrorCode.SERVER_OK;
		
		if (!success)
		{
			LoadManager.Instance.StopLoadingAnim();
			DebugLog.LogWarning("view player failed, plz check network!!!");
		}
		else
		{
			if (_playerDetails == null)
			{
				LoadManager.Instance.StopLoadingAnim();
				MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_MESSAGE_NOT_FIND_MATCH_TITLE"),
								Localization.instance.Get("HINT_SERVER_MESSAGE_NOT_FIND_MATCH_CONTENT"),
								Localization.instance.Get("OKAY"),
								string.Empty);
				return;
			}
			
			LevelStageConfig.Pvp = true;
			Level.OnViewPlayer();
		}
	}
	
	/// <summary>
	/// Reply callback of SendGetBattleReplay. It starts the replay only when op data was received.
	/// </summary>
	public void OnReplay(int result)
	{
		bool success = result == (int)Common.ErrorCode.SERVER_OK;
		
		if (!success)
		{
			DebugLog.LogWarning("view player failed, plz check network!!!");
		}
		else
		{
			if (_battleOpInfo == null)
			{
				DebugLog.LogWarning("Can not find Replay!!!");
				return;
			}
			Level.OnReplay();
		}
	}

    /// <summary>
    /// The index from the message box is ignored. It leaves only when the current scene is in
    /// attack mode, and does nothing otherwise.
    /// </summary>
    private void OnBackHome(int idx)
    {
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
        {
            Level.OnBackHome(false);
        }
    }
    /// <summary>
    /// Saves the last battle into local data, then updates the win, loot and fame totals. The
    /// BattleWin trigger runs even after a loss, using the unchanged count. Loot totals include the
    /// truncated bonus amounts.
    /// </summary>
    private void CheckBattleEndAchievement(BattleReport battleReport, short battleId, long defenderUid)
    {
        var rmd = (LocalDataMap)RMS.Instance.GetRecord(RecordDataType.MapLocalData);
        rmd.FillRecordBattleLogData(battleId, battleReport, defenderUid);

        if (battleReport.bVictory)
        {
            rmd.achievementData.MpBattleWin += 1;
        }
        AchievementManager.Instance.TriggerAchievement(TriggerType.BattleWin, rmd.achievementData.MpBattleWin, "Multiplayer");

        rmd.achievementData.LootTotalGold += battleReport.gold + (int)battleReport.LootGoldBonus;
        rmd.achievementData.LootTotalEnergy += battleReport.energy + (int)battleReport.LootEnergyBonus;

        AchievementManager.Instance.TriggerAchievement(TriggerType.Loot, rmd.achievementData.LootTotalGold, "Gold");
        AchievementManager.Instance.TriggerAchievement(TriggerType.Loot, rmd.achievementData.LootTotalEnergy, "Energy");

        if (battleReport.bVictory)
        {
            rmd.achievementData.WinFame += battleReport.Fame_atk_win;
        }

        if (Level.Instance.PlayerRole.Troops != null)
        {
            var destroyedBuilding = Level.Instance.PlayerRole.Troops.GetDestroyedBuildings();
            // The break counts a destroyed main building at most once per battle, however many
            // entries the list holds.
            foreach (var b in destroyedBuilding)
            {
                if (b == BuildingType.Main)
                {
                    rmd.achievementData.BringDownBase += 1;
                    AchievementManager.Instance.TriggerAchievement(TriggerType.BringDown, rmd.achievementData.BringDownBase, AutoGenerate.Type.BuildingType.Main.ToString());
                    break;
                }
            }
        }

        // Pushes the achievement data to the server after every local update above.
        AchievementManager.Instance.Save2Server();
    }
}
