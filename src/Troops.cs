/*
 * Keeps one side's battle forces: the per-type soldier stock built from a battle report or troop
 * list, an optional hero with two skill slots and equipment, and a clan reinforcement list. The
 * drop methods turn that stock into live units held in dropedSoldiers and dropedHero, while
 * per-type counters record what went out so GetDropedSoliderNums can report it. Reset rebuilds the
 * stock from the stored troop infos before a fight. Scripted drop events are queued by
 * DropAllSoldiersAttackBuilding or DropAllSoldiersReinforce and then spawned one soldier per
 * interval by UpdateDropEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using AutoGenerate.Data;
using AutoGenerate.Type;
using UnityEngine;
using Replays;
using Random = Replays.Random;

class Troops
{
    /// <summary>
    /// One entry per deployable type in input order; its indices line up with _dropedSoldierNums,
    /// which every init path fills in step.
    /// </summary>
    private readonly List<DropedTroopInfo> _troopInfos = new List<DropedTroopInfo>();
    /// <summary>
    /// Stock keyed by soldier type; if a type appears twice in the input, the later entry
    /// overwrites the earlier one here, while _troopInfos keeps both.
    /// </summary>
    private readonly Dictionary<int, TroopSoldiers> _troopSoldiersMap = new Dictionary<int, TroopSoldiers>();
    /// <summary>
    /// Number deployed from each _troopInfos entry, at the same index.
    /// </summary>
    private readonly List<int> _dropedSoldierNums = new List<int>();
    /// <summary>
    /// Every soldier placed in battle, including clan and event drops; dead ones stay until
    /// ClearDeadedSoldier removes them.
    /// </summary>
    public readonly List<Soldier> dropedSoldiers = new List<Soldier>();
    //被摧毁建筑物
    private readonly List<BuildingType> _hasDestroyedBuilding = new List<BuildingType>();
    private readonly Role _role;

    private HeroInfo _heroInfo;
    private EquipmentInfo _equipmentInfo;
    private SkillInfo[] _skillInfos;

    private bool _bFirstDrop;

    /// <summary>
    /// Backing bytes for _dropedSoldierCount, encoded by BufferBite; null reads as zero.
    /// </summary>
    private byte[] _dropedSoldierCountBytes;

    /// <summary>
    /// Clan reinforcements, or null when there are none or once DropClanTask has spawned them.
    /// </summary>
    private List<DropedTroopInfo> _clanTroopInfos;

    public HeroBase dropedHero;

    /// <summary>
    /// Set by DropClan and never cleared in this class, so a clan drop can happen at most once per
    /// Troops object.
    /// </summary>
    private bool _startDropClan;
    private float _dropClanTimer;
    private Vector3 _dropClanPos;

    /// <summary>
    /// State for a scripted drop event, written by DropAllSoldiersEvent and consumed by
    /// UpdateDropEvent.
    /// </summary>
    private bool _bDropEvent;
    private List<int> _dropEventSoldierTypes;
    private List<int> _dropEventSoldiersNum;
    private int _dropEventCurSoldierIdx;
    private float _dropSoldierEventInterval;
    private ControllerSoldier.CommandType _dropSoldierCmd;
    private Vector3 _dropDoldierPos;
    private float _dropEventTimer;
    public Troops(Role role)
    {
        _role = role;
        _bFirstDrop = false;
        _clanTroopInfos = null;
    }

    /// <summary>
    /// Counts player drops and clan drops; soldiers spawned by drop events are not added.
    /// </summary>
    private int _dropedSoldierCount
    {
        get { return _dropedSoldierCountBytes == null ? 0 : BufferBite.DebiteInt(_dropedSoldierCountBytes); }
        set { _dropedSoldierCountBytes = BufferBite.Bite(value); }
    }
    /// <summary>
    /// 初始化兵种信息,通过战报
    /// </summary>
    /// <param name="battleReport"></param>
    /// <param name="clanTroopList"></param>
    public void InitTroops(BattleReport battleReport, List<DropedTroopInfo> clanTroopList)
    {
        _clanTroopInfos = null;
        // An empty clan list is stored as null, so DropClan and HasTroopCanDroop treat it as no
        // reinforcements.
        if (clanTroopList != null && clanTroopList.Count > 0)
        {
            _clanTroopInfos = clanTroopList;
        }
        _troopInfos.Clear();
        _dropedSoldierNums.Clear();
        // Unlike InitSoldierTroops, entries with a zero count are kept here and get a stock entry
        // of 0.
        for (int i = 0; i < battleReport.dropedTroopInfo.Count; i++)
        {
            _troopInfos.Add(battleReport.dropedTroopInfo[i]);
            TroopSoldiers troop = new TroopSoldiers();
            troop.soldierType = battleReport.dropedTroopInfo[i].type;
            troop.soldierNum = battleReport.dropedTroopInfo[i].number;
            troop.lv = battleReport.dropedTroopInfo[i].lv;
            troop.role = _role;
            _troopSoldiersMap[troop.soldierType] = troop;
            _dropedSoldierNums.Add(0);
        }
        _dropedSoldierCount = 0;
    }

    /// <summary>
    /// 只初始化士兵兵种信息
    /// </summary>
    /// <param name="dropedTroopInfos"></param>
    /// <param name="clanTroopInfos"></param>
    public void InitSoldierTroops(List<DropedTroopInfo> dropedTroopInfos, List<DropedTroopInfo> clanTroopInfos)
    {
        _clanTroopInfos = null;
        if (clanTroopInfos != null && clanTroopInfos.Count > 0)
        {
            _clanTroopInfos = clanTroopInfos;
        }
        _troopInfos.Clear();
        _dropedSoldierNums.Clear();
        for (int i = 0; i < dropedTroopInfos.Count; i++)
        {
            // Zero-count entries are skipped completely, so they appear in neither _troopInfos nor
            // the stock map.
            if (dropedTroopInfos[i].number == 0)
            {
                continue;
            }
            _troopInfos.Add(dropedTroopInfos[i]);
            TroopSoldiers troop = new TroopSoldiers();
            troop.soldierType = dropedTroopInfos[i].type;
            troop.soldierNum = dropedTroopInfos[i].number;
            troop.lv = dropedTroopInfos[i].lv;
            troop.role = _role;
            _troopSoldiersMap[dropedTroopInfos[i].type] = troop;
            _dropedSoldierNums.Add(0);
        }
        _dropedSoldierCount = 0;
    }

    /// <summary>
    /// 预加载
    /// </summary>
    public void PreLoad()
    {
        // Loads assets for each own troop type, each clan type and the hero if one is set; a type
        // that is listed twice is passed to the loader twice.
        foreach (DropedTroopInfo trroopInfo in _troopInfos)
        {
            //预加载 troop的特效
            Soldier.PreLoadFromFile(trroopInfo.type);
        }
        if (_clanTroopInfos != null)
        {
            foreach (DropedTroopInfo clanTroopInfo in _clanTroopInfos)
            {
                Soldier.PreLoadFromFile(clanTroopInfo.type);
            }
        }
        if (_heroInfo != null)
        {
            HeroBase.PreLoadFromFile(_heroInfo.HeroName);
        }
    }
    /// <summary>
    /// 准备战斗
    /// </summary>
    public void Reset()
    {
        // Discards everything dropped in an earlier run and rebuilds stock from _troopInfos; the
        // clan list and destroyed buildings are left untouched.
        _troopSoldiersMap.Clear();
        _dropedSoldierNums.Clear();
        dropedSoldiers.Clear();
        HeroUpdateManager.Clear();
        dropedHero = null;
        if (_heroInfo != null)
        {
            // New skill slots are built from the stored hero so skill counts start fresh.
            InitSkillInfo(_heroInfo);
        }
        for (int i = 0; i < _troopInfos.Count; i++)
        {
            // A zero-count type still gets a counter slot, which keeps indices aligned with
            // _troopInfos, but gets no stock entry, so HasSoldier is false for it.
            if (_troopInfos[i].number == 0)
            {
                _dropedSoldierNums.Add(0);
                continue;
            }
            TroopSoldiers troop = new TroopSoldiers();
            troop.soldierType = _troopInfos[i].type;
            troop.soldierNum = _troopInfos[i].number;
            troop.lv = _troopInfos[i].lv;
            troop.role = _role;
            _troopSoldiersMap[_troopInfos[i].type] = troop;
            _dropedSoldierNums.Add(0);
        }
        _dropedSoldierCount = 0;
    }

    /// <summary>
    /// 初始化英雄信息,通过英雄信息
    /// </summary>
    /// <param name="info"></param>
    public void InitHeroInfo(HeroInfo info)
    {
        // A null hero leaves any hero data set earlier in place.
        if (info == null)
        {
            return;
        }

        _heroInfo = new HeroInfo();
        _heroInfo.HeroName = info.HeroName;
        info.copyTo(_heroInfo);
        InitSkillInfo(_heroInfo);

        // Equipment is looked up in the owning role's inventory at the hero's equipment index.
        _equipmentInfo = _role.InvetoryManager.GetEquipmentInfo(_heroInfo.EquipmentIndex);
    }

    /// <summary>
    /// 通过英雄信息和装备信息进行初始化
    /// </summary>
    /// <param name="info"></param>
    /// <param name="equipmentInfo"></param>
    public void InitHeroInfo(HeroInfo info, EquipmentInfo equipmentInfo)
    {
        // Unlike the other overload, info must not be null, because its HeroName is read at once.
        _heroInfo = new HeroInfo();
        _heroInfo.HeroName = info.HeroName;
        info.copyTo(_heroInfo);
        InitSkillInfo(_heroInfo);

        _equipmentInfo = equipmentInfo;
    }

    /// <summary>
    /// 初始化技能信息
    /// </summary>
    /// <param name="attackHeroInfo"></param>
    private void InitSkillInfo(HeroInfo attackHeroInfo)
    {
        // Always builds exactly two slots, filled for skill indices 0 and 1 at the hero's level;
        // GetUsedSkillNum, GetSkillInfos and DropSkill rely on this length.
        _skillInfos = new SkillInfo[2];
        for (int i = 0; i < _skillInfos.Length; ++i)
        {
            _skillInfos[i] = new SkillInfo();
        }
        _skillInfos[0].fill(attackHeroInfo.HeroName, 0, attackHeroInfo.Level);
        _skillInfos[1].fill(attackHeroInfo.HeroName, 1, attackHeroInfo.Level);
    }

    /// <summary>
    /// 获得某一技能使用的次数
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public int GetUsedSkillNum(int idx)
    {
        // Returns 0 until the hero is on the field; for example, a SkillCount0 of 3 with 1 still
        // available gives 2 used.
        if (_heroInfo == null || dropedHero == null || idx < 0 || idx >= 2) return 0;
        int curCount = dropedHero.GetSkillAvailableCount(idx);
        return idx == 0 ? _heroInfo.SkillCount0 - curCount : _heroInfo.SkillCount1 - curCount;
    }
    /// <summary>
    /// 部队是否都死了
    /// </summary>
    /// <returns></returns>
    public bool AllTroopsDead()
    {
        // A living hero keeps the side in play, and a dead hero only stops counting once its death
        // animation has ended.
        if (dropedHero != null && !dropedHero.isDeadInTroop)
        {
            return false;
        }
        if (dropedHero != null && dropedHero.isDeadInTroop)
        {
            if ((dropedHero.controllerHero.GetBehavior(typeof(BehaviorDeath)) as BehaviorDeath).IsAnimEnd() == false)
            {
                return false;
            }
        }
        // Only dropped soldiers are checked, so with no hero dropped and an empty list this
        // returns true whatever stock is still undeployed.
        foreach (Soldier soldier in dropedSoldiers)
        {
            if (!soldier.IsDead())
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 兵种是否都死了
    /// </summary>
    /// <returns></returns>
    public bool AllSoldierDead()
    {
        foreach (Soldier soldier in dropedSoldiers)
        {
            if (!soldier.IsDead())
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 清理死亡的兵
    /// </summary>
    public void ClearDeadedSoldier()
    {
        for (int i = 0; i < dropedSoldiers.Count; i++)
        {
            if (dropedSoldiers[i].IsDead())
            {
                dropedSoldiers[i].Dismantle();
                // Stepping i back after RemoveAt makes the loop check the element that has shifted
                // into slot i.
                dropedSoldiers.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// 清除部队
    /// </summary>
    public void ClearTroops()
    {
        //清除已经投放的兵种
        for (int i = 0; i < dropedSoldiers.Count; i++)
        {
            if (!dropedSoldiers[i].IsDead())
            {
                // Living soldiers are killed with false passed, but they stay in dropedSoldiers;
                // the hero is only hidden, not cleared.
                dropedSoldiers[i].Kill(false);
            }
        }

        if (dropedHero != null)
        {
            dropedHero.SetVisiable(false);
        }

        Level.Instance.unitManager.ClearBullet();
    }

    /// <summary>
    /// 部队中是否还有可投放的兵种
    /// </summary>
    /// <returns></returns>
    public bool HasTroopCanDroop()
    {
        // A hero that has not been dropped yet counts as something left to deploy.
        if (_heroInfo != null && dropedHero == null)
        {
            return true;
        }
        if (dropedHero != null && dropedHero.HP > 0)
        {
            // These counts are only as fresh as the last GetSkillInfos call, which is where they
            // get copied from the hero.
            foreach (SkillInfo skillInfo in _skillInfos)
            {
                if (skillInfo.skillAvailableCount > 0)
                {
                    return true;
                }
            }
        }
        foreach (KeyValuePair<int, TroopSoldiers> troops in _troopSoldiersMap)
        {
            if (troops.Value.soldierNum > 0)
            {
                return true;
            }
        }
        // Any pending clan list counts, even one whose entries hold zero soldiers.
        if (_clanTroopInfos != null) return true; //氏族增援
        return false;
    }

    /// <summary>
    /// 增加被摧毁的建筑物
    /// </summary>
    /// <param name="buildingType"></param>
    public void AddDestroyedBuilding(BuildingType buildingType)
    {
        _hasDestroyedBuilding.Add(buildingType);
    }

    /// <summary>
    /// 获得被摧毁的建筑物
    /// </summary>
    /// <returns></returns>
    public List<BuildingType> GetDestroyedBuildings()
    {
        // Returns the list itself, so callers see later additions and can change it.
        return _hasDestroyedBuilding;
    }

    public bool HasDropedInBattle()
    {
        return dropedHero != null || dropedSoldiers.Count > 0;
    }

    public List<DropedTroopInfo> GetTroopInfos() { return _troopInfos; }

    public List<DropedTroopInfo> GetClanTroopInfos() { return _clanTroopInfos; }
    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a type that is not in stock; check
    /// HasSoldier first.
    /// </summary>
    public int GetSoldierNum(int soldierType) { return _troopSoldiersMap[soldierType].soldierNum; }
    /// <summary>
    /// Includes clan drops but not event drops.
    /// </summary>
    public int GetDropedSoldierNum() { return _dropedSoldierCount; }
    public bool HasSoldier(int soldierType) { return _troopSoldiersMap.ContainsKey(soldierType); }
    public HeroInfo GetHeroInfo() { return _heroInfo; }
    public EquipmentInfo GetEquipmentInfo() { return _equipmentInfo; }

    public SkillInfo[] GetSkillInfos()
    {
        // With the hero on the field, counts come from it; before that, from the hero info's
        // starting counts; with neither, the array is returned unchanged, and it is null if no
        // hero was ever set.
        if (dropedHero != null)
        {
            for (int i = 0; i < _skillInfos.Length; ++i)
            {
                _skillInfos[i].skillAvailableCount = dropedHero.GetSkillAvailableCount(i);
            }
        }
        else if (_heroInfo != null)
        {
            _skillInfos[0].skillAvailableCount = _heroInfo.SkillCount0;
            _skillInfos[1].skillAvailableCount = _heroInfo.SkillCount1;
        }
        return _skillInfos;
    }
    /// <summary>
    /// Matches on heroSkillType, not on slot index; returns null when no slot matches.
    /// </summary>
    public SkillInfo GetSkillInfo(int skillType)
    {
        for (int i = 0; i < _skillInfos.Length; ++i)
        {
            if (_skillInfos[i].heroSkillType == skillType)
            {
                return _skillInfos[i];
            }
        }
        return null;
    }
    private void SetFirstDrop()
    {
        // Swaps the pre-fight music for the looping fight track; the flag limits this to the first
        // soldier or hero drop, and clan drops do not trigger it.
        _bFirstDrop = true;
        AudioManager.Instance.StopClip("bg_pre_fight");
        AudioManager.Instance.PlayClip("bg_fight", AudioManager.AudioType.bg, true);
    }
    
    /// <summary>
    /// 投放一个兵
    /// </summary>
    /// <param name="soldierType"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Soldier DropASoldier(int soldierType, Vector3 pos)
    {
        // An unknown type returns null silently, while a type that has run out also shows an
        // on-screen hint.
        if (!_troopSoldiersMap.ContainsKey(soldierType))
        {
            return null;
        }
        if (_troopSoldiersMap[soldierType].soldierNum <= 0)
        {
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_COMBAT_DEPLOY_ALL"), LeTextAnimatorManager.Red);
            return null;
        }
        // CreateSoldier takes one from the type's stock.
        Soldier soldier = _troopSoldiersMap[soldierType].CreateSoldier(pos);
        if (soldier != null)
        {
            if (!_bFirstDrop)
            {
                SetFirstDrop();
            }

            // 防止重叠
            Vector3 dir = Quaternion.Euler(new Vector3(0f, Random.Range(-180f, 180f), 0f)) * Vector3.forward;
            // Pushes the soldier up to 2.5 units in a random horizontal direction, using
            // Replays.Random through the alias, so soldiers dropped on one spot spread out.
            soldier.SetPositionImmediate(soldier.Position + dir * Random.Range(0f, 2.5f));
            
            dropedSoldiers.Add(soldier);
            // The counter slot is found by type, so if a type is listed twice only the first
            // entry's counter grows.
            int idx = _troopInfos.FindIndex(tmp => tmp.type == soldierType);
            if (idx >= 0)
            {
                _dropedSoldierNums[idx]++;
            }
            _dropedSoldierCount++;
            // The same type is also taken out of the role's camp.
            _role.CampManager.RemoveSoldier(soldierType);

            //设置掉落
            soldier.SetDrop(new Vector3(-30f, 45f, 0f), 6f, 0.15f);
            soldier.PlayPreLoadFx(FxPool.PreLoadFxName.dropSoldier, 0);

            AudioManager.Instance.PlayClip("sfx_" + soldier.UnitName.ToLower() + "_deployed", AudioManager.AudioType.sfx);
            // Soldier type 4 also gets a medium camera shake.
            if (soldier.soldierType == 4)
            {
                CameraShakeManager.Instance.playShake(CameraShakeManager.ShakeLevel.medium, 1f, 5);
            }
        }
        return soldier;
    }

    /// <summary>
    /// 投放氏族部队
    /// </summary>
    public bool DropClan(Vector3 pos)
    {
        // Refuses when a clan drop has already started or when there is no clan list; it returns
        // true only when a drop actually begins.
        if (_startDropClan || _clanTroopInfos == null)
        {
            return false;
        }
        _startDropClan = true;
        _dropClanPos = pos;

        //标记Ui状态
        var attackViewInterface = Level.Instance.interfaceView as AttackViewInterface;
        if (attackViewInterface != null) attackViewInterface.IsClanDroped = true;
        // Spawning runs as a coroutine on the level object, so this returns before any clan
        // soldier exists.
        Level.Instance.StartCoroutine(DropClanTask());
        return true;
    }

    private IEnumerator DropClanTask()
    {
        foreach (var dropedTroopInfo in _clanTroopInfos)
        {
            for (int i = 0; i < dropedTroopInfo.number; i++)
            {
                // Each clan soldier uses its own entry's type and level, and none of them touch
                // the stock map or the per-type counters.
                var soldier = SoldierFactory.CreateTroop(_role, _dropClanPos, dropedTroopInfo.type, dropedTroopInfo.lv);
                soldier.SetVisiable(true);
                //设置掉落
                soldier.SetDrop(new Vector3(-30f, 45f, 0f), 6f, 0.15f);
                soldier.PlayPreLoadFx(FxPool.PreLoadFxName.dropSoldier, 0);
                // 防止重叠
                Vector3 dir = Quaternion.Euler(new Vector3(0f, Random.Range(-180f, 180f), 0f)) * Vector3.forward;
                soldier.SetPositionImmediate(soldier.Position + dir * Random.Range(0f, 2.5f));

                _dropedSoldierCount++;
                dropedSoldiers.Add(soldier);

                // Clan soldiers are ordered to attack at once and announced with an onDrop
                // message.
                soldier.AttackTarget();
                MsgCenter.GamePlayCenter.SendMsg(new MsgUnit(MsgUnitDefine.onDrop, soldier));
                // One soldier every 0.05 seconds, so 10 clan soldiers take about half a second to
                // arrive.
                yield return new WaitForSeconds(0.05f);
            }
        }
        // Clearing the list once all are spawned makes HasTroopCanDroop stop counting clan troops.
        _clanTroopInfos = null;


    }

    public bool IsDropEvent() { return _bDropEvent; }
    public void DropAllSoldiersAttackBuilding(List<int> soldierTypes, List<int> soldiersNum, float IntervalTime, Vector3 pos)
    {
        DropAllSoldiersEvent(soldierTypes, soldiersNum, IntervalTime, pos, ControllerSoldier.CommandType.AutoAttackTarget);
    }
    public void DropAllSoldiersReinforce(List<int> soldierTypes, List<int> soldiersNum, float IntervalTime, Vector3 pos)
    {
        DropAllSoldiersEvent(soldierTypes, soldiersNum, IntervalTime, pos, ControllerSoldier.CommandType.Move2Camp);
    }
    private void DropAllSoldiersEvent(List<int> soldierTypes, List<int> soldiersNum, float IntervalTime, Vector3 pos, ControllerSoldier.CommandType cmd)
    {
        // Keeps the caller's lists themselves; UpdateDropEvent decrements soldiersNum in place, so
        // the caller's counts fall to zero.
        _dropEventSoldierTypes = soldierTypes;
        _dropEventSoldiersNum = soldiersNum;
        _dropSoldierEventInterval = IntervalTime;
        _dropSoldierCmd = cmd;
        _dropDoldierPos = pos;
        // The drop point is flattened to height 0.
        _dropDoldierPos.y = 0;
        _dropEventTimer = 0f;
        _dropEventCurSoldierIdx = 0;
        // A null or empty type list does not start an event.
        if (_dropEventSoldierTypes != null && _dropEventSoldierTypes.Count > 0) _bDropEvent = true;
    }

    public void UpdateDropEvent(float dt)
    {
        if (!_bDropEvent) return;

        // The timer starts at 0, so the first soldier appears on the next update. With an interval
        // of 0.5 and dt of 0.2 the timer runs 0.5, 0.3, 0.1, -0.1, so the next spawn comes on the
        // fourth update.
        if (_dropEventTimer > 0f)
        {
            _dropEventTimer -= dt;
        }
        if (_dropEventTimer <= 0f)
        {
            _dropEventTimer = _dropSoldierEventInterval;
            // The event ends once every type index has been passed.
            if (_dropEventCurSoldierIdx >= _dropEventSoldiersNum.Count)
            {
                _bDropEvent = false;
                return;
            }
            // When the current type is used up, it moves on to the next type within the same tick
            // instead of waiting another interval.
            if (_dropEventSoldiersNum[_dropEventCurSoldierIdx] <= 0)
            {
                ++_dropEventCurSoldierIdx;
                if (_dropEventCurSoldierIdx >= _dropEventSoldiersNum.Count)
                {
                    _bDropEvent = false;
                    return;
                }
            }
            int soldierType = _dropEventSoldierTypes[_dropEventCurSoldierIdx];
            _dropEventSoldiersNum[_dropEventCurSoldierIdx]--;

            // Event soldiers are made without a level argument and leave the stock, counters and
            // _dropedSoldierCount unchanged.
            Soldier soldier = SoldierFactory.CreateTroop(_role, _dropDoldierPos, soldierType);
            soldier.SetVisiable(true);
            //设置掉落
            soldier.SetDrop(new Vector3(-30f, 45f, 0f), 6f, 0.15f);
            soldier.PlayPreLoadFx(FxPool.PreLoadFxName.dropSoldier, 0);
            // 防止重叠
            Vector3 dir = Quaternion.Euler(new Vector3(0f, Random.Range(-180f, 180f), 0f)) * Vector3.forward;
            soldier.SetPositionImmediate(soldier.Position + dir * Random.Range(0f, 2.5f));

            dropedSoldiers.Add(soldier);

            // Reinforcements are handed to the camp, and attack-event soldiers attack at once; any
            // other command only places the soldier.
            switch (_dropSoldierCmd)
            {
                case ControllerSoldier.CommandType.Move2Camp:
                    _role.CampManager.AddSoldierUnsafe(soldier);
                    break;
                case ControllerSoldier.CommandType.AutoAttackTarget:
                    soldier.AttackTarget();
                    break;
            }
        }
    }
    public void GetDropedSoliderNums(List<DropedTroopInfo> dropedTroopInfos)
    {
        // Clears the given list, then adds one entry per _troopInfos slot that has drops. For
        // example, counters [3, 0, 5] give two entries, and each count is narrowed to short.
        dropedTroopInfos.Clear();
        for (int i = 0; i < _troopInfos.Count; ++i)
        {
            if (_dropedSoldierNums[i] <= 0) continue;
            var temp = new DropedTroopInfo(_troopInfos[i].type, (short)_dropedSoldierNums[i], _troopInfos[i].lv);
            dropedTroopInfos.Add(temp);
        }
    }
    public DropedHeroInfo GetDropedHeroInfo()
    {
        // Requires a dropped hero; it reads the live hero state and narrows name and level to
        // bytes.
        return new DropedHeroInfo()
        {
            type = (byte)dropedHero.HeroName,
            lv = (byte)dropedHero.HeroLevel,
            exp = dropedHero.CurrentExp,
            life = dropedHero.HP,
            SkillCollDownTimer0 = dropedHero.GetSkillCollDownStartTimer(0),
            SkillCollDownTimer1 = dropedHero.GetSkillCollDownStartTimer(1),
            SkillCount0 = dropedHero.GetSkillAvailableCount(0),
            SkillCount1 = dropedHero.GetSkillAvailableCount(1)
        };
    }
    public HeroBase DropHero(int soldierType, Vector3 pos)
    {
        // Only one hero can be dropped until Reset clears dropedHero.
        if (dropedHero != null)
        {
            DebugLog.LogWarning("hero has droped.");
            return null;
        }
        if (_heroInfo == null)
        {
            DebugLog.LogWarning("no hero");
            return null;
        }
        if (!_bFirstDrop)
        {
            SetFirstDrop();
        }
        dropedHero = HeroFactory.CreateHero(_role, _heroInfo.HeroName, pos);
        // The stored hero info is copied onto the new hero before equipment is added.
        _heroInfo.copyTo(dropedHero);
        if (_equipmentInfo != null)
        {
            dropedHero.EquipmentPackage.AddEquipment(_equipmentInfo);
        }

        dropedHero.PlayFx("DropHero", 1, true);
        AudioManager.Instance.PlayClip("sfx_hero_deployed", AudioManager.AudioType.sfx, false, true);
        AudioManager.Instance.PlayClip("vfx_" + dropedHero.HeroName.ToString().ToLower() + "_deployed", AudioManager.AudioType.vfx, false, true);

        return dropedHero;
    }
    public bool DropSkill(int skillType, Vector3 pos)
    {
        if (dropedHero == null)
        { 
            return false;
        }
        if (_skillInfos == null)
        {
            return false;
        }
        // Finds the slot whose heroSkillType matches; UseSkill receives that slot index, not the
        // skill type.
        int skillIndex = -1;
        for (int i = 0; i < _skillInfos.Length; i++)
        {
            if (_skillInfos[i].heroSkillType == skillType)
            {
                skillIndex = i;
                break;
            }
        }
        BuildingBase building = null;
        bool bCanUse = false;
        // Decides bCanUse by input type: none and destPoint always pass, destPointWithCallBack
        // needs a spot where units may be dropped, destGroundPoint needs the nav poly holding pos
        // to carry the ground flag, and building types let the hero pick a building.
        switch (_skillInfos[skillIndex].inputType)
        {
            case SkillInfo.WantedInputType.none: bCanUse = true; break;
            case SkillInfo.WantedInputType.destPoint: bCanUse = true; break;
            case SkillInfo.WantedInputType.destPointWithCallBack:
                var validPos = Vector3.zero;
                bCanUse = Level.Instance.gameScene.CanDropIn(pos, out validPos, true);
                break;
            case SkillInfo.WantedInputType.destGroundPoint:
                var polys = Level.Instance.gameScene.GetNavMesh().NavPolys;
                if (polys != null)
                {
                    // The loop does not break, so with overlapping polys the last one that
                    // contains pos decides.
                    foreach (var poly in polys)
                    {
                        if (poly.IsInPoly(pos))
                        {
                            bCanUse = poly.IsFlag(Level.Instance.gameScene.GetFlagByName("ground"));
                        }
                    }
                }
                break;
            case SkillInfo.WantedInputType.destBuilding:
            case SkillInfo.WantedInputType.DestDefenseBuilding: dropedHero.getBeSelectedBuildings((int)_skillInfos[skillIndex].inputType, ref building, ref bCanUse, pos); break;
            default: break;
        }

        // Outside a replay, any skill that needs a target point is refused when pos lies off the
        // nav mesh.
        if (!Level.Instance.IsReplay() && !Level.Instance.gameScene.InNavMeshRange(pos) && _skillInfos[skillIndex].inputType != SkillInfo.WantedInputType.none)
        {
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_SKILL_IS_POINT_NOT_IN_MAP"), LeTextAnimatorManager.Red, true);
            return false;
        }
        // A replay skips the bCanUse test, so any skill it contains can be used.
        if (bCanUse || Level.Instance.IsReplay())
        {
            // A none-type skill keeps its current destination point.
            if (_skillInfos[skillIndex].inputType != SkillInfo.WantedInputType.none) dropedHero.setSkillDestPoint(pos);
            dropedHero.setSkillDestBuilding(building);
            return dropedHero.UseSkill(skillIndex);
        }
        else if (_skillInfos[skillIndex].inputType == SkillInfo.WantedInputType.destPointWithCallBack)
        {
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_COMBAT_DEPLOY_LIMITATION"), LeTextAnimatorManager.Red);
            return false;
        }
        else
        {
            // 技能将会移动至目标位置
            Level.Instance.AttackRole.Troops.dropedHero.controllerHero.CurrentCommandParm.destPoint = pos;
            // Goes through the level's attacking role rather than this object's dropedHero,
            // sending the hero toward pos; it returns false because the skill has not been used
            // yet.
            Level.Instance.AttackRole.Troops.dropedHero.controller.Command((int)ControllerHero.CommandType.UseAutoMoveSkill);
            return false;
        }
        
    }
}
