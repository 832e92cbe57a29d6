/*
 * Runs a timed troop research job inside this building and keeps its countdown, mana refund,
 * server messages and overhead UI in step. UpgradeTroop starts a job, either directly or after
 * ResourceManager.ManaCost calls back DelOnUpgradeTroop. Update and StartWork then feed the
 * current time in seconds into TimeCheck, which subtracts the elapsed seconds from leftTime and,
 * at zero, raises the troop level through ResearchCenterManager. SpeedResearch spends crystals and
 * shortens leftTime through DelOnSpeedResearch. An upgradingTroopType above zero marks an active
 * job, and _nextLevelData is a shared buffer that several methods refill with a troop's next-level
 * data.
 */
using UnityEngine;
using AutoGenerate.Type;
using AutoGenerate.Data;
using Message;

class BuildingResearchCenter : BuildingBase {
    /// <summary>
    /// Troop being researched; values of 0 or below mean idle, and -1 is what the code writes on
    /// reset.
    /// </summary>
    public int upgradingTroopType;
    /// <summary>
    /// Seconds of research left, or -1 when idle; it can briefly drop below zero inside TimeCheck
    /// before being reset.
    /// </summary>
    public int leftTime;
    /// <summary>
    /// Time in seconds, from TimerManager.GetSecondFromTodayDateTime, at which leftTime was last
    /// reduced; TimeCheck subtracts the gap since this point.
    /// </summary>
    public long lastCheckedTime;
	/// <summary>
	/// Set by SpeedResearch so the next finish in TimeCheck skips the time-based finish message;
	/// TimeCheck clears it.
	/// </summary>
	private bool isCrystalFinish;

    /// <summary>
    /// Troop picked in UpgradeTroop, held until the mana payment callback commits it.
    /// </summary>
    private int _willUpgradeTroop;
    /// <summary>
    /// Filled by GetNextLevelData. DelOnUpgradeTroop, CancelResearch and Update read its
    /// ResearchTime and ResearchCost, so refilling it for another troop changes what they see.
    /// </summary>
    private readonly TroopData _nextLevelData = new TroopData();
    /// <summary>
    /// Seconds bought by SpeedResearch, applied once the crystal payment callback runs.
    /// </summary>
    private float _speededTime;
    
    private ItemProgressBar _researchingProgressBar;
	protected ItemLabel _emptyStatus;
	private bool _showStatus;

    public BuildingResearchCenter(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize) {
            upgradingTroopType = -1;
            leftTime = -1;
			isCrystalFinish = false;
    }

    /// <summary>
    /// With bForce the job starts at once, with no cost or level check. Otherwise it starts only
    /// when idle and CanBeUpgrade passes, and the state change waits for the mana callback. A
    /// running job is never replaced. The buffer is filled before the branch so the callback reads
    /// the right research time.
    /// </summary>
    public void UpgradeTroop(int troopType, bool bForce) {
        this.GetNextLevelData(troopType,_nextLevelData);
            if (upgradingTroopType <= 0 && bForce)
            {
                upgradingTroopType = troopType;
                leftTime = _nextLevelData.ResearchTime;
                lastCheckedTime = TimerManager.GetSecondFromTodayDateTime();
            }
            else if (upgradingTroopType <= 0 && CanBeUpgrade(troopType) && _nextLevelData != null) {
                _willUpgradeTroop = troopType;
                // Job state is set in DelOnUpgradeTroop rather than here, so the building stays
                // idle until ManaCost invokes that callback.
                Level.Instance.PlayerRole.ResourceManager.ManaCost(_nextLevelData.ResearchCost, true, this.DelOnUpgradeTroop);
            }
    }
		
	/// <summary>
	/// This leaves the shared buffer alone. For a troop at max level it returns 0.
	/// </summary>
	public int ResearchTime(int troopType)
	{
		// A local buffer is used so that querying another troop does not overwrite the running
		// job's cost and time.
		TroopData nextLevelData = new TroopData();
		this.GetNextLevelData(troopType,nextLevelData);
		return nextLevelData.ResearchTime;
	}
		
