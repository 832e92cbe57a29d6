/*
 * Manages a role's heroes, the Swordman hero's two skills and the per-skill data that the skill UI
 * reads. HeroSummonManager keeps the role's own hero list. SummonHero charges the configured hire
 * cost and passes DelOnSummonHero as the purchase callback; that callback creates the hero, makes
 * it the active one and sends the other visible heroes back to the shrine. SummonHeroFree and
 * OnStartWork create heroes without a charge: SummonHeroFree also queues network messages, and
 * OnStartWork restores heroes from the role's record list once between calls to Clean.
 * HeroUpdateManager is a static hero registry held by a lazily created GameObject, SkillBase
 * subclasses register with the level's skill update manager when constructed, and SkillInfo copies
 * range, input kind, counts and cooldown out of the hero property tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

#region hero

/// <summary>
/// 英雄召唤管理器
/// </summary>
/// <remarks>
/// 第一次召唤英雄的时候生成一个新的英雄加进来
/// 以后作为激活命令
/// </remarks>
class HeroSummonManager
{
    #region Public Methods

    /// <summary>
    /// Holds the owning role; every hero this manager creates is built for this role, and
    /// OnStartWork reads its record list.
    /// </summary>
    public HeroSummonManager(Role role)
    {
        myRole = role;
    }

    /// <summary>
    /// Empties this manager's list and clears the started flag, so the next OnStartWork rebuilds
    /// the heroes from the role's record list again. The static HeroUpdateManager registry is left
    /// untouched.
    /// </summary>
    public void Clean()
    {
        _heroList.Clear();
        working = false;
    }

    /// <summary>
    /// Returns the live list itself, not a copy, so callers that add or remove entries change this
    /// manager's state.
    /// </summary>
    public List<HeroBase> getHeroList()
    {
        return _heroList;
    }

    /// <summary>
    /// Linear scan that returns the info of the first hero with a matching name, or null when the
    /// role has no hero of that type.
    /// </summary>
    public HeroInfo GetHeroInfoByType(AutoGenerate.Type.HeroName heroType)
    {
        foreach (HeroBase hero in _heroList)
        {
            if (hero.HeroName == heroType)
                return hero.Info;
        }
        return null;
    }

    /// <summary>
    /// List.Find returns the first match or null (the default for a reference type) when no hero of
    /// that type is held.
    /// </summary>
    public HeroBase GetHeroByType(AutoGenerate.Type.HeroName heroType)
    {
        return _heroList.Find(tmp => tmp.HeroName == heroType);
    }

    public bool CheckCanSummonHeroNow(AutoGenerate.Type.HeroName heroName)
    {
        return true;
    }

    public void SummonHero(AutoGenerate.Type.HeroName heroName)
    {
        // Stored before the charge because DelOnSummonHero takes no arguments and reads this field
        // to know which hero to create.
        _willSummonedHero = heroName;

        // The hire cost type and amount come from the per-hero settings table, keyed by hero name.
        AutoGenerate.Data.AllHeroSettingsProperty prop = CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(heroName);
        AutoGenerate.Type.CostType resType = prop.HireCostType;
        int resValue = prop.HireCost;

        // Each branch passes DelOnSummonHero as the purchase callback to the matching resource
        // charge. A cost type with no case here charges nothing and never registers the callback.
        switch (resType)
        {
            case AutoGenerate.Type.CostType.Gold:
                getRole().ResourceManager.GoldCost(resValue, true, new ResourceManager.DelOnBought(DelOnSummonHero));
                break;
            case AutoGenerate.Type.CostType.Mana:
                getRole().ResourceManager.ManaCost(resValue, true, new ResourceManager.DelOnBought(DelOnSummonHero));
                break;
            case AutoGenerate.Type.CostType.Crystal:
                // The crystal cost context is a static shared with ResourceManager and has to be
                // filled before CrystalCost runs, so the purchase is recorded with the right event
                // and item type. A hero name without a case here leaves normalCostType at whatever
                // value it held before.
                ResourceManager.costCrystalsContex.costEventType = Message.RecordMessageEncoder.CostCrystalsEventType.normal;
                switch (heroName)
                {
                    case AutoGenerate.Type.HeroName.Swordman:
                        ResourceManager.costCrystalsContex.normalCostType =
                            Message.RecordMessageEncoder.CostCrystalsType.BuyHeroSwordman;
                        break;
                    case AutoGenerate.Type.HeroName.Priest:
                        ResourceManager.costCrystalsContex.normalCostType =
                            Message.RecordMessageEncoder.CostCrystalsType.BuyHeroPriest;
                        break;
                    case AutoGenerate.Type.HeroName.Mage:
                        ResourceManager.costCrystalsContex.normalCostType =
                            Message.RecordMessageEncoder.CostCrystalsType.BuyHeroMage;
                        break;
                    case AutoGenerate.Type.HeroName.Ninja:
                        ResourceManager.costCrystalsContex.normalCostType =
                            Message.RecordMessageEncoder.CostCrystalsType.BuyHeroNinja;
                        break;
                }
                getRole().ResourceManager.CrystalCost(resValue, new ResourceManager.DelOnBought(DelOnSummonHero));
                break;
        }
    }

    /// <summary>
    /// Grants a hero without charging, raises it toward the requested level, refills its first
    /// skill, then queues two server messages: the new hero record, followed by the active-hero
    /// change.
    /// </summary>
    public void SummonHeroFree(AutoGenerate.Type.HeroName heroName, int level)
    {
        Role role = getRole();
        // The hero is created at the origin and added to the list before it is made the active
        // hero.
        HeroBase hero = HeroFactory.CreateHero(role, (int) heroName, Vector3.zero);
        ContainHeroToShrine(hero);
        role.currentActiveHeroName = (int) hero.HeroName;

        // Find returns the first hero of this type in the list, so this is the new hero only when
        // the list held none of that type before.
        hero = GetHeroByType(heroName);

        // Levels up without the flag until the requested level is reached, then zeroes experience
        // so the restored hero starts the new level with none.
        while (hero.HeroLevel < level && hero.HeroLevel < hero.MaxLevel)
            hero.LevelUp(false);
        hero.CurrentExp = 0;// to pass checking


        // Recharge is unpaused and the cooldown recomputed before the count is set, so skill slot
        // 0 starts full at its buffered maximum. No other slot is refilled here.
        hero.PauseSkillRecharge = false;

        hero.updateSkillCollDown();
        hero.SetSkillAvalableCount(0, hero.GetBufferedSkillMaxvAilableCount(0));

        // The record message is filled from the hero's info, marked as an add, and keyed by hero
        // name in both the macro Uid and the message Uid.
        Message.CgRecordHeroInfo message = (Message.CgRecordHeroInfo)Message.MessageFactory.NewMessage(Message.MessageType.CG_RECORD_HEROINFO);
        Record.RecordHeroInfo recordHeroInfo = new Record.RecordHeroInfo();
        hero.Info.writeToRecord(recordHeroInfo);
        recordHeroInfo.changedType = MsgDataChangedType.add;
        message.PlayerId = MapDataCollection.PlayerId;
        message.ChangeType = (byte)recordHeroInfo.changedType;
        message.RecordHeroInfo = (Message.RecordHeroInfoMacro)recordHeroInfo.GetMacro();
        message.RecordHeroInfo.Uid = message.RecordHeroInfo.HeroName;
        message.Uid = message.RecordHeroInfo.HeroName;
        NetMessageCenter.Instance.AddMessage(message);

        //update activeHeroName to server
        Message.CgChangeActiveHero message2 = (Message.CgChangeActiveHero)Message.MessageFactory.NewMessage(Message.MessageType.CG_CHANGE_ACTIVE_HERO);
        message2.PlayerId = MapDataCollection.PlayerId;
        message2.CurrentActiveHeroName = role.currentActiveHeroName;
        NetMessageCenter.Instance.AddMessage(message2);
    }

    /// <summary>
    /// FindIndex yields -1 when no hero of that name exists, so any index of 0 or more means
    /// present.
    /// </summary>
    public bool ExistHero(AutoGenerate.Type.HeroName heroName)
    {
        int index = _heroList.FindIndex(tmp => tmp.HeroName == heroName);
        return index>=0;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Runs as the purchase callback and uses the name saved by SummonHero. If the factory yields
    /// no hero, it returns before logging, adding, or changing the active hero.
    /// </summary>
    private void DelOnSummonHero()
    {
        Vector3 pos = Vector3.zero;

        Role role = getRole();
        HeroBase hero = HeroFactory.CreateHero(getRole(), (int)_willSummonedHero, pos);
        if (hero == null)
            return;

        NativeBridges.LogEventWithParam(UserLogEventDefine.HIRED, "Type", hero.HeroName.ToString());

        ContainHeroToShrine(hero);
        role.currentActiveHeroName = (int)hero.HeroName;
        // Tells the GUI the summon succeeded before the hero is moved, so UI listeners react to
        // the new active hero.
        MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.SummonSuccess));

        hero.Move2Camp(true);

        /// 呼出新英雄后原英雄消失
        foreach (HeroBase heroTmp in HeroUpdateManager.getHeroList())
        {
            if (heroTmp.HeroName == _willSummonedHero)
                continue;
            if (heroTmp.isVisiable)
            {
                heroTmp.Move2Shrine();
            }
        }

        // The new hero is flagged as being at home after its move to camp has been issued.
        hero.controllerHero.SetIsInHome(true);

        //play sound effect
        switch (hero.HeroName)
        {
            case AutoGenerate.Type.HeroName.Mage:
                AudioManager.Instance.PlayClip("vfx_mage_HireAndAssign_Successful", AudioManager.AudioType.vfx);
                break;
            case AutoGenerate.Type.HeroName.Ninja:
                AudioManager.Instance.PlayClip("vfx_ninjia_HireAndAssign_Successful", AudioManager.AudioType.vfx);
                break;
            case AutoGenerate.Type.HeroName.Priest:
                AudioManager.Instance.PlayClip("vfx_priest_HireAndAssign_Successful", AudioManager.AudioType.vfx);
                break;
            case AutoGenerate.Type.HeroName.Swordman:
                AudioManager.Instance.PlayClip("vfx_swordman_HireAndAssign_Successful", AudioManager.AudioType.vfx);
                break;
        }
    }

    /// <summary>
    /// add a new instance of hero of name type
    /// </summary>
    private HeroBase ReAddHeroUnsafe(int type)
    {
        Vector3 pos = Vector3.zero;

        HeroBase hero = HeroFactory.CreateHero(getRole(), type, pos);

        // ContainHeroToShrine ignores null, so calling it before the null check adds nothing when
        // creation fails.
        ContainHeroToShrine(hero);

        if (hero == null)
            return null;

        if (hero.Role.currentActiveHeroName == (int)hero.HeroName)
        {
            hero.Move2Camp(true);
        }
        else
        {
            hero.Move2Camp(true);
            hero.Move2Shrine();
        }

        return hero;
    }

    /// <summary>
    /// Appends without checking for duplicates, then fires the UnlockHero achievement with the new
    /// list size; for example, adding a third hero reports the count 3.
    /// </summary>
    public void ContainHeroToShrine(HeroBase hero)
    {
        // first time summon hero
        if (hero != null)
        {
            _heroList.Add(hero);
            AchievementManager.Instance.TriggerAchievement(AutoGenerate.Type.TriggerType.UnlockHero, _heroList.Count, "Any");
        }
    }

    /// <summary>
    /// Null entries are skipped; every other hero recomputes its skill cooldown.
    /// </summary>
    public void UpdateSkillCollDown()
    {
        for (int i = 0; i < _heroList.Count; i++)
            if (_heroList[i] != null)
                _heroList[i].updateSkillCollDown();
    }

    /// <summary>
    /// Runs once until Clean resets the flag. It turns each record entry into a live hero, copies
    /// the stored state onto it and puts it back at home; a later call without Clean does nothing.
    /// </summary>
    public void OnStartWork()
    {
        if (working)
            return;

        for (int i = 0; i < myRole.HeroInfoListForRecord.Count; i++)
        {
            HeroBase hero = ReAddHeroUnsafe(myRole.HeroInfoListForRecord[i].HeroName);
            if (hero == null)
                continue;
            // The recorded state is copied onto the new hero, overwriting the defaults the factory
            // gave it, so HeroLevel and HP below reflect the saved values.
            myRole.HeroInfoListForRecord[i].copyTo(hero);

            // The level-up achievement counts only in building mode or for the player's own role,
            // so restoring another role's heroes in other modes does not trigger it.
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Building
                || Level.Instance.PlayerRole == myRole)
                AchievementManager.Instance.TriggerAchievement(AutoGenerate.Type.TriggerType.LevelUpHero, hero.HeroLevel, "Any");

            // Raises any saved HP of 0 or less to 1, so a restored hero is never loaded dead.
            if (hero.HP <= 0)
                hero.HP = 1;

            hero.controllerHero.SetIsInHome(true);
        }

        // Set only after the loop, so the guard above blocks repeated rebuilds once every record
        // entry has been processed.
        working = true;
    }

    private Role getRole()
    {
        return myRole;
    }

    #endregion

    #region Fields

    /// <summary>
    /// The heroes this role owns. Entries are appended by ContainHeroToShrine and removed only by
    /// Clean.
    /// </summary>
    private readonly List<HeroBase> _heroList = new List<HeroBase>();
    private Role myRole;
    /// <summary>
    /// The hero type of the pending paid summon, read back by the purchase callback.
    /// </summary>
    private AutoGenerate.Type.HeroName _willSummonedHero;
    /// <summary>
    /// True between a completed OnStartWork and the next Clean.
    /// </summary>
    private bool working;

    #endregion
}
#endregion

#region skill

class HeroSwordman : HeroBase
{
    #region Public Methods

    /// <summary>
    /// Subscribes to building and unit gameplay messages, so a destroyed building or a dropped
    /// soldier can redirect a running command skill.
    /// </summary>
    public HeroSwordman(Role role, Vector3 pos)
        : base(role, pos)
    {
        DebugLog.Log("on create swordman");
        MsgCenter.GamePlayCenter.AddListener(OnBuildingMsg, MsgInternalDefine.Building);
        MsgCenter.GamePlayCenter.AddListener(OnUnitMsg, MsgInternalDefine.Unit);
    }

    private void OnBuildingMsg(MsgBase note)
    {
        if (this == null)
        {
            return;
        }
        MsgBuilding aMsg = note as MsgBuilding;
        if (aMsg != null)
        {
            switch (aMsg.msgType)
            {
                // When the destroyed building is the current command target, its end-effect
                // particles are stopped along with all child systems.
                case MsgBuildingDefine.Destroyed:
                    if (_commandBuilding != null && _commandBuilding == aMsg.msgBody && CommandEndEffect != null)
                    {
                        ParticleSystem ps = CommandEndEffect.GetComponent<ParticleSystem>();
                        if (ps != null && ps.isPlaying)
                            ps.Stop(true);
                    }
                    // While the selecting-skill value is 2 and the hero and troops are still
                    // alive, valid target buildings are marked again. When none can be marked,
                    // selection falls back to this hero.
                    if (currentSelectingSkill == 2 && !IsDead() && !_role.Troops.AllSoldierDead())
                    {
                        // can not select others
                        if (!(markCanBeSelectedBuildings((int) SkillInfo.WantedInputType.destBuilding)))
                        {
                            Level.Instance.unitManager.SetSelType(UnitManager.SelType.Hero, (int)HeroName);
                        }
                        // in case skillDestBuilding not marked
                        if (skillDestBuilding != null)
                        {
                            skillDestBuilding.ShowAttackTargetHint(false);
                        }
                    }
                    // A running command is not redirected here. It is flagged with no soldier
                    // target, and Update carries out the forced attack once navigation is ready.
                    // When no command is running, the stale reference is dropped.
                    if (_skillCommand != null && _skillCommand.IsRun())
                    {
                        _bSkillCommandNeedForceAttack = true;
                        _skillCommandNeedForceAttackSoldier = null;
                    }
                    else
                        _skillCommand = null;
                    break;
            }
        }
    }

    private void OnUnitMsg(MsgBase note)
    {
        if (this == null)
        {
            return;
        }
        MsgUnit aMsg = note as MsgUnit;
        if (aMsg != null)
        {
            switch (aMsg.msgType)
            {
                // A soldier dropped while the command runs is stored as the forced-attack target,
                // which Update then hands to the command.
                case MsgUnitDefine.onDrop:
                    if (aMsg.msgBody != null)
                    {
                        Soldier soldier = aMsg.msgBody as Soldier;
                        if (soldier != null)
                        {
                            if (_skillCommand != null && _skillCommand.IsRun())
                            {
                                _bSkillCommandNeedForceAttack = true;
                                _skillCommandNeedForceAttackSoldier = soldier;
                            }
                            else
                                _skillCommand = null;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Also stops the command end-effect particles, so they do not keep playing after the hero
    /// dies.
    /// </summary>
    protected override void Dead()
    {
        base.Dead();

        StopDestBuildingPs();
    }

    #endregion

    #region Propertys

    protected override string UnitSelectedPathName
    {
        get { return "Plat/tkData/Sprite/heroSelectedPlat"; }
    }

    /// <summary>
    /// This value and the stats below are read from the Swordman property table, using the current
    /// HeroLevel as the key.
    /// </summary>
    public override int Life
    {
        get { return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(HeroLevel).Life; }
    }

    public override int GetLife(int level)
    {
        return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(level).Life;
    }

    public override int HeroTitle
    {
        get { return (int)(CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(HeroLevel).HeroTitle); }
    }

    public override int GetHeroTitle(int level)
    {
        return (int)CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(level).HeroTitle;
    }

    public override int Dps
    {
        get { return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(HeroLevel).Dps; }
    }

    public override int GetDps(int level)
    {
        return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(level).Dps;
    }

    public override float DamagePerAttack
    {
        get { return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(HeroLevel).DamagePerAttack; }
    }

    public override float AttackPerSecond
    {
        get { return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(HeroLevel).AttackPerSecond; }
    }

    /// <summary>
    /// used for levelup
    /// </summary>
    public override int Exp
    {
        get { return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(HeroLevel).Exp; }
    }

    /// <summary>
    /// Levels outside 1..MaxLevel give 0 experience instead of a table lookup; for example, with 10
    /// rows, both GetExp(0) and GetExp(11) return 0.
    /// </summary>
    public override int GetExp(int level)
    {
        if (level <= 0 || level > MaxLevel)
            return 0;

        return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(level).Exp;
    }

    public override int Speed
    {
        get { return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(HeroLevel).Speed; }
    }

    /// <summary>
    /// The maximum level is the number of rows in the Swordman property table, one row per level.
    /// </summary>
    public override int MaxLevel
    {
        get { return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.HeroSwordmanPropertyList.Count; }
    }

    public override AutoGenerate.Type.HeroName HeroName
    {
        get { return AutoGenerate.Type.HeroName.Swordman; }
    }

    // skill
    public override int TotalSkillTypeCount
    {
        // The enum values are 0 and 1, so this evaluates to 1 - 0 + 1 = 2 skill types.
        get { return (int)SillTypeList.command - (int)SillTypeList.energywave + 1; }
    }

    public override float CuringSpeed
    {
        get { return CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(HeroLevel).CuringSpeed; }
    }

    #endregion

    #region Implement Base Function

    /// <summary>
    /// Looks up the recharge time in the table of the chosen skill at the current level; any other
    /// index asserts and returns -1.
    /// </summary>
    public override int GetSkillRechargeTime(int typeIndex)
    {
        switch ((SillTypeList)typeIndex)
        {
            case SillTypeList.energywave:
                return CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.GetPropertyByKeyName(HeroLevel).RechargeTime;
            case SillTypeList.command:
                return CharacterDefineData.Instance.Manager.SwordmanSkillCommandPropertyData.GetPropertyByKeyName(HeroLevel).RechargeTime;
            default:
                DebugLog.Assert(false, "should never goes here");
                return -1;
        }
    }

    /// <summary>
    /// Returns the per-level use count of the chosen skill; any other index asserts and returns -1.
    /// </summary>
    public override int GetSkillMaxvAilableCount(int typeIndex)
    {
        switch ((SillTypeList)typeIndex)
        {
            case SillTypeList.energywave:
                return CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.GetPropertyByKeyName(HeroLevel).Number;
            case SillTypeList.command:
                return CharacterDefineData.Instance.Manager.SwordmanSkillCommandPropertyData.GetPropertyByKeyName(HeroLevel).Number;
            default:
                DebugLog.Assert(false, "should never goes here");
                return -1;
        }
    }

    /// <summary>
    /// Counts rows up to and including the first one whose Number is above 0, so the result is that
    /// 1-based level. With Numbers 0, 0, 1 the result is 3. If no row has a positive Number, the
    /// full row count is returned, and an index outside the two skills returns 0.
    /// </summary>
    public override int GetSkillUnlockLevel(int typeIndex)
    {
        int index = 0;
        switch ((SillTypeList)typeIndex)
        {
            case SillTypeList.energywave:
                foreach (AutoGenerate.Data.SwordmanSkillEnergyWaveProperty energyWaveProperty in
                          CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.SwordmanSkillEnergyWavePropertyList)
                {
                    index++;
                    if (energyWaveProperty.Number > 0)
                        break;
                }
                break;
            case SillTypeList.command:
                foreach (AutoGenerate.Data.SwordmanSkillCommandProperty property in
                          CharacterDefineData.Instance.Manager.SwordmanSkillCommandPropertyData.SwordmanSkillCommandPropertyList)
                {
                    index++;
                    if (property.Number > 0)
                        break;
                }
                break;
        }
        return index;
    }

    /// <summary>
    /// After the energy wave animation, the hero goes back to attacking its previous target,
    /// provided that building still stands. The command skill schedules no follow-up here.
    /// </summary>
    public override void SetSkillAnimCompleteNextDo(bool isAttacking, BuildingBase attackToBuild, BehaviorPlayAnimationOnce behavior)
    {
        switch (_willDoSkillTypeIdx)
        {
            case (int)SillTypeList.energywave:
                // do not take base skill
                if (isAttacking && attackToBuild != null && !attackToBuild.IsDestroyedOrLevel0())
                {
                    behavior.SetNextCommand(controllerHero, (int)ControllerHero.CommandType.AttackTo, attackToBuild, Vector3.zero);
                }
                break;
            case (int)SillTypeList.command:
                break;
        }
    }

    /// <summary>
    /// The base class runs first. The energy wave is then cast toward skillDestPoint. The command
    /// skill is aimed at skillDestBuilding, and any other index returns null.
    /// </summary>
    public override SkillBase ExecuteSkill(int typeIndex)
    {
        base.ExecuteSkill(typeIndex);
        switch ((SillTypeList)typeIndex)
        {
            case SillTypeList.energywave:
                // The hero turns toward the destination, and the animation event delegate is set
                // to the wave's callback, so the wave acts on animation frame events rather than
                // at once.
                this.SetFaceDir(skillDestPoint - this.Position);
                SkillEnergyWave skillWave = new SkillEnergyWave(this, skillDestPoint);
                animatedSprite.animationEventDelegate = skillWave.DoExecCallback;
                _controllerHero.Command((int)ControllerHero.CommandType.PlaySkillAnim);
                AudioManager.Instance.PlayClip("sfx_swordman_skill_1", AudioManager.AudioType.sfx,false,true);
                return skillWave;
            case SillTypeList.command:
                // The delegate is cleared, so a previous energy wave callback cannot fire during
                // the command animation.
                animatedSprite.animationEventDelegate = null;
                _controllerHero.Command((int)ControllerHero.CommandType.PlaySkillAnim2);
                AudioManager.Instance.PlayClip("sfx_swordman_skill_2", AudioManager.AudioType.sfx,false,true);
                // The command runs at once, and its target building is remembered for the destroy
                // handler. The force-attack flag is raised so that the next ready Update redirects
                // the troops with no specific soldier.
                SkillCommand skillCommand = new SkillCommand(this, skillDestBuilding);
                _skillCommand = skillCommand;
                skillCommand.DoExec();
                _commandBuilding = skillDestBuilding;
                _bSkillCommandNeedForceAttack = true;
                _skillCommandNeedForceAttackSoldier = null;
                return skillCommand;
        }
        return null;
    }

    /// <summary>
    /// Does nothing when no end effect is assigned; otherwise it stops the effect's particle
    /// system.
    /// </summary>
    public void StopDestBuildingPs()
    {
        if (CommandEndEffect == null)
            return;
        ParticleSystem ps = CommandEndEffect.GetComponent<ParticleSystem>();
        ps.Stop();
    }

    /// <summary>
    /// Returns the battlefield cooldown of the chosen skill at the current level, widened to long;
    /// any other index gives 0.
    /// </summary>
    protected override long SkillBattleCollDownTotalTime(int index)
    {
        switch ((SillTypeList)index)
        {
            case SillTypeList.energywave:
                return CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.GetPropertyByKeyName(HeroLevel).BattlefieldCoolDown;
            case SillTypeList.command:
                return CharacterDefineData.Instance.Manager.SwordmanSkillCommandPropertyData.GetPropertyByKeyName(HeroLevel).BattlefieldCoolDown;
        }
        return 0;
    }

    /// <summary>
    /// Only the energy wave shows a range indicator, placed at the target position with an XZ range
    /// of 1.
    /// </summary>
    protected override void onMoveToUseSkill(Vector3 pos, int typeIndex)
    {
        if (typeIndex == (int)SillTypeList.energywave)
        {
            getRangeMagic().Show();
            getRangeMagic().SetXZRange(1);
            getRangeMagic().gameObject.transform.position = pos;
        }
    }

    /// <summary>
    /// Maps skill slot 0 to EnergyWave; every other slot maps to Command.
    /// </summary>
    public override int SkillIndexToType(int index)
    {
        if (index == (int)SillTypeList.energywave)
        {
            return (int)AutoGenerate.Type.HeroSkill.EnergyWave;
        }
        else
        {
            return (int)AutoGenerate.Type.HeroSkill.Command;
        }
    }

    private enum SillTypeList
    {
        energywave,
        command
    }

    /// <summary>
    /// Only the Command skill is validated. It needs at least one living soldier dropped by the
    /// attacking role and at least one building on the defending role it can target. Every other
    /// skill passes with no error text.
    /// </summary>
    public override bool OnCheckSelSkill(int skillName, out string errorText)
    {
        errorText = null;
        if (skillName == (int)AutoGenerate.Type.HeroSkill.Command)
        {
            // command, find if there is soldiers
            List<Soldier> dropSoldiers = Level.Instance.AttackRole.Troops.dropedSoldiers;
            if (dropSoldiers == null || dropSoldiers.Count <= 0 || Level.Instance.AttackRole.Troops.AllSoldierDead())
            {
                errorText = Localization.instance.Get("HINT_CLIENT_NO_TROOP_FOR_COMMAND");
                return false;
            }
            int soldierNum = 0;
            foreach (Soldier soldier in dropSoldiers)
            {
                // Only soldiers that are not dead are counted, so a drop list made up entirely of
                // dead soldiers is refused.
                if (!soldier.IsDead())
                    soldierNum++;
            }
            if (soldierNum == 0)
            {
                errorText = Localization.instance.Get("HINT_CLIENT_NO_TROOP_FOR_COMMAND");
                return false;
            }

            // command, find if there is buildings can be attacked
            Level.Instance.DefendRole.GetAllBuilding(buildingList);
            int numDefense = 0;
            int numResource = 0;
            int numWall = 0;
            foreach (BuildingBase building in buildingList)
            {
                // Buildings that are destroyed or at level 0 are skipped, so they never count as
                // command targets.
                if (building.IsDestroyedOrLevel0())
                    continue;
                AutoGenerate.Data.BuildingDefines prop = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((AutoGenerate.Type.BuildingType)building.BuildingType);
                if (prop.Target == AutoGenerate.Type.Favorite.Defense)
                    numDefense++;
                if (prop.Target == AutoGenerate.Type.Favorite.Resource)
                    numResource++;
                if (prop.Target != AutoGenerate.Type.Favorite.Wall)
                    numWall++;
            }
            if (numDefense == 0 && numResource == 0 && numWall == 0)
            {
                errorText = Localization.instance.Get("HINT_CLIENT_NO_TARGET_FOR_COMMAND");
                return false;
            }
            return true;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Calls the base class, then replaces the hint text for the two Swordman skills; any other
    /// skill keeps the base hint. The selected skill type is remembered so Update and the destroy
    /// handler can refer to it.
    /// </summary>
    public override bool OnSelectSkill(SkillInfo info, out string hintText)
    {
        hintText = null;
        base.OnSelectSkill(info, out hintText);
        if (info.heroSkillType == (int)AutoGenerate.Type.HeroSkill.Command)
        {
            hintText = Localization.instance.Get("BATTLE_TIPS_3");
        }
        if (info.heroSkillType == (int)AutoGenerate.Type.HeroSkill.EnergyWave)
        {
            hintText = Localization.instance.Get("BATTLE_TIPS_5");
        }
        currentSelectingSkill = info.heroSkillType;
        return true;
    }

    /// <summary>
    /// Any command other than forced attack or target attack makes every SkillCommand in the skill
    /// update manager give up hero control, including commands that belong to other heroes.
    /// </summary>
    public override void OnNewCommand(ControllerHero.CommandType commandType)
    {
        if (commandType != ControllerHero.CommandType.ForceAttackTo && commandType != ControllerHero.CommandType.AttackTarget)
        {
            foreach (SkillBase skill in Level.Instance.unitManager.skillUpdateManager.GetList())
            {
                if (skill is SkillCommand)
                    (skill as SkillCommand).NowControlHero = false;
            }
        }
    }

    /// <summary>
    /// Once neither Swordman skill selection is active, the selection is cleared to -1.
    /// </summary>
    public override void Update(float dt)
    {
        base.Update (dt);
        if (currentSelectingSkill > 0 && !Level.Instance.unitManager.skillUpdateManager.IsSelectOn(UnitManager.SelType.HeroSkill, (int)AutoGenerate.Type.HeroSkill.EnergyWave)
            && !Level.Instance.unitManager.skillUpdateManager.IsSelectOn(UnitManager.SelType.HeroSkill, (int)AutoGenerate.Type.HeroSkill.Command))
        {
            currentSelectingSkill = -1;
        }
        // A pending forced attack waits, across frames if needed, until wall-linked building
        // updates have finished and the nav mesh separation is complete. Then it is delivered to a
        // running command, or dropped, and the flag is cleared.
        if (_bSkillCommandNeedForceAttack && !Level.Instance.gameScene.bUpdateWallLinkedBuilding && Level.Instance.gameScene.GetNavMesh() != null
            && Level.Instance.gameScene.GetNavMesh().IsSeparationPolyComplete())
        {
            if (_skillCommand != null && _skillCommand.IsRun())
            {
                _skillCommand.ForceAttack(_skillCommandNeedForceAttackSoldier);
            }
            else
                _skillCommand = null;
            _bSkillCommandNeedForceAttack = false;
            _skillCommandNeedForceAttackSoldier = null;
        }
    }

    #endregion

    #region Fields

    /// <summary>
    /// Particle effect on the command target. It is not set in this class, so the methods that use
    /// it check it for null first.
    /// </summary>
    public GameObject CommandEndEffect;
    /// <summary>
    /// The building targeted by the last command skill, compared against destroyed-building
    /// messages.
    /// </summary>
    private BuildingBase _commandBuilding;
    private SkillCommand _skillCommand;
    private bool _bSkillCommandNeedForceAttack = false;
    private Soldier _skillCommandNeedForceAttackSoldier;

    /// <summary>
    /// -1 means no skill is being selected; otherwise it holds the heroSkillType passed to
    /// OnSelectSkill.
    /// </summary>
    private int currentSelectingSkill = -1;
    #endregion
}
#endregion

#region skill manager

/// <summary>
/// 英雄容器类 通过 MonoBehaviour 实现
/// 为所有英雄提供容器
/// </summary>
class HeroUpdateManager : MonoBehaviour
{
    #region Public Methods

    public HeroUpdateManager()
    {
    }

    // 单例
    public static HeroUpdateManager getInstance()
    {
        // The object is created again whenever the holder GameObject or the component is null. A
        // fresh instance starts with an empty list, so heroes registered before are lost.
        if (_obj == null || instance == null)
        {
            _obj = new GameObject();
            instance = _obj.AddComponent<HeroUpdateManager>();
        }
        return instance;
    }

    /// <summary>
    /// 注册英雄
    /// </summary>
    /// <param name="hero"> hero </param>
    public static void registInupdateManager(HeroBase hero)
    {
        // Appends without checking for duplicates; GetHeroByInfo and the summon loop then see
        // every entry.
        getInstance().heroList.Add(hero);
    }

    public static ArrayList getHeroList()
    {
        return getInstance().heroList;
    }

    /// <summary>
    /// Returns the first registered hero whose name value equals the info's HeroName, or null if
    /// none matches.
    /// </summary>
    public static HeroBase GetHeroByInfo(HeroInfo info)
    {
        foreach (HeroBase heroBase in getInstance().heroList)
        {
            if ((int) heroBase.HeroName == info.HeroName)
                return heroBase;
        }

        return null;
    }

    public static void Clear()
    {
        getInstance().heroList.Clear();
    }

    #endregion

    #region Fields

    /// <summary>
    /// An untyped ArrayList, so callers iterate it with explicit HeroBase casts, as the foreach
    /// loops here do.
    /// </summary>
    private readonly ArrayList heroList = new ArrayList();
    private static GameObject _obj = null;
    static HeroUpdateManager instance = null;

    #endregion
}
#endregion

#region skill base

/// <summary>
/// 御用基类，不要直接实例化
/// </summary>
abstract class SkillBase
{
    public HeroBase sourceHero;
    /// <summary>
    /// A new skill counts as momentary unless a subclass changes this.
    /// </summary>
    public SkillDurationType DurationType = SkillDurationType.momentary;
    public enum SkillDurationType
    {
        animation,
        adjustedTime,
        momentary,
    }

    /// <summary>
    /// Every skill registers with the level's skill update manager as soon as it is constructed, so
    /// the level must exist first. Subclasses must call Destory to unregister.
    /// </summary>
    public SkillBase(HeroBase source)
    {
        this.sourceHero = source;
        Level.Instance.unitManager.skillUpdateManager.registInupdateManager(this);
    }

    /// <summary>
    /// Empty by default. HeroSwordman binds this to the sprite's animation events, so subclasses
    /// that override it act on particular animation frames.
    /// </summary>
    public virtual void DoExecCallback(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip,
                                       tk2dSpriteAnimationFrame frame, int frameNum)
    {
    }

    public virtual void Update(float dt)
    {
    }

    public virtual void OnGizmos()
    {
    }

    protected virtual void Destory()
    {
        Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);
    }
}

#endregion

#region skill info
class SkillInfo
{
    #region enum

    /// <summary>
    /// 0.不需要触发选中英雄状态 1.需要触发选中英雄状态
    /// </summary>
    public enum GetHeroSellectionType
    {
        NoAfterSkill,
        YesAfterSkill,
    }

    public enum WantedInputType
    {
        none,
        destPoint,
        destGroundPoint,
        destBuilding,
        destPointWithCallBack,
        DestDefenseBuilding,
    }
    #endregion

    #region Fields

    /// <summary>
    /// Kind of target the player must choose before the skill fires; none means it casts at once.
    /// </summary>
    public WantedInputType inputType;
    public GetHeroSellectionType sellectionType;
    public bool isReady = true; // 技能是不是冷却好了
    public int heroSkillType;
    public float range; //需要目标输入的情况下的距离范围
    /// <summary>
    /// Per-battle use limit from the property table; fill also resets the available count to this
    /// value.
    /// </summary>
    public int skillMaxCount;
    public int skillAvailableCount;
    public int damage;
    public int battleCD;

    #endregion

    public SkillInfo()
    {
    }

    /// <summary>
    /// Fills every field for one hero skill at a given level. Ninja picks its second skill by
    /// skillIndex 1; the other heroes pick their first skill by skillIndex 0, and any other value
    /// gives the second skill. A hero name without a case changes only heroSkillType and
    /// skillAvailableCount.
    /// </summary>
    public void fill(int name, int skillIndex, int heroLevel)
    {
        AutoGenerate.Type.HeroName heroName = (AutoGenerate.Type.HeroName)name;
        DebugLog.Log("name " + name + ", skillIndex " + skillIndex + ", heroLevel " + heroLevel);

        // 为了多技能方便，所以用index而不课直接枚举
        heroSkillType = (int)Enum.Parse(typeof (AutoGenerate.Type.HeroSkill),
                                           CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(heroName).HeroSkills[skillIndex],
                                           true);
        switch (heroName)
        {
            case AutoGenerate.Type.HeroName.Ninja:
                damage = 0;
                if (skillIndex == 1)
                {
                    // -1 marks a skill with no target distance, which goes with the none input
                    // type.
                    range = (float) -1;
                    inputType = WantedInputType.none;
                    AutoGenerate.Data.NinjaSkillRefractionProperty skillInfo_hide =
                        CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.GetPropertyByKeyName(
                            heroLevel);
                    skillMaxCount = skillInfo_hide.Number;
                    sellectionType = GetHeroSellectionType.NoAfterSkill;
                    battleCD = skillInfo_hide.BattlefieldCoolDown;
                }
                else
                {
                    AutoGenerate.Data.NinjaSkillWarpProperty skillInfo_Warp = CharacterDefineData.Instance.Manager.NinjaSkillWarpPropertyData.GetPropertyByKeyName(heroLevel);
                    range = skillInfo_Warp.WarpDistance;
                    inputType = WantedInputType.destPoint;
                    skillMaxCount = CharacterDefineData.Instance.Manager.NinjaSkillWarpPropertyData.GetPropertyByKeyName(heroLevel).Number;
                    sellectionType = GetHeroSellectionType.YesAfterSkill;
                    battleCD = skillInfo_Warp.BattlefieldCoolDown;
                }
                break;
            case AutoGenerate.Type.HeroName.Mage:
                if (skillIndex == 0)
                {
                    AutoGenerate.Data.MageSkillFrostProperty skillInfo_frost =
                        CharacterDefineData.Instance.Manager.MageSkillFrostPropertyData.GetPropertyByKeyName(heroLevel);
                    range = skillInfo_frost.CastDistance;
                    battleCD = skillInfo_frost.BattlefieldCoolDown;
                    damage = 0;
                    skillMaxCount =
                        CharacterDefineData.Instance.Manager.MageSkillFrostPropertyData.GetPropertyByKeyName(heroLevel).
                            Number;
                    inputType = WantedInputType.DestDefenseBuilding;
                    sellectionType = GetHeroSellectionType.YesAfterSkill;
                }
                else
                {
                    AutoGenerate.Data.MageSkillBlizzardProperty skillInfo_blizzard =
                        CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(
                            heroLevel);
                    range = skillInfo_blizzard.CastDistance;
                    damage = skillInfo_blizzard.DamagePerWave;
                    battleCD = skillInfo_blizzard.BattlefieldCoolDown;
                    skillMaxCount = CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(heroLevel).Number;
                    inputType = WantedInputType.destPoint;
                    sellectionType = GetHeroSellectionType.YesAfterSkill;
                }
                break;
            case AutoGenerate.Type.HeroName.Swordman:
                if (skillIndex == 0)
                {
                    AutoGenerate.Data.SwordmanSkillEnergyWaveProperty skillInfo_EnergyWave = CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.GetPropertyByKeyName(heroLevel);
                    range = skillInfo_EnergyWave.AttackDistance;
                    damage = skillInfo_EnergyWave.Damage;
                    battleCD = skillInfo_EnergyWave.BattlefieldCoolDown;
                    skillMaxCount = CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.GetPropertyByKeyName(heroLevel).Number;
                    inputType = WantedInputType.destPoint;
                    sellectionType = GetHeroSellectionType.YesAfterSkill;
                }
                else
                {
                    AutoGenerate.Data.SwordmanSkillCommandProperty skillInfo_Command = CharacterDefineData.Instance.Manager.SwordmanSkillCommandPropertyData.GetPropertyByKeyName(heroLevel);
                    range = skillInfo_Command.CastDistance;
                    damage = 0;
                    battleCD = skillInfo_Command.BattlefieldCoolDown;
                    skillMaxCount = CharacterDefineData.Instance.Manager.SwordmanSkillCommandPropertyData.GetPropertyByKeyName(heroLevel).Number;
                    inputType = WantedInputType.destBuilding;
                    sellectionType = GetHeroSellectionType.YesAfterSkill;
                }
                break;
            case AutoGenerate.Type.HeroName.Priest:
                if (skillIndex == 0)
                {
                    range = -1;
                    damage = 0;
                    AutoGenerate.Data.PriestSkillGuardianProperty skillInfo_Guardian = CharacterDefineData.Instance.Manager.PriestSkillGuardianPropertyData.GetPropertyByKeyName(heroLevel);
                    battleCD = skillInfo_Guardian.BattlefieldCoolDown;
                    inputType = WantedInputType.none;
                    skillMaxCount = skillInfo_Guardian.Number;
                    sellectionType = GetHeroSellectionType.NoAfterSkill;
                }
                else
                {
                    AutoGenerate.Data.PriestSkillTeleportProperty skillInfo_Teleport =
                        CharacterDefineData.Instance.Manager.PriestSkillTeleportPropertyData.GetPropertyByKeyName(
                            heroLevel);
                    range = skillInfo_Teleport.DeployRange;
                    battleCD = skillInfo_Teleport.BattlefieldCoolDown;
                    damage = 0;
                    skillMaxCount = CharacterDefineData.Instance.Manager.PriestSkillTeleportPropertyData.GetPropertyByKeyName(heroLevel).Number;
                    inputType = WantedInputType.destPointWithCallBack;
                    sellectionType = GetHeroSellectionType.NoAfterSkill; // 放弃升起来
                }
                break;
        }

        // Runs after the switch, so every fill leaves the skill with all of its uses available.
        skillAvailableCount = skillMaxCount;
    }

    /// <summary>
    /// Parses the configured skill name the same way fill does, but returns the enum value instead
    /// of storing an int.
    /// </summary>
    public static AutoGenerate.Type.HeroSkill HeroSkill(AutoGenerate.Type.HeroName heroName, int skillIndex)
    {
        return
            (AutoGenerate.Type.HeroSkill)
            Enum.Parse(typeof (AutoGenerate.Type.HeroSkill),
                          CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(heroName).
                              HeroSkills[skillIndex],
                          true);
    }
}
#endregion
