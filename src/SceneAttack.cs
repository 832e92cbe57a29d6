/*
 * Runs an attack battle against a defending base and records every player action for replay. Load
 * resets the flags and creates a fresh defending role. Init then builds the defender's base,
 * either from the PVP battle log or from a PVE map asset, and builds the player's side. It also
 * makes AttackRole the same role as PlayerRole and creates the Replay that records each operation.
 * Touch callbacks turn taps, holds and drags into DropUnit calls. DropUnit deploys soldiers, clan
 * troops, the hero or hero skills after CanDropIn has checked the spot against the nav mesh and
 * the protect range. Run advances the battle, decides game over and victory, and schedules
 * BattleEnd by name through Invoke; CaculateGameReport scores the result in stars, and in PVE
 * SavePveAttackResult writes it into the stage save data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AutoGenerate.Type;
using Replays;
using UnityEngine;

class SceneAttack : SceneBase
{
    /// <summary>
    /// Both hold rates are 0.05, so the Lerp in DropUnit yields 0.05 whatever _holdTotalTime is.
    /// That means one repeated troop drop per 0.05 s of level time while a touch is held.
    /// </summary>
    const float _holdSpeedMax = 0.05f;
    const float _holdSpeedMin = 0.05f;

    /// <summary>
    /// Copy of LevelStageConfig.Pvp taken in Load. Init branches on this copy, while the other
    /// methods read LevelStageConfig.Pvp directly.
    /// </summary>
    bool _bPvp;
    /// <summary>
    /// Set when the current touch moved in a way that must not count as a tap. OnTouchEndEvent only
    /// selects a building and drops a unit when this is false.
    /// </summary>
    bool _bDrag;
    /// <summary>
    /// True once the current touch has been held. A drag keeps dropping troops only while this is
    /// set.
    /// </summary>
    bool _bHold;
    /// <summary>
    /// Building last picked by a tap. DropUnit sends an already dropped hero to it instead of
    /// moving the hero to the tapped point.
    /// </summary>
    BuildingBase _selBuilding;
    Replays.Replay _replay;
    bool _bStart;
    /// <summary>
    /// Polygon somewhat larger than the nav mesh. Taps inside it but outside the nav range are
    /// snapped to the nearest nav cell by CanDropIn.
    /// </summary>
    Navigation.NavPoly _dropCheckPoly;
    /// <summary>
    /// Cached result of GetAttackDropRate. It is refreshed in PVP whenever a tile leaves the nav
    /// mesh, and stays 0 until victory has started.
    /// </summary>
    float _curAttackDropRate = 0.0f;
    /// <summary>
    /// Set by Run once the end conditions hold. From then on Run and DropUnit return at once.
    /// </summary>
    bool _bGameOver;

//////////////////////////////
#region Property

    public override Replay replay
    {
        get { return _replay; }
    }

    public override GameModeType GameMode
    {
        get { return GameModeType.Attack; }
    }


    /// <summary>
    /// 基于当前的状况，获取使用士兵攻城的理论掉落率
    /// </summary>
    /// <param name="damagePercentage">想定的攻城的破坏率</param>
    public float GetAttackDropRate(float damagePercentage)
    {
        // Without both roles and the attacker's troops there is nothing to rate, so 0 is returned.
        if (Level.Instance.AttackRole == null ||
            Level.Instance.AttackRole.Troops == null ||
            Level.Instance.DefendRole == null)
        {
            return 0;
        }

        // Falls back to hero level 1 when the troops hold no hero info.
        int heroLevel = 1;
        if (Level.Instance.AttackRole.Troops.GetHeroInfo() != null)
        {
            heroLevel = Level.Instance.AttackRole.Troops.GetHeroInfo().Level;
        }
        float playerLuck = Level.Instance.AttackRole.InvetoryManager.TotalAdditionLuck;

        float rate = 0.0f;
        // A defender without a main building leaves the rate at 0. Otherwise the drop rule gets
        // the hero level, the luck bonus, the assumed damage and both main building levels.
        if (Level.Instance.DefendRole.BuildingMain != null)
        {
            int attackerLoot = Level.Instance.AttackRole.BuildingMain.BuildingLevel;
            rate = EquipmentDropRule2nd.Instance.getDropRateInAttack(heroLevel, playerLuck,
                                                                   damagePercentage, attackerLoot,
                                                                   Level.Instance.DefendRole.BuildingMain.BuildingLevel);
        }

        return rate;
    }

    public float CurAttackDropRate
    {
        get { return _curAttackDropRate; }
    }

    void RefreshAttackDropRate(Boolean bVictory, float damagePercentage)
    {
        // Only a battle that has reached victory gets a drop rate; any other state resets it to 0.
        if (bVictory)
        {
            _curAttackDropRate = GetAttackDropRate(damagePercentage);
        }
        else
        {
            _curAttackDropRate = 0.0f;
        }

    }

#endregion

    public override void RemoveTileOnNavMesh(Tile tile)
    {
        base.RemoveTileOnNavMesh(tile);

        // In PVP each removed tile can push damage over the victory line. So victory is checked
        // first, then the rate is computed from the defender's current total damage and pushed to
        // the view.
        if (LevelStageConfig.Pvp)
        {
            // 基于当前的战斗情况刷新DropRate
            CheckVictory();
            RefreshAttackDropRate(AttackView.IsStartVictory(),
                                  Level.Instance.DefendRole.BuildingTotalDamagePercent());
            AttackView.RefreshDropRate();
        }
    }

    #region SceneInterface

    public override IEnumerator Load()
    {
        // Both flags start false, so Run does nothing until Init sets _bStart at its very end.
        _bStart = false;
        _bLoadComplete = false;
        // A new defending role on every load keeps buildings from an earlier battle out of this
        // one.
        Level.Instance.DefendRole = new Role();
        _bPvp = LevelStageConfig.Pvp;
        if (_bPvp)
        {
            BattleLogManager.Instance.Init();
        }
        _bLoadComplete = true;
        // Coroutine: the flags are set before the yield, so _bLoadComplete is already true during
        // the 0.1 second wait.
        yield return new WaitForSeconds(0.1f);
    }

    public override void Init()
    {
        base.Init();
        // The drop-check polygon is sized Row + 4 × CellScale by Col + 4 × CellScale, truncated to
        // int. For example, Row 40 with CellScale 0.5 gives 42.
        _dropCheckPoly = new Navigation.NavPoly();
        _dropCheckPoly.InitWithStartPos(_navMesh.Center, (int)(_navMesh.Row + 4f*_navMesh.CellScale), (int)(_navMesh.Col + 4f*_navMesh.CellScale), _navMesh.CellSize);

        sceneMap.screenDrag.EnableDragCamera(true);

        // Tile map for the defender's buildings. The player's buildings are built without one.
        _buildingTileMap = new TileMap();

        if (_bPvp)
        {
            // Both the defender's buildings and their resource-producing records come from the
            // battle log; the two lists are joined by uid.
            List<Record.RecordBuildingInfo> infoList = BattleLogManager.Instance.GetDefenderRecordBuildingInfoList();
            List<Record.RecordResourceProducing> rpiList = BattleLogManager.Instance.GetDefenderResourceProducingList();

            if (infoList.Count > 0)
            {
                foreach (Record.RecordBuildingInfo buildingRecord in infoList)
                {
                    // The Find lambda below captures tmpinfo to match this building's uid.
                    Record. RecordBuildingInfo tmpinfo = buildingRecord;
                    BuildingBase b = BuildABuilding(buildingRecord, Level.Instance.DefendRole,
                                                    _buildingTileMap);
                    if (b != null)
                    {
                        // Find returns null when no record has this uid. ReadRecord then receives
                        // null, and ReadFuncRecord is skipped.
                        Record.RecordResourceProducing rpi = rpiList.Find(tmp => tmp.uid == tmpinfo.uid);
                        
                        b.buildingRecord = new BuildingRecord();
                        b.buildingRecord.ReadRecord(buildingRecord, rpi);

                        // 读取之前buffer信息，需保证VillagerManager的Role已经初始化
                        if (rpi != null)
                        {
                            b.ReadFuncRecord(rpi);
                        }
                    }
                }
            }
            
            // Sundries are loaded after the buildings, onto the same tile map and role.
            MsgDataList<Record.RecordSundry> sundryList = BattleLogManager.Instance.GetDefenderSundry();
            if (sundryList.Count > 0)
            {
                
                Level.Instance.DefendRole.SundriesManager.LoadSundry(
                    Level.Instance.DefendRole,
                    _buildingTileMap,
                    sundryList);
            }

            if(infoList.Count > 0)
            {
                // Villagers are created only when at least one building came from the log, and
                // only after buildings and sundries exist.
                VillagerManager.Instance.CreateVillager(Level.Instance.DefendRole);
            }
            // Each BuildABuilding call cut its block polygon out of the nav mesh. This processes
            // those separations once, after every building is placed.
            _navMesh.ProcessCurrentSeparationList(true);
        }
        else
        {
            BuildingMap _enemyMap = new BuildingMap();
            // A map name longer than 3 characters loads "MapData/" + name; any shorter name falls
            // back to "MapData/test_001".
            List<BuildingRecord> buildingRecordList =
                _enemyMap.LoadByTextAsset(Resources.Load(LevelStageConfig.AttackMapName.Length > 3 ? "MapData/" + LevelStageConfig.AttackMapName : "MapData/test_001") as TextAsset);

            // Records from the map asset are given uids 0, 1, 2 and so on in list order before
            // they are built.
            int i = 0;
            foreach (BuildingRecord buildingRecord in buildingRecordList)
            { 
                Record.RecordBuildingInfo info;
                Record.RecordResourceProducing rpi;
                buildingRecord.FillRecord(out info, out rpi);
                info.uid = i++;
                BuildingBase b = BuildABuilding(info, Level.Instance.DefendRole, _buildingTileMap);
                if (b != null)
                {
                    b.ReadFuncRecord(rpi);
                    b.buildingRecord = buildingRecord;
                }               
            }


            _navMesh.ProcessCurrentSeparationList(true);
            StageLevelSaveData.Instance.LoadBuildingRes();

        }
        // The protect tiles are shown only after the defender's buildings exist; false is passed
        // through as bExpectDestroyed.
        RefreshAttackProtectRegion(false);


        //加载玩家
        Level.Instance.PlayerRole.RemoveAllBuilding();
        // The player's previous buildings are cleared before the attacking side is built, either
        // from tutorial data or from the current map data.
        if (EventManage.Instance.IsLoadTeachingAttackInfo)
        {
            LoadPlayerFromTutorial();
        }
        else
        {
            MapDataCollection mdc = RecordManager.Instance().CurrentMapData;

			foreach (Record.RecordBuildingInfo buildingInfo in mdc.buildingRecords)
            {
                // Only records whose BuildingType is 9, 6, 7 or 1 are built for the player. They
                // get a null tile map, so BuildABuilding leaves the nav mesh untouched for them.
                if (buildingInfo.BuildingType == 9 || buildingInfo.BuildingType == 6 || buildingInfo.BuildingType == 7 || buildingInfo.BuildingType == 1)
                {
                    BuildABuilding(buildingInfo, Level.Instance.PlayerRole, null);
                }
            }
            // The role's function records are read from the map data. Then its troops are set up
            // from the active hero info and the collected troop infos.
            Level.Instance.PlayerRole.ReadFuncRecord(mdc);
            Level.Instance.PlayerRole.InitTroops(Level.Instance.PlayerRole.CurActiveHeroInfo(), Level.Instance.PlayerRole.CollectTroopInfos());
        }

        // Preload runs for tutorial troops and normal troops alike.
        Level.Instance.PlayerRole.Troops.PreLoad();

        //这里要求PlayerRole和AttackRole都已经创建好
        Level.Instance.AttackRole = Level.Instance.PlayerRole;

        // Only the defender's buildings run during the attack; the player's stay idle.
        Level.Instance.PlayerRole.buildingRun = false;
        Level.Instance.DefendRole.buildingRun = true;

        // Loot is set up from the main building level difference. For example, attacker level 5
        // against defender level 3 passes 2. This is skipped when either side has no main
        // building.
        if (Level.Instance.PlayerRole.BuildingMain != null &&
            Level.Instance.DefendRole.BuildingMain != null)
        {
            // 战利品
            Level.Instance.DefendRole.ResourceManager.InitLoot(
                Level.Instance.PlayerRole.BuildingMain.BuildingLevel -
                Level.Instance.DefendRole.BuildingMain.BuildingLevel);
        }

        // The replay takes the final attacker and defender roles, so it is created only after
        // AttackRole is assigned.
        _replay = new Replays.Replay(Level.Instance.AttackRole, Level.Instance.DefendRole);
        // Replays.Random is reset right after the replay exists and before any operation is
        // recorded.
        Replays.Random.Reset(false, 0);

        // PVE starts the target view with 0; PVP starts it with the current second count plus 30.
        if (!_bPvp)
        {
            AttackView.StartViewTarget(0);
        }
        else
        {
            AttackView.StartViewTarget(TimerManager.GetSecondFromTodayDateTime() + 30);
        }

        // Run starts doing work only from here on.
        _bStart = true;
    }

    #region 设置进攻时的防守范围

    /// <summary>
    /// 控制进攻时显示进攻方市政厅防守范围
    /// </summary>
    /// <param name="bExpectDestroyed">if set to <c>true</c> [b expect destroyed].</param>
    public void RefreshAttackProtectRegion(bool bExpectDestroyed)
    {
        // Shows the protect tiles with two fixed colours and a 0 duration argument. DropUnit calls
        // the same method with 3 and without the last argument.
        Level.Instance.ProtectRangeTileMap.ShowHideProtectTiles(true,
                                                                new Color(0.388f, 0.204f, 0.0f, 0.169f),
                                                                new Color(0.82f, 0.235f, 0.31f, 0.506f),
                                                                0f, bExpectDestroyed);
    }

    #endregion

    /// <summary>
    /// 加载玩家的教程交战信息
    /// </summary>
    void LoadPlayerFromTutorial()
    {
        // Troops come from the tutorial hero and soldier lists. The flag is then cleared, so later
        // attacks load normal data.
        Level.Instance.PlayerRole.InitTroops(EventManage.Instance.GetHeroInfo, EventManage.Instance.GetSoliderList);
        EventState.Instance.SetIsLoadTeachingAttackInfo = false;
    }
    
#endregion


    AttackViewInterface _attackView;

    /// <summary>
    /// 获取进攻界面接口
    /// </summary>
    public AttackViewInterface AttackView
    {
        get
        {
			// The lookup by type repeats until a view is found. The found view is cached and
			// handed _replay once, whatever _replay holds at that moment.
			if(_attackView == null)
			{
                _attackView = UIManager.Instance.GetViewByType(typeof(AttackViewInterface)) as AttackViewInterface;
                if (_attackView != null)
                {
                    _attackView.SetReplay(_replay);
                }
            }
            return _attackView;
        }
    }

    /// <summary>
    /// Previous selection packed as type &lt;&lt; 16 | subtype, read back in SetSelType for the
    /// Refraction case.
    /// </summary>
    int preFullSelType;

    /// <summary>
    /// Seconds left before the next repeated troop drop while a touch is held.
    /// </summary>
    float _holdTimer;
    /// <summary>
    /// Level time the current touch has been held or dragged with troops selected; reset on touch
    /// begin.
    /// </summary>
    float _holdTotalTime;
    /// <summary>
    /// Interval copied into _holdTimer on each drop; it is 0 until the first drop.
    /// </summary>
    float _holdSpeed;

    public void SetSelType(UnitManager.SelType selType, int selSubType, bool IsSelectByButtonClick = true)
    {

        // Packing example: type value 3 and subtype 7 give 0x30007. Shifting right by 16 gives
        // back 3, and masking with 0xffff gives back 7, so subtypes must fit in 16 bits.
        preFullSelType = (((int)Level.Instance.unitManager.selType) << 16) | Level.Instance.unitManager.selSubType;

        // The view is synced before the unit manager changes, so the checks below still compare
        // the old selType with the new one.
        _attackView.SyncSelType(selType, selSubType);
        // If a hero skill was selected, switching to another selection type always hides the
        // building marks. Keeping HeroSkill hides them only when the skill does not target a
        // building.
        if (Level.Instance.unitManager.selType == UnitManager.SelType.HeroSkill &&
            Level.Instance.PlayerRole.Troops.dropedHero != null)
        {
            SkillInfo skillInfo = Level.Instance.PlayerRole.Troops.GetSkillInfo(selSubType);
            if (Level.Instance.unitManager.selType != selType)
            {
                //隐藏箭头
                Level.Instance.PlayerRole.Troops.dropedHero.hideCanBeSelectedBuildingsMark();
            }
            else if (skillInfo == null ||
                     (skillInfo.inputType != SkillInfo.WantedInputType.destBuilding &&
                      skillInfo.inputType != SkillInfo.WantedInputType.DestDefenseBuilding))
            {
                Level.Instance.PlayerRole.Troops.dropedHero.hideCanBeSelectedBuildingsMark();
            }
        }

        if (Level.Instance.PlayerRole.Troops.dropedHero != null)
        {
            // In tutorial battles the skill range stays visible while the tutorial is dropping
            // troops; outside tutorials it is always hidden here.
            if (EventManage.Instance.GetEventRun)
            {
                //教学战斗，不是教学技能时才隐藏技能范围
                if (!EventState.Instance.GetIsDropTroops)
                {
                    Level.Instance.PlayerRole.Troops.dropedHero.HideSkillRange();
                }
            }
            else
            {
                //进攻战中的防守,隐藏技能范围
                Level.Instance.PlayerRole.Troops.dropedHero.HideSkillRange(); 
            }
        }


        // From here on, unitManager holds the new selection.
        Level.Instance.unitManager.SetSelType(selType, selSubType);

        if (Level.Instance.unitManager.selType == UnitManager.SelType.HeroSkill &&
            Level.Instance.PlayerRole.Troops.dropedHero != null &&
            Level.Instance.PlayerRole.Troops.dropedHero.CanUseSkillByName(selSubType))
        {
            SkillInfo skillInfo = Level.Instance.PlayerRole.Troops.GetSkillInfo(selSubType);

            // Stays 0 unless an equipment item affects this skill; the first matching item's cast
            // distance wins.
            float skillRange = 0F;

            //装备属性里的射击距离
            foreach (EquipmentInfo equipmentInfo in Level.Instance.PlayerRole.Troops.dropedHero.EquipmentPackage.GetInfoList())
            {
                if (equipmentInfo.EquipAffectHeroSkill ==  selSubType)
                {
                    skillRange = equipmentInfo.CastDistance;
                    break;
                }
            }

            int preSelSubType = Level.Instance.unitManager.selSubType;
            int type = Level.Instance.unitManager.selSubType;
            // Skills that need no input are cast at once at the hero's position instead of waiting
            // for a tap.
            if (skillInfo != null && skillInfo.inputType == SkillInfo.WantedInputType.none)
            {

                type = Level.Instance.unitManager.selSubType;
                bool _bRunBySelectTool = false;
                // When the skill is used up or reselects the hero afterwards, the selection is
                // moved away before casting, through a recursive SetSelType.
                if (skillInfo.skillAvailableCount <= 0 || skillInfo.sellectionType ==
                    SkillInfo.GetHeroSellectionType.YesAfterSkill)
                {

                    AttackView.StartRefreshSkillTimer(Level.Instance.unitManager.selSubType,
                                                      Level.Instance.PlayerRole.Troops.dropedHero);

                    bool notBlade = false;
                    // Refraction returns to skill 7 instead of the hero when skill 7 was the
                    // selection just before and still has uses left.
                    if (skillInfo.sellectionType == SkillInfo.GetHeroSellectionType.YesAfterSkill &&
                        skillInfo.heroSkillType == (int)AutoGenerate.Type.HeroSkill.Refraction)
                    {
                        int fullPreSelType = preFullSelType;
                        // Unpacks preFullSelType into the previous type and subtype.
                        int preSelType = fullPreSelType >> 16;
                        int preSelSubType2 = fullPreSelType & 0xffff;

                        if (preSelType == (int)UnitManager.SelType.HeroSkill && preSelSubType2 == 7 &&
                            Level.Instance.PlayerRole.Troops.GetSkillInfo(7).skillAvailableCount > 0)
                        {
                            notBlade = true;
                        }
                    }
                    if (notBlade)
                    {
                        SetSelType(UnitManager.SelType.HeroSkill, 7);
                    }
                    else
                    {
                        SetSelType(UnitManager.SelType.Hero,
                               (int)Level.Instance.PlayerRole.Troops.dropedHero.HeroName);
                    }
                    
                    _bRunBySelectTool = true;
                }

                // type was captured before the recursive SetSelType, so the original skill is cast
                // even though the selection has changed.
                bool bDrop = Level.Instance.PlayerRole.Troops.DropSkill(type,
                                                                        Level.Instance.PlayerRole.Troops.dropedHero.
                                                                            Position);
                // Only successful casts are recorded in the replay, with the hero's position and
                // the current level time.
                if (bDrop)
                {
                    _replay.AddOp(new ReplayOp(OpType.DropSkill,
                                               Level.Instance.PlayerRole.Troops.dropedHero.Position,
                                               Level.Instance.levelTime, type));
                }

                // The recursive call has already set up the new selection, so the target marks,
                // hint and skill range below are skipped.
                if (_bRunBySelectTool)
                {
                    return;
                }
            }

            // Building-targeted skills mark the buildings that can be chosen.
            if (skillInfo != null &&
                (skillInfo.inputType == SkillInfo.WantedInputType.destBuilding ||
                 skillInfo.inputType == SkillInfo.WantedInputType.DestDefenseBuilding))
            {
                Level.Instance.PlayerRole.Troops.dropedHero.markCanBeSelectedBuildings((int)skillInfo.inputType);
            }

            string hintText;
            // The hint is shown only when OnSelectSkill returns true.
            if (skillInfo != null && Level.Instance.PlayerRole.Troops.dropedHero.OnSelectSkill(skillInfo, out hintText))
            {
                AttackView.ShowSkillHint(hintText);
            }

            //使用技能，显示技能范围
            Level.Instance.PlayerRole.Troops.dropedHero.ShowSkillRange(skillInfo, skillRange);
        }
    }


    private void DropUnit(Vector3 pos)
    {
        //战斗尚未开始
        if (_bGameOver || !Level.Instance.unitManager.IsStart())
        {
            // Taps are ignored after game over and during the preparation phase.
            return;
        }

        AttackView.HideSkillHint();

        // In a tutorial the click is reported, and taps outside an appointed area are ignored. A
        // tutorial hero drop is allowed only once.
        if (EventManage.Instance.GetEventRun)
        {
            //告诉教学，玩家点击了，显示左下角提示框
            OperationAction.isClick = true;
            OperationAction.ClickPos = pos; //点的坐标

            //特定引导,没点到范围
            if (EventState.Instance.GetIsAppointClickPos)
            {
                if (!EventState.Instance.EventClickRange()) return;
            }

            //让英雄出兵只能操作一次
            if (EventState.Instance.GetisEventDropHero)
            {
                if (EventState.Instance.GetisEventDropHeroFinish)
                {
                    return;
                }
                EventState.Instance.SetisEventDropHeroFinish = true;
            }

            //告诉引导，可以暂停了
            EventState.Instance.SetisClickPause = true;
        }

        //尚未落地， 唤醒大家去砸机关
        if (!Level.Instance.PlayerRole.Troops.HasDropedInBattle())
        {
            // Before anything has been dropped in this battle, villagers are sent home on the
            // first drop.
            VillagerManager.Instance.CmdBackHome();
        }


        // The next hold drop is due after the current interval. The interval is then recomputed,
        // which gives 0.05 with the present constants.
        _holdTimer = _holdSpeed;
        _holdSpeed = Mathf.Lerp(_holdSpeedMax, _holdSpeedMin, _holdTotalTime / 2f);

        // op stays Empty when nothing is deployed, and then nothing is added to the replay.
        OpType op = OpType.Empty;

        // Set when the selection count in the view must be refreshed after the switch.
        bool bRefresh = false;

        switch (Level.Instance.unitManager.selType)
        {
            case UnitManager.SelType.Troop:
                {
                    // CanDropIn may snap pos to the nearest nav cell. The snapped point is then
                    // used for the soldier and for the replay.
                    if (CanDropIn(pos, out pos) == false)
                    {
                        // 区域关系，不能投放
                        Level.Instance.ProtectRangeTileMap.ShowHideProtectTiles(true,
                                                              new Color(0.388f, 0.204f, 0.0f, 0.169f),
                                                              new Color(0.82f, 0.235f, 0.31f, 0.506f),
                                                              3f);
                        LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_COMBAT_DEPLOY_LIMITATION"), LeTextAnimatorManager.Red, false);
                        
                        return;
                    }

                    // DropASoldier returns null when nothing can be dropped, and then nothing is
                    // recorded.
                    Soldier s = Level.Instance.PlayerRole.Troops.DropASoldier(
                                     Level.Instance.unitManager.selSubType, pos);
                    if (s != null)
                    {
                        bRefresh = true;
                        op = OpType.DropSoldier;

                        _replay.AddOp(new ReplayOp(op, pos,
                                                   Level.Instance.levelTime,
                                                   Level.Instance.unitManager.selSubType));

                        // The new soldier starts attacking at once, and a drop message is sent.
                        s.AttackTarget();
                        MsgCenter.GamePlayCenter.SendMsg(new MsgUnit(MsgUnitDefine.onDrop, s));

                        // The first deployment starts the battle clock at the current seconds plus
                        // 180.
                        if (!AttackView.IsBattleStart())
                        {
                            AttackView.StartBattle(TimerManager.GetSecondFromTodayDateTime() + 180);
                        }
                    }
                }
                break;
            case UnitManager.SelType.ClanTroop:
                {
                    // Clan troops pass the same placement check as soldiers.
                    if (CanDropIn(pos, out pos) == false)
                    {
                        // 区域关系，不能投放
                        Level.Instance.ProtectRangeTileMap.ShowHideProtectTiles(true,
                                                              new Color(0.388f, 0.204f, 0.0f, 0.169f),
                                                              new Color(0.82f, 0.235f, 0.31f, 0.506f),
                                                              3f);
                        LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_COMBAT_DEPLOY_LIMITATION"), LeTextAnimatorManager.Red, false);
                        
                       
                        return;
                    }

                    // DropClan reports success as a bool. The replay records the current subtype
                    // with it.
                    if (Level.Instance.PlayerRole.Troops.DropClan(pos))
                    {
                        op = OpType.DropClanTroop;

                        _replay.AddOp(new ReplayOp(op, pos,
                                                   Level.Instance.levelTime,
                                                   Level.Instance.unitManager.selSubType));

                        bRefresh = true;
                        if (!AttackView.IsBattleStart())
                        {
                            AttackView.StartBattle(TimerManager.GetSecondFromTodayDateTime() + 180);
                        }
                    }
                }
                break;
            case UnitManager.SelType.Hero:
                // Once the hero is on the field, a tap commands it instead of dropping another
                // hero.
                if (Level.Instance.PlayerRole.Troops.dropedHero != null)
                {
                    Level.Instance.PlayerRole.Troops.dropedHero.OnSelectHero();
                    // A dead hero is only selected; no effect, command or sound follows.
                    if (Level.Instance.PlayerRole.Troops.dropedHero.IsDead())
                    {
                        break;
                    }
                    FxPair fp;
                    FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.Target, out fp);
                    if (fp.effect != null)
                    {
                        // The target effect is pulled 10 units back toward the camera from the
                        // tapped point.
                        fp.effect.transform.position = pos - Camera.mainCamera.transform.forward*10F;
                    }

                    // The hero goes for the selected building only when it still stands, its type
                    // is neither 19 nor 20, and it is not a type 3 building at level 0. Otherwise
                    // the hero moves to the tapped point.
                    if (_selBuilding != null && !_selBuilding.IsDestroyed() &&
                        _selBuilding.BuildingType != 19 && _selBuilding.BuildingType != 20 &&
                        (_selBuilding.BuildingLevel != 0 || _selBuilding.BuildingType != 3))
                    {
                        op = OpType.SelBuilding;

                        // SelBuilding ops carry the building id in their last argument instead of
                        // the selection subtype.
                        _replay.AddOp(new ReplayOp(op, pos,
                                                   Level.Instance.levelTime, _selBuilding.id));

                        //控制器命令
                        Level.Instance.PlayerRole.Troops.dropedHero.controllerHero.CurrentCommandParm.destBuilding = _selBuilding;
                        Level.Instance.PlayerRole.Troops.dropedHero.controller.Command(10);
                    }
                    else
                    {
                        op = OpType.MoveHero;

                        _replay.AddOp(new ReplayOp(op, pos,
                                                   Level.Instance.levelTime,
                                                   Level.Instance.unitManager.selSubType));

                        //控制器命令
                        Level.Instance.PlayerRole.Troops.dropedHero.controllerHero.CurrentCommandParm.destPoint = pos;
                        Level.Instance.PlayerRole.Troops.dropedHero.controller.Command(26);
                    }
                    // Picks one of two move voice clips with equal odds, for example "vfx_" +
                    // lowercase hero name + "_move1".
                    if (UnityEngine.Random.value > 0.5f)
                    {
                        AudioManager.Instance.PlayClip("vfx_" + Level.Instance.PlayerRole.Troops.dropedHero.HeroName.ToString().ToLower() + "_move" + 1, AudioManager.AudioType.vfx, false, true);
                    }
                    else
                    {
                        AudioManager.Instance.PlayClip("vfx_" + Level.Instance.PlayerRole.Troops.dropedHero.HeroName.ToString().ToLower() + "_move" + 2, AudioManager.AudioType.vfx, false, true);
                    }
                }
                else
                {
                    // The first hero drop is placed under the same rules as a soldier.
                    if (CanDropIn(pos, out pos) == false)
                    {
                        // 区域关系，不能投放
                        Level.Instance.ProtectRangeTileMap.ShowHideProtectTiles(true,
                                                              new Color(0.388f, 0.204f, 0.0f, 0.169f),
                                                              new Color(0.82f, 0.235f, 0.31f, 0.506f),
                                                              3f);
                        LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_COMBAT_DEPLOY_LIMITATION"), LeTextAnimatorManager.Red, false);

                        return;
                    }

                    // dropedHero is replaced by DropHero's result, which is null if the drop
                    // failed.
                    Level.Instance.PlayerRole.Troops.dropedHero = Level.Instance.PlayerRole.Troops.DropHero(Level.Instance.unitManager.selSubType, pos);
                    if (Level.Instance.PlayerRole.Troops.dropedHero != null)
                    {
                        op = OpType.DropHero;

                        //控制器命令
                        _replay.AddOp(new ReplayOp(op, pos,
                                                   Level.Instance.levelTime,
                                                   Level.Instance.unitManager.selSubType));


                        // After the drop is recorded, the hero gets controller command 21 and its
                        // selection plate is shown.
                        Level.Instance.PlayerRole.Troops.dropedHero.controller.Command(21);

                        Level.Instance.PlayerRole.Troops.dropedHero.ShowHideSelectedPlat(true);

                        if (!AttackView.IsBattleStart())
                        {
                            AttackView.StartBattle(TimerManager.GetSecondFromTodayDateTime() + 180);
                        }
                    }
                }

                break;
            case UnitManager.SelType.HeroSkill:
                {
                    // Skills need a living hero on the field.
                    if (Level.Instance.PlayerRole.Troops.dropedHero != null &&
                        !Level.Instance.PlayerRole.Troops.dropedHero.IsDead())
                    {
                        bool bDrop = Level.Instance.PlayerRole.Troops.DropSkill(
                            Level.Instance.unitManager.selSubType, pos);

                        if (bDrop)
                        {
                            op = OpType.DropSkill;
                            //控制器命令
                            _replay.AddOp(new ReplayOp(op, pos,
                                                       Level.Instance.levelTime,
                                                       Level.Instance.unitManager.selSubType));

                        }

                        // The skill info for the current subtype decides whether to leave the
                        // skill selection.
                        SkillInfo skillInfo = Level.Instance.PlayerRole.Troops.GetSkillInfo(
                            Level.Instance.unitManager.selSubType);
                        // A successful cast of a targeted skill that reselects the hero switches
                        // back to the hero, without the button-click flag.
                        if (bDrop
                            && skillInfo.inputType != SkillInfo.WantedInputType.none
                            && skillInfo.sellectionType == SkillInfo.GetHeroSellectionType.YesAfterSkill)
                        {
                            SetSelType(UnitManager.SelType.Hero,
                                       (int)Level.Instance.PlayerRole.Troops.dropedHero.HeroName, false);
                        }

                        // With no uses left, the hero is reselected and the counts are refreshed;
                        // this can run right after the switch above.
                        if (skillInfo.skillAvailableCount <= 0)
                        {
                            SetSelType(UnitManager.SelType.Hero,
                                       (int)Level.Instance.PlayerRole.Troops.dropedHero.HeroName);

                            bRefresh = true;
                        }

                        // Point-targeted skills get no target effect here.
                        if (skillInfo.inputType != SkillInfo.WantedInputType.destGroundPoint
                            && skillInfo.inputType != SkillInfo.WantedInputType.destPoint
                            && skillInfo.inputType != SkillInfo.WantedInputType.destPointWithCallBack)
                        {
                            FxPair fp;
                            FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.Target, out fp);
                            if (fp.effect != null)
                            {
                                fp.effect.transform.position = pos - Camera.mainCamera.transform.forward * 10F;
                            }
                        }
                    }
                }

                break;
            default:
                // Any other selection type throws.
                throw new ArgumentOutOfRangeException();
        }

        if (bRefresh)
        {
            AttackView.RefreshSelCount(Level.Instance.unitManager.selType, Level.Instance.unitManager.selSubType, true);
        }
    }

    /// <returns>
    /// <c>true</c> if this instance [can drop in] the specified pos; otherwise, <c>false</c>.
    /// </returns>
    public override bool CanDropIn(Vector3 pos, out Vector3 dropPos, bool bExceptDestroy = false)
    {
        // dropPos starts as pos and changes only when the point is snapped.
        dropPos = pos;
        // A point outside the nav range is still usable if it lies inside the drop-check polygon
        // and a nearest view cell exists. It is then moved to that cell's nearest point.
        if (!_navMesh.IsContainedInNavRange(pos))
        {
            if (!_dropCheckPoly.IsInPoly(pos))
            {
                return false;
            }

            // 没有在导航网格，找最近的包含点
            Navigation.NavCell nearestCell = _navMesh.GetNearestViewCellByPos(pos);
            if (nearestCell == null)
            {
                return false;
            }
            
            dropPos = pos = nearestCell.NearestPoint(pos); 
        }

        // With bExceptDestroy, points on destroyed building tiles pass even inside the protect
        // range.
        if (bExceptDestroy && _buildingTileMap.IsContainedInDestroyed(pos))
        {
            return true;
        }

        TileMap tileMap = Level.Instance.ProtectRangeTileMap;
        // Otherwise the point is allowed only outside the protect range tiles.
        return !tileMap.IsContained(pos, false);
    }


    protected override void OnTouchBeginEvent(Vector3 pos)
    {
        // Each touch starts as a possible tap, with a fresh hold time and camera dragging enabled.
        _bDrag = false;
        _bHold = false;
        _holdTotalTime = 0f;
        sceneMap.screenDrag.EnableDragCamera(true);
    }

    protected override void OnTouchHoldEvent(Vector3 pos)
    {
        // Holding stops camera dragging for the rest of the touch.
        sceneMap.screenDrag.EnableDragCamera(false);
        _bHold = true;
        // Only troops repeat while held; other selections just mark the hold.
        if (Level.Instance.unitManager.selType != UnitManager.SelType.Troop)
        {
            return;
        }

        _holdTotalTime += Level.Instance.levelDt;

        if (_holdTimer > 0)
        {
            _holdTimer -= Level.Instance.levelDt;
        }

        // Drops once the interval has run out. When _holdTimer is already 0, the drop happens on
        // the same event.
        if (_holdTimer <= 0)
        {
            DropUnit(pos);
        }
    }

    protected override void OnDragEvent(Vector3 pos)
    {
        // For non-troop selections, a drag after a hold does not mark a drag, so releasing still
        // counts as a tap.
        if (Level.Instance.unitManager.selType != UnitManager.SelType.Troop)
        {
            if (!_bHold)
            {
                _bDrag = true;
            }
            return;
        }

        // With troops selected, moving before a hold only counts as a drag. A drag during a hold
        // keeps dropping soldiers along the path.
        _bDrag = true;
        if (!_bHold)
        {
            return;
        }

        _holdTotalTime += Level.Instance.levelDt;

        if (_holdTimer > 0)
        {
            _holdTimer -= Level.Instance.levelDt;
        }

        if (_holdTimer <= 0)
        {
            DropUnit(pos);
        }
    }

    protected override void OnTouchEndEvent(Vector3 pos)
    {
        // Any touch without a drag ends as a tap. This includes a troop hold that never moved,
        // which drops one more soldier here.
        if (!_bDrag)
        {
            BuildingBase SelBuilding = null;
            // A building is picked only when the tap hits the nav mesh, a building tile and that
            // building's block polygon.
            if (_navMesh.IsPickMesh(pos))
            {
                Tile selTile = _buildingTileMap.SelTile(pos);
                if (selTile != null)
                {
                    SelBuilding = selTile.Owner as BuildingBase;
                    if (SelBuilding != null && !SelBuilding.GetBlockPoly().IsInPoly(pos))
                    {
                        SelBuilding = null;
                    }
                }
            }


            // Only one building stays selected: the previous one is released before the new one is
            // selected, and a tap on empty ground releases it.
            if (SelBuilding != null)
            {
                //防止多选
                if (_selBuilding != null && SelBuilding != _selBuilding)
                {
                    _selBuilding.OnPullDown(false);
                }
                _selBuilding = SelBuilding;
                _selBuilding.OnSelect();
            }
            else
            {
                if (_selBuilding != null)
                {
                    _selBuilding.OnPullDown(false);
                    _selBuilding = null;
                }
            }

            // DropUnit runs after the selection, so the hero case sees the new _selBuilding.
            DropUnit(pos);
        }
    }

    public bool IsBattleGameOver()
    {
        return _bGameOver;
    }

    void BattleEnd()
    {
        //如果这个对象已经被销毁
        if (this == null)
        {
            // Unity's == reports a destroyed object as null, so a delayed Invoke on a destroyed
            // scene stops here.
            return;
        }
        AttackView.ShowBattleReport();

        //单机版发送关卡信息
        if (!LevelStageConfig.Pvp && !LevelStageConfig.AttackMapName.Equals(String.Empty) &&
            LevelStageConfig.AttackMapName.Length > 1 && LevelStageConfig.AttackMapID >= 0)
        {
            // In PVE with a map name longer than one character and a map id of at least 0, the
            // stage data is sent after the report is shown.
            StageLevelSaveData.Instance.SendStageLeveldata(StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID));
        }

    }

    public override void Run(float dt)
    {
        // Nothing runs before Init finishes, after game over, or while the unit manager has not
        // started.
        if (!_bStart)
        {
            return;
        }

        if (_bGameOver)
        {
            return;
        }

        //战斗准备阶段，需要等待
        if (!Level.Instance.unitManager.IsStart())
        {
            return;
        }

        // base.Run is reached only in the active battle phase.
        base.Run(dt);

        if (LevelStageConfig.Pvp)
        {
            PlayerNetStateManager.RecordTime();
        }

        // 监测游戏结束条件
        if (Level.Instance.PlayerRole != null && Level.Instance.PlayerRole.Troops != null)
        {
            // Game over comes when all troops are dead with none left to drop, when the defender's
            // target building is gone, or when the view reports the battle ended.
            _bGameOver = (Level.Instance.PlayerRole.Troops.AllTroopsDead() &&
                    !Level.Instance.PlayerRole.Troops.HasTroopCanDroop()) //没有兵可以用了
                || !Level.Instance.DefendRole.TargetBuildingExist() ||
                AttackView.IsBattleEnd();
            CheckVictory();
        }


        // _bGameOver makes Run return early on later calls, so this block runs at most once.
        if (_bGameOver && !AttackView.IsBattleEnd())
        {
            EventState.Instance.SetHideTipText = true;

            AttackView.GameEnd();
            // BattleEnd is delayed 0.1 s while the target building stands and 3 s once it is gone.
            // Invoke calls it by name, so the method name must stay in step.
            Invoke("BattleEnd", Level.Instance.DefendRole.TargetBuildingExist() ? 0.1f : 3f);

            if (EventManage.Instance.GetEventRun)
            {
                EventManage.Instance.AttackEndSaveEvent();
            }
        }
    }

    /// <summary>
    /// 序列化战斗信息
    /// </summary>
    public override void SaveRecord(bool ignoreEventRunCheck = false)
    {
        // PVP saves a battle log record only when the battle has started; the disk save always
        // happens.
        if (LevelStageConfig.Pvp)
        {
            //只有打开战报界面才会记录挑战记录
            if (AttackView.IsBattleStart())
            {
                //计算结算分数
                BattleReport br = CaculateGameReport();

                LocalDataMap pvpRecData =
                    (RMS.Instance.GetRecord(RecordDataType.MapLocalData) as
                     LocalDataMap);

                pvpRecData.FillRecordBattleLogData(BattleLogManager.Instance.BattleId, br,
                    BattleLogManager.Instance.DefenderUid);
                RMS.Instance.SaveRecord(RecordDataType.MapLocalData);
            }
        }

        RMS.Instance.SaveToDisk();
    }


    /// <summary>
    /// 检查战争胜利条件，并做相应处理
    /// </summary>
    private void CheckVictory()
    {
        //如果已经开始战斗，但未触发胜利信号，则进行判断
        if (AttackView.IsBattleStart() && !AttackView.IsStartVictory())
        {
            // Victory needs the damage, rounded to a whole percent, to reach 50, or the main
            // building to be destroyed. For example, 0.496 becomes 49.6 and rounds to 50.
            if (Convert.ToInt32(Level.Instance.DefendRole.BuildingTotalDamagePercent() * 100) >= 50 ||
                (Level.Instance.DefendRole.BuildingMain != null &&
                 Level.Instance.DefendRole.BuildingMain.IsDestroyed()))
            {
                AttackView.StartVictory();
            }
        }
    }

    /// <summary>
    /// 计算战报，以及在单机模式下向PVE关卡保存器保存数据
    /// </summary>
    public BattleReport CaculateGameReport()
    {
        BattleReport br = new BattleReport();

        br.bRead = false;
        // Damage is stored as a whole percent through Convert.ToInt32, which rounds rather than
        // truncates.
        br.damageExtent = Convert.ToInt32(Level.Instance.DefendRole.BuildingTotalDamagePercent() * 100f);

        // One star for 50 % damage and one for the main building, while 100 % sets 3. For example,
        // 60 % with the main building standing gives 1, and 100 % gives 3.
        int numStar = 0;
        if (br.damageExtent >= 50)
        {
            numStar++;
        }
        if (Level.Instance.DefendRole.BuildingMain != null &&
             Level.Instance.DefendRole.BuildingMain.IsDestroyed())
        {
            numStar++;
        }
        if (br.damageExtent == 100)
        {
            numStar = 3;
        }
        // Any star counts as victory.
        br.bVictory = numStar > 0;
        br.starNum = (byte)numStar;
        br.Fame_atk_win = BattleLogManager.Instance.Fame_atk_win;
        br.Fame_atk_lose = BattleLogManager.Instance.Fame_atk_lose;
        br.Fame_def_win = BattleLogManager.Instance.Fame_def_win;
        br.Fame_def_lost = BattleLogManager.Instance.Fame_def_lose;
        

        // Looted amounts are converted to int by rounding.
        br.gold = Convert.ToInt32(Level.Instance.DefendRole.ResourceManager.LootedGold);
        br.energy = Convert.ToInt32(Level.Instance.DefendRole.ResourceManager.LootedMana);

        //战斗结束后才可读取英雄等级
        if (Level.Instance.PlayerRole.Troops.dropedHero != null)
        {
            br.heroExp = Level.Instance.PlayerRole.Troops.dropedHero.CurrentExp;
            // Hero experience gained is cast to short.
            br.heroGetExp = (short) Level.Instance.PlayerRole.Troops.dropedHero.InTroopExp;
        }
        else
        {
            br.heroExp = 0;
            br.heroGetExp = 0;
        }

        //战斗结束后读取部队死亡情况
        br.dropedTroopInfo = new List<DropedTroopInfo>();
        // The list created just above is filled by GetDropedSoliderNums with the battle's troop
        // losses.
        Level.Instance.PlayerRole.Troops.GetDropedSoliderNums(br.dropedTroopInfo);

        if (Level.Instance.PlayerRole.Troops.dropedHero != null)
        {
            br.dropedHeroInfo = Level.Instance.PlayerRole.Troops.GetDropedHeroInfo();
        }

        // Alliance troops count as dropped when the clan has soldiers and clan troop infos exist.
        if (Level.Instance.PlayerRole.ClanManager.soldierInfoList.Count > 0 &&
            Level.Instance.PlayerRole.Troops.GetClanTroopInfos() != null)
        {
            br.isDropAllianceTroop = true;
        }

        // PVE only: the result goes to the stage save before the report is returned.
        if (!LevelStageConfig.Pvp)
        {
            SavePveAttackResult(br.bVictory, br.damageExtent, 
                (Level.Instance.DefendRole.BuildingMain != null &&
                 Level.Instance.DefendRole.BuildingMain.IsDestroyed()), numStar);

            //教学战斗，并且同意增加经验值教学时， 记录经验值
            if (EventManage.Instance.GetEventRun && EventState.Instance.GetIsAddHeroExp &&
                Level.Instance.PlayerRole.Troops.dropedHero != null)
            {
                //记录英雄增加的经验值(战斗胜利也增加经验值 )
                br.heroGetExp = (short)Level.Instance.PlayerRole.Troops.dropedHero.InTroopExp;
            }
        }
        return br;
    }

    /// <summary>
    /// 单机下，完成任务后，保存任务的分数和成绩
    /// </summary>
    private void SavePveAttackResult(bool isFinish, int damageextent, bool BuildingMainDestroyed, int startnum)
    {
        //教学战斗下,统一阻止经验值增加，经验值由该方法决定
        if (EventManage.Instance.GetEventRun)
        {
            // In tutorial battles the stage save switch is turned off, and stage switching is
            // requested only if the hero did not level up.
            EventManage.Instance.SwitchStageSave = false;
            if (!EventState.Instance.GetEventHeroLevelUp)
            {
                //没有升级情况下，才可以直接切换关卡
                EventManage.Instance.SwitchStageSaveEvent(false);
            }
            GameEventViewManage.Instance.HideTipText();
        }

        //处理教程关卡
        if (LevelStageConfig.AttackMapID < 0)
        { 
            // Negative map ids are tutorial fights; they are only logged, with no stage data
            // saved.
            NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_FISRT_FIGHT);
            return;
        }

        //第一次教学关卡
        if (EventManage.Instance.GetEventRun && LevelStageConfig.AttackMapID == 0)
        { 
            NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_SECOND_FIGHT);
        }

        //记录PVE战报
        if (!LevelStageConfig.AttackMapName.Equals(String.Empty) && LevelStageConfig.AttackMapName.Length > 1)
        {
            // Stage data is saved only for map names longer than one character. Finish is only
            // ever set to true here, never cleared.
            if (isFinish && !StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID).IsFinish)
            {
                StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID).IsFinish = true;
            }

            // The production bonus from the config with key AttackMapID + 1 is added on the first
            // 3-star result. StarNumber becomes 3 just below, so later 3-star runs add nothing.
            if (startnum == 3 && StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID).StarNumber != 3)
            {
                float tmpGoldAddition = CharacterDefineData.Instance.Manager.PVEConfigsData.GetPropertyByKeyName(LevelStageConfig.AttackMapID + 1).GoldAddition;
                float tmpEnergyAddition = CharacterDefineData.Instance.Manager.PVEConfigsData.GetPropertyByKeyName(LevelStageConfig.AttackMapID + 1).EnergyAddition;
                StageLevelSaveData.Instance.GoldAdditionProduction += tmpGoldAddition;
                StageLevelSaveData.Instance.EnergyAdditionProduction += tmpEnergyAddition;
            }

            // The star count keeps the best result: a stored 2 with 1 star now stays 2.
            if (StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID).StarNumber < startnum)
            {
                StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID).StarNumber = startnum;
            }

            StageLevelSaveData.Instance.SaveSaveBuildingRes();

            // The sum of stars over all stages is passed to the achievement trigger.
            int starSum = 0;
            foreach (StageLevelInfo tmpLevelInfo in StageLevelSaveData.Instance.StageLevelInfoList)
            {
                starSum += tmpLevelInfo.StarNumber;
            }
            //教学战斗时切换关卡
            if (EventManage.Instance.GetEventRun)
            {
                EventManage.Instance.EventAttackSwitchStage();
            } 


            AchievementManager.Instance.TriggerAchievement(TriggerType.BattleWinStar, starSum, "Singleplayer"); 
            RMS.Instance.SaveRecord(RecordDataType.MapLocalData);

            // Stage data is sent here only below 3 stars.
            if (startnum < 3)
            {
                StageLevelSaveData.Instance.SendStageLeveldata(StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID));
            }
        }
    }


    public override BuildingBase BuildABuilding(Record.RecordBuildingInfo buildingRecord)
    {
        // Buildings added through this overload belong to the player and use the scene's building
        // tile map.
        return BuildABuilding(buildingRecord, Level.Instance.PlayerRole, _buildingTileMap);
    }

    protected BuildingBase BuildABuilding(Record.RecordBuildingInfo buildingRecord, Role role, TileMap tileMap)
    {
        // Only x and z come from the record; y stays 0.
        Vector3 pos = Vector3.zero;
        pos.x = buildingRecord.Position_x;
        pos.z = buildingRecord.Position_z;

        BuildingBase building = role.CreateBuilding(
            tileMap,
            buildingRecord.BuildingType,
            pos,
            false,
            true);
        // Returns null when the role cannot create the building, and callers then skip it.
        if (building == null)
        {
            return null;
        }

        building.BuildImmediate(buildingRecord, false);
        // Buildings without a tile map do not cut the nav mesh. Cuts made here take effect when
        // ProcessCurrentSeparationList runs later.
        if (tileMap != null)
        {
            _navMesh.SeparationPolyByFlagPloy(building.GetBlockPoly());
        }

        return building;
    }

    
}