	/// <summary>
	/// Commits the troop chosen in UpgradeTroop and starts the clock now. Only the local player's
	/// building in Normal mode saves the level and sends a start message immediately, carrying
	/// leftTime, lastCheckedTime and the troop, so the server holds the same countdown.
	/// </summary>
	private void DelOnUpgradeTroop()
	{
		upgradingTroopType = _willUpgradeTroop;
		leftTime = _nextLevelData.ResearchTime;
		lastCheckedTime = TimerManager.GetSecondFromTodayDateTime();
		
		if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Normal && _role == Level.Instance.PlayerRole)
		{
			Level.Instance.LevelSave2Server();
			
			RecordMessageEncoder recordEncoder = MapChangesetCollection.Instance().encoder;
			AbstractNetMessage msg = recordEncoder.CreateAndFillStartResearchMessage(leftTime, lastCheckedTime, upgradingTroopType);
			NetMessageCenter.Instance.SendMessageImmediately(msg);
		}
	}
		
    /// <summary>
    /// True only if the troop is below its max level and this building's level meets the next
    /// level's LabLevelRequried; it uses a local buffer, so _nextLevelData is untouched.
    /// </summary>
    public bool CanBeUpgrade(int troopType)
    {
        TroopData nextLevelData = new TroopData();
        if (GetNextLevelData(troopType, nextLevelData) && nextLevelData.LabLevelRequried <= this.BuildingLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fills the caller's buffer with the troop's data at current level + 1 and returns true; for
    /// example, a troop at level 2 with max 5 gets level-3 data. At or above the max it returns
    /// false and leaves the buffer as it was.
    /// </summary>
    public bool GetNextLevelData(int troopType, TroopData nextLevelData)
    {
        int currentLv = _role.ResearchCenterManager.GetTroopData(troopType).Level;
        if (currentLv < _role.ResearchCenterManager.GetMaxLevel((TroopName)troopType))
        {
            _role.ResearchCenterManager.FillTroopData((TroopName)troopType, (short)(currentLv + 1),nextLevelData);
            return true;
        }
        return false;
    }

	/// <summary>
	/// Compares with ==, whereas GetNextLevelData tests with &lt;.
	/// </summary>
	public bool IsMaxLevel(int troopType)
	{
		int currentLv = _role.ResearchCenterManager.GetTroopData (troopType).Level;
		return currentLv == _role.ResearchCenterManager.GetMaxLevel((TroopName)troopType);
	}

	public int MaxLevel(int troopType)
	{
		return _role.ResearchCenterManager.GetMaxLevel ((TroopName)troopType);
	}

    /// <summary>
    /// Clears the job and returns true, or returns false when idle. For the local player in Normal
    /// mode it refunds _nextLevelData.ResearchCost, so the refund depends on that buffer still
    /// holding the running troop's next level. The cancel message is queued with AddMessage rather
    /// than sent at once.
    /// </summary>
    public bool CancelResearch()
    {
        if (upgradingTroopType > 0)
        {
			upgradingTroopType = -1;
	        leftTime = -1;
			
			if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Normal && _role == Level.Instance.PlayerRole)
			{
				Level.Instance.PlayerRole.ResourceManager.AddMana(_nextLevelData.ResearchCost);
				
				AbstractNetMessage msg = MapChangesetCollection.Instance().encoder.CreateAndFillCancelResearchMessage();
				NetMessageCenter.Instance.AddMessage(msg);
			}
			
            return true;
        }
        return false;
    }

    public bool IsUpgradingTroop()
    {
        return upgradingTroopType > 0;
    }

    /// <summary>
    /// Does nothing while the building itself is upgrading, so research is frozen then. Otherwise
    /// it moves lastCheckedTime to nowTime and subtracts the gap; a negative gap still moves the
    /// checkpoint but takes no time off. Example: lastCheckedTime 100, nowTime 130 and leftTime 20
    /// give leftTime -10, and the troop finishes.
    /// </summary>
    public void TimeCheck(long nowTime)
    {
		if (IsUpgrading())
            return;
        if (upgradingTroopType > 0)
        {
            long passTime = nowTime - lastCheckedTime;
            lastCheckedTime = nowTime;
            if (passTime >= 0)
            {
                leftTime -= (int)passTime;
                if (leftTime <= 0)
                {
                    AudioManager.Instance.PlayClip("sfx_work_done", AudioManager.AudioType.sfx, false, false);
                    // The troop level is raised before LevelSave2Server runs, so the save includes
                    // the finished research.
                    _role.ResearchCenterManager.UpgradeTroop(upgradingTroopType);
					// A finish brought about by SpeedResearch sends no by-time finish message
					// here; the flag is only cleared.
					if(!isCrystalFinish)
					{
						if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Normal && _role == Level.Instance.PlayerRole)
						{
							Level.Instance.LevelSave2Server();
							
							RecordMessageEncoder recordEncoder = MapChangesetCollection.Instance().encoder;
							AbstractNetMessage msg = recordEncoder.CreateAndFillFinishResearchMessage(0, RecordMessageEncoder.FinishResearchType.byTime, upgradingTroopType);
							NetMessageCenter.Instance.SendMessageImmediately(msg);
						}
					}
					else
					{
						isCrystalFinish = false;
					}
                    upgradingTroopType = -1;
                    leftTime = -1;
                }
            }
        }
    }

    /// <summary>
    /// Writes the event type and troop id into the static ResourceManager.costCrystalsContex before
    /// CrystalCost, so the crystal spend is tagged with the research being sped up.
    /// </summary>
    public void SpeedResearch(float time, int costCrystals)
    {
		isCrystalFinish = true;
        _speededTime = time;
		ResourceManager.costCrystalsContex.costEventType = RecordMessageEncoder.CostCrystalsEventType.speedupTech;
		ResourceManager.costCrystalsContex.techId = upgradingTroopType;
        this._role.ResourceManager.CrystalCost(costCrystals, this.DelOnSpeedResearch);
	}

    /// <summary>
    /// Takes the bought seconds off leftTime and runs TimeCheck straight away, so a job brought to
    /// zero finishes in this call instead of on the next Update.
    /// </summary>
    private void DelOnSpeedResearch()
    {
        if (upgradingTroopType > 0) {			
			leftTime -= (int)_speededTime;
			TimeCheck(TimerManager.GetSecondFromTodayDateTime());
		}
	}
	
	/// <summary>
	/// Runs only in Normal or View mode and only when a top hint manager exists. The bar is taken
	/// from the object pool once and kept in _researchingProgressBar. Later calls only refresh its
	/// icon, named from the troop enum plus Icon, and its total and remaining time.
	/// </summary>
	protected void ShowResearchingProgressBar(int totalTime, int leftTime)
    {
        if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Normal && Level.Instance.gameScene.GameMode != SceneBase.GameModeType.View)
            return;
        if (_topHintManager == null)
            return;

        if (_researchingProgressBar == null)
        {
            GameObject go = ObjectPoolManager.Instance.CreateObject("ui/TrainingProgressBar");
            go.name = ((BuildingType)(_buildingType)).ToString() + "_trainingProgressBar";
            _researchingProgressBar = go.GetComponent<ItemProgressBar>();
            Level.Instance.AttachGameUI(_researchingProgressBar.transform);
            _topHintManager.Add(go, TopHintType.ProcessBar, 4.8f);
            _topHintManager.Sort();
        }

        _topHintManager.Show(TopHintType.ProcessBar);
        _researchingProgressBar.FillData(string.Empty,
            ((TroopName)(upgradingTroopType)).ToString() + "Icon",
            totalTime, leftTime,
            ItemProgressBar.ProgressType.Time, ItemProgressBar.TextSuffixFormat.Current, false);
        _topHintManager.RePosition();
        _researchingProgressBar.transform.localScale = Vector3.one;

    }

    /// <summary>
    /// Returns the bar to the same pool path it came from and nulls the field, so the next show
    /// creates it again.
    /// </summary>
    protected void HideResearchingProgressBar()
    {
        if (_topHintManager == null)
            return;

        if (_researchingProgressBar == null)
            return;
        _topHintManager.Remove(_researchingProgressBar.gameObject);
        ObjectPoolManager.Instance.RemoveObject("ui/TrainingProgressBar", _researchingProgressBar.gameObject);
        _researchingProgressBar = null;
    }
    /// <summary>
    /// While the building has a level and is not repairing, it advances the research clock when
    /// time has moved forward. The bar shows only when a job is running and the building is not
    /// upgrading; every other case hides it. The bar's total comes from _nextLevelData.
    /// </summary>
    protected override void Update()
    {
        if (BuildingLevel > 0 && !IsRepairing()) {
            long nowTime = TimerManager.GetSecondFromTodayDateTime();
            if (nowTime > lastCheckedTime && upgradingTroopType > 0)
            {
                TimeCheck(nowTime);
            }
            if (!IsUpgrading()) {
                if (upgradingTroopType > 0) {
                    ShowResearchingProgressBar(
                        _nextLevelData.ResearchTime,
                        leftTime);
                }
                else {
                    HideResearchingProgressBar();
                }
            }
            else {
                HideResearchingProgressBar();
            }
        }
        else {
            HideResearchingProgressBar();
        }
        base.Update();
    }
	
	/// <summary>
	/// The status label shows only when no research runs and the building is not selected.
	/// </summary>
	protected override void SubUpdate()
	{
		base.SubUpdate();
		if(upgradingTroopType <= 0 && !_isSelected)
		{
			ShowEmpty();
		}
		else
		{
			HideEmpty();
		}
	}
		
	/// <summary>
	/// The first call creates the pooled label with localized text and registers it with the top
	/// hint manager. After that it only re-shows the label when it has been hidden; unlike the
	/// progress bar, the label is not returned to the pool here.
	/// </summary>
	private void ShowEmpty()
	{

		if (_topHintManager == null)
			return;
		
        if (_emptyStatus == null)
        {
            GameObject go = ObjectPoolManager.Instance.CreateObject("ui/FullStatus");
            Level.Instance.AttachGameUI(go.transform);
            _emptyStatus = go.GetComponentInChildren<ItemLabel>();
            _emptyStatus.FillData(Localization.instance.Get("STATU_RESEARCHING"));
            _topHintManager.Add(go, TopHintType.BuildingStatus, 4f);
            _topHintManager.Sort();
			_topHintManager.Show(TopHintType.BuildingStatus);
	        _topHintManager.RePosition();
            _emptyStatus.transform.localScale = Vector3.one;
        }
        else if (_emptyStatus && !_emptyStatus.gameObject.activeSelf)
        {
			_topHintManager.Show(TopHintType.BuildingStatus);
	        _topHintManager.RePosition();
        }
	}
		
	/// <summary>
	/// Only hides the label through the top hint manager, so the object stays for ShowEmpty to
	/// reuse.
	/// </summary>
	private void HideEmpty()
	{
		if(_emptyStatus && _emptyStatus.gameObject.activeSelf)
		{
			_topHintManager.Hide(TopHintType.BuildingStatus);
		}
	}
    
    public int UpgradingTroopType
    {
        get { return upgradingTroopType; }
    }

    /// <summary>
    /// Refills the shared buffer for the running troop on every read and returns the level being
    /// researched, for example 4 when the troop is at 3.
    /// </summary>
    public int UpgradingTroopLv
    {
        get {
            GetNextLevelData(upgradingTroopType, _nextLevelData);
            return _nextLevelData.Level; 
        }
    }
    public int LeftTime
    {
        get { return leftTime; }
    }
//=================== level ===================//
    public override int UpgradeRequireMainLevel
    {
        // The level getters below follow the same table pattern: next-level rows for upgrade
        // values, BuildingLevelNoneZero rows for current values.
        get { return CharacterDefineData.Instance.Manager.ResearchCenterPropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).MainBuildingLv; }
    }

    public override int LevelMax
    {
        get { return CharacterDefineData.Instance.Manager.ResearchCenterPropertyData.ResearchCenterPropertyList.Count; }
    }

    //=================== model data ===================//
    protected override int GetHpMax
    {
        get { return CharacterDefineData.Instance.Manager.ResearchCenterPropertyData.GetPropertyByKeyName((short)BuildingLevelNoneZero).Hitpoints; }
    }

    //=================== upgrading ===================//
    public override int UpgradingCostGold
    {
        // Upgrading this building never costs gold; the mana cost comes from the table.
        get { return 0; }
        
    }
    public override int UpgradingCostMana
    {
        get { return CharacterDefineData.Instance.Manager.ResearchCenterPropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).UpgradingCostMana; }
        
    }
    public override int UpgradingTime
    {

        get { return CharacterDefineData.Instance.Manager.ResearchCenterPropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).UpgradingTime; }
    }

    public ResearchCenterProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.ResearchCenterPropertyData.GetPropertyByKeyName((short)level);
    }

    public override int EXP
    {
        get 
        {
            return CharacterDefineData.Instance.Manager.ResearchCenterPropertyData.GetPropertyByKeyName((short)BuildingLevelNoneZero).Exp;
        }
    }

	public ResearchCenterSizeProperty GetSizePropertyData(int level)
	{
        return CharacterDefineData.Instance.Manager.ResearchCenterSizePropertyData.GetPropertyByKeyName((short)level);
	}
	
	public override float ScaleX
	{
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleX; }
    }
    
    public override float ScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleY; }
    }


    public override float ShadowScaleX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleX; }
    }
    public override float ShadowScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleY; }
    }
    public override float ShadowPosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosX; }
    }
    public override float ShadowPosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosY; }
    }
    public override float ShadowPosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosZ; }
    }

    public override float PosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosX; }
    }
    public override float PosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosY; }
    }
    public override float PosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosZ; }
    }
    
    /// <summary>
    /// Supplies RecordBuildingResearchCenter as this building's record type.
    /// </summary>
    public override BuildingRecord CreateBuildingRecord()
    {
        return new RecordBuildingResearchCenter();
    }

    /// <summary>
    /// Adds nothing to the base record handling; the research fields are not touched here.
    /// </summary>
    public override void WriteFuncRecord(RecordBase record)
    {
        base.WriteFuncRecord(record);
    }

    public override void ReadFuncRecord(RecordBase record)
    {
        base.ReadFuncRecord(record);
    }

    /// <summary>
    /// For a job already running, refills _nextLevelData after base start-up so the refund and
    /// progress bar read the right row, then catches up any time that has passed.
    /// </summary>
    public override void StartWork()
    {
        base.StartWork();
        if(upgradingTroopType > 0)
        {
            GetNextLevelData(upgradingTroopType, _nextLevelData);
            long nowTime = TimerManager.GetSecondFromTodayDateTime();
            if (nowTime > lastCheckedTime)
            {
                TimeCheck(nowTime);
            }
        }
    }
    /// <summary>
    /// Moves lastCheckedTime to the pause end so the paused span is not taken off leftTime. For the
    /// local player in Normal mode it queues a start-research message with the new checkpoint.
    /// </summary>
    protected override void OnPauseProcess(long endTime)
    {
        base.OnPauseProcess(endTime);
        if (upgradingTroopType > 0)
        {
            lastCheckedTime = endTime;
            
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Normal && _role == Level.Instance.PlayerRole)
            {
                AbstractNetMessage msg = MapChangesetCollection.Instance().encoder.CreateAndFillStartResearchMessage(leftTime, lastCheckedTime, upgradingTroopType);
                NetMessageCenter.Instance.AddMessage(msg);
            }
        }
    }
}
