/*
 * Runs the attack-battle HUD: it shows the target, the player's and defender's gold and mana, and
 * the deploy slots for troops, the clan troop, the hero and the hero skills, and it keeps their
 * highlight in step with the scene's selection. RefreshData fills reusable slot-data lists and
 * pushes them into the list widgets. Slot clicks go through OnSelX, then SelX, then
 * SceneAttack.SetSelType, while unit messages come back through OnUnitMsg into RefreshSelCount or
 * SyncSelType. OnUpdate animates changed resources, recomputes damage stars, skill cooldowns and
 * countdowns, and drives a small state machine. GameEnd builds the battle report, logs analytics,
 * levels the hero and sends end-of-battle messages. Init must run before the other calls because
 * it caches the SceneAttack, and SetReplay must come before StartBattle and GameEnd, which write
 * into the replay.
 */
using System.Collections.Generic;
using UnityEngine;
using AutoGenerate.Type;
using Record;
using System;


/// <summary>
/// Overrides the ViewBase hooks Init, Active, RegisterLister, UnRegisterLister and OnUpdate, so all
/// state below lives on this one component for the length of the battle.
/// </summary>
[AddComponentMenu("UI/Views/AttackViewInterface")]
class AttackViewInterface : ViewBase
{
    public UILabel targetName;
    public UILabel targetLv;
    public ItemProgressBar myGoldProgress;
    public ItemProgressBar myManaProgress;
    public UILabel availableLootGold;
    public UILabel availableLootMana;
    public UILabel winScore;              //攻方战败所损失的数（攻方胜利所获得的数）
    public UILabel defeatScore;         //守方战败所损失的数（守方胜利所获得的数）
    /// <summary>
    /// Troop slots come first, then an optional clan-troop slot, then empty padding until the list
    /// holds _DROP_SLOT_TROOP_SIZE entries.
    /// </summary>
    public PanelSelDropTypeList dropTroopList;
    public PanelSelDropTypeList dropHeroSkillList;
    public ItemDropTroopBtn dropHero;
    public UISlider heroHpBar;
    public ItemButton btnBackHome;
    public UILabel labelEndBattle;
    public UILabel labelTime;
    public UILabel labelTimeTitle;
    public ItemButton btnNextPlayer;
    public UILabel labelSearchCost;
    public UILabel lableSkillTimer;
    public UILabel overallDamage;
    public UISlider damageProgress;
    /// <summary>
    /// OnUpdate lights the first star sprites and darkens the rest. Star can reach 3, so this array
    /// needs at least three sprites.
    /// </summary>
    public UISprite[] damageStars;
    public UILabel skillHint;
    public Transform skillHintRoot;
    public UISprite lootGoldIcon;
    public UISprite lootManaIcon;
    public UISprite goldIcon;
    public UISprite manaIcon;
    public Transform defenderInfo;

    public UILabel equipDropRate;
    public UILabel equipDropRateTitle;

    /// <summary>
    /// Minimum length of _troopDatas. RefreshData pads with empty slots up to this count, so the
    /// troop list always shows at least nine buttons.
    /// </summary>
    private const int _DROP_SLOT_TROOP_SIZE = 9;

    private SceneAttack _sceneAttack;
    /// <summary>
    /// Receives the hero's InTroopExp value in GameEnd, read before GainInTroopExp runs.
    /// </summary>
    private float _heroInTroopExp;
    /// <summary>
    /// Copied into the battle report in GameEnd. When true, it also triggers the clear-clan-troop
    /// message there. Init resets it to false.
    /// </summary>
    private bool _clanDroped;
    /// <summary>
    /// These four snapshots hold the values seen on the last frame. OnUpdate compares them with the
    /// live values and starts a number animation only on change. RefreshData seeds them so the
    /// first frame does not animate from zero.
    /// </summary>
    private int lastFrameMyGold;
    private int lastFrameMyMana;
    private int lastFrameLootGold;
    private int lastFrameLootMana;
    /// <summary>
    /// Local mirror of the current selection. -1 in _selSubType means no subtype is chosen.
    /// </summary>
    private UnitManager.SelType _selType;
    private int _selSubType = -1;
    /// <summary>
    /// The slot-data lists are reused across refreshes: entries are overwritten in place and cast
    /// back to ItemTrainedSlotData. New entries are added only when the list is too short.
    /// </summary>
    private readonly List<ItemDataBase> _troopDatas = new List<ItemDataBase>();
    private readonly List<ItemDataBase> _skillDatas = new List<ItemDataBase>();
    /// <summary>
    /// Data for the single hero button. Count is 1 while the hero can be deployed or selected, and
    /// 0 once the deployed hero is dead.
    /// </summary>
    private readonly ItemTrainedSlotData _dropHeroData = new ItemTrainedSlotData();
    protected UISprite heroHpSprite;
    /// <summary>
    /// Color tween on the hero HP bar, set to ping-pong between white and gray. It is enabled only
    /// while HP is under a quarter.
    /// </summary>
    protected TweenColor _heroHpBarTweener;
    [HideInInspector]
    public bool HeroLevelUp = false;
    [HideInInspector]
    public int HeroLevelBeforeAttack;
    public bool IsClanDroped
    {
        get { return _clanDroped; }
        set { _clanDroped = value; }
    }

    /// <summary>
    /// Fixed at 0 for this view.
    /// </summary>
    public override float ZPos
    {
        get { return 0.0f; }
    }
    /// <summary>
    /// Fills the defender header. In PvP it uses BattleLogManager; otherwise the fields are blank
    /// and the fame labels read "0". It also caches the attack scene, wires both buttons and
    /// prepares the HP-bar tween disabled.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        if (LevelStageConfig.Pvp)
        {
            targetName.text = BattleLogManager.Instance.DefenderName;
            if (targetLv)
            {
                targetLv.text = BattleLogManager.Instance.DefenderLevel.ToString();
            }

            // Adding string.Empty just turns the fame numbers into label text.
            winScore.text = BattleLogManager.Instance.Fame_atk_win + string.Empty;
            defeatScore.text = string.Empty + BattleLogManager.Instance.Fame_atk_lose;
        }
        else
        {
            targetName.text = string.Empty;
            if (targetLv)
            {
                targetLv.text = string.Empty;
            }
            winScore.text = "0";
            defeatScore.text = "0";
        }

        // An as-cast, so this is null when the current scene is not a SceneAttack. Later code
        // dereferences _sceneAttack without checks, so the view expects an attack scene.
        _sceneAttack = Level.Instance.gameScene as SceneAttack;
        // Callback index 0 makes OnGameEnd open the surrender confirmation instead of ending at
        // once.
        btnBackHome.SetBtnCallback(0, OnGameEnd);
        btnNextPlayer.SetBtnCallback(0, OnNextPlayer);

        lableSkillTimer.text = string.Empty;
        IsClanDroped = false;

        NGUITools.SetActive(skillHintRoot.gameObject, false);

        // The tween starts disabled. Only the low-HP check in Active and OnUpdate turns it on.
        _heroHpBarTweener = UITweener.Begin<TweenColor>(heroHpBar.gameObject, 0.5f);
        _heroHpBarTweener.style = UITweener.Style.PingPong;
        _heroHpBarTweener.from = Color.white;
        _heroHpBarTweener.to = Color.gray;
        _heroHpBarTweener.enabled = false;
        // Cached so the HP checks can set the foreground sprite name without a lookup each frame.
        heroHpSprite = heroHpBar.foreground.GetComponent<UISprite>();
    }
    protected override bool EnableShowHideAnimation
    {
        get { return false; }
    }

    /// <summary>
    /// The back-home button is left active, so the player can still end or surrender while
    /// deploying is blocked.
    /// </summary>
    public void DisableAllBtnClickButBackHome()
    {
        dropTroopList.SetBtnEnable(false);
        dropHeroSkillList.SetBtnEnable(false);
        dropHero.SetBtnEnable(false);
    }
    public void EnableAllBtnClick()
    {
        dropTroopList.SetBtnEnable(true);
        dropHeroSkillList.SetBtnEnable(true);
        dropHero.SetBtnEnable(true);
    }

    /// <summary>
    /// Hides the next-player button outside PvP or in a revenge battle (RevengeBattleId &gt; 0).
    /// Keeps the damage panel hidden until GotoState(StartBattle) shows it. Outside PvP it also
    /// hides the fame-loss panel.
    /// </summary>
    public override void Active(bool bSwitchView = true)
    {
        base.Active(bSwitchView);
        if (!LevelStageConfig.Pvp
            || BattleLogManager.Instance.RevengeBattleId > 0)
        {
            btnNextPlayer.gameObject.SetActive(false);
        }
        overallDamage.transform.parent.gameObject.SetActive(false);


        if (!LevelStageConfig.Pvp)
        {
            defeatScore.transform.parent.gameObject.SetActive(false);
        }

        

        //hero hp bar
        HeroInfo _info = Level.Instance.PlayerRole.CurActiveHeroInfo();
        // Before the hero is deployed there is no live HeroBase. A temporary one is built from the
        // HeroInfo so the bar can show its HP against CurrentMaxHP.
        if (_info != null && heroHpBar != null)
        {
            HeroBase _hero = Level.Instance.PlayerRole.Troops.dropedHero;
            if (_hero == null)
            {
                _hero = HeroFactory.CreateHero(Level.Instance.PlayerRole, _info.HeroName, Vector3.zero);
                // Copies the stored hero data and attaches its equipment, so the temporary hero is
                // read with its item in place.
                _info.copyTo(_hero);
                EquipmentInfo equipInfo = Level.Instance.PlayerRole.InvetoryManager.GetEquipmentInfo(_info.EquipmentIndex);
                if (equipInfo != null)
                {
                    _hero.EquipmentPackage.AddEquipment(equipInfo);
                }
            }
            if (_hero != null)
            {
                // A ratio below 0.25, for example 20 of 100 HP, starts the gray pulse. Otherwise
                // the tween is stopped and reset to white.
                heroHpBar.sliderValue = _hero.HP / _hero.CurrentMaxHP;
                if (heroHpBar.sliderValue < 0.25f)
                {
                    _heroHpBarTweener.enabled = true;
                    heroHpSprite.spriteName = "HpColor";
                }
                else
                {
                    _heroHpBarTweener.color = Color.white;
                    _heroHpBarTweener.enabled = false;
                    heroHpSprite.spriteName = "HpColor";
                }

                // Only the temporary hero built above is destroyed, followed by
                // HeroUpdateManager.Clear. A hero already deployed is left alone.
                if (Level.Instance.PlayerRole.Troops.dropedHero == null)
                {
                    _hero.Destroy();
                    HeroUpdateManager.Clear();
                }
            }
        }

        
        if (equipDropRate)
        {
            if (LevelStageConfig.Pvp)
            {
                // Shows the equipment drop-rate range. The lower end uses the main building's HP
                // percent, capped at 0.5; the upper end uses 1.0. If GetAttackDropRate gave 0.12
                // and 0.3, the label would read "12% - 30%". Convert.ToInt32 rounds to the nearest
                // integer.
                float percent = Level.Instance.DefendRole.BuildingHpPercent(Level.Instance.DefendRole.BuildingMain.Hp);
                percent = Mathf.Min(0.5f, percent);
                float percentDrop = _sceneAttack.GetAttackDropRate(percent);
                float wholeDrop = _sceneAttack.GetAttackDropRate(1.0f);
                equipDropRate.text = Convert.ToInt32(percentDrop * 100f) + "% - " + Convert.ToInt32(wholeDrop * 100f) + "%";
                equipDropRateTitle.text = Localization.instance.Get("INFO_LOOTRATE");
            }
            else
            {
                equipDropRateTitle.gameObject.SetActive(false);
                equipDropRate.text = string.Empty;
            }
        }

    }

    public override bool IsShowBackground()
    {
        return false;
    }

    protected override bool NeedAnchorUpdate()
    {
        return true;
    }

    /// <summary>
    /// Subscribes to the Unit channel so hero death, skill use, skill-count and selection changes
    /// reach OnUnitMsg.
    /// </summary>
    protected override void RegisterLister()
    {
        MsgCenter.GUICenter.AddListener(OnUnitMsg, MsgInternalDefine.Unit);
    }
    /// <summary>
    /// Removes the same handler added in RegisterLister.
    /// </summary>
    protected override void UnRegisterLister()
    {
        MsgCenter.GUICenter.RemoveListener(OnUnitMsg, MsgInternalDefine.Unit);
    }

    /// <summary>
    /// Asks BattleLogManager for a new opponent. Its cost is what RefreshData shows in
    /// labelSearchCost.
    /// </summary>
    private void OnNextPlayer(int idx)
    {
        BattleLogManager.Instance.MatchPlayer();
    }

    /// <summary>
    /// Mirrors a selection made elsewhere into the widgets. Troop and Hero only update local state
    /// and highlights. SelSkill can call back into the scene on its failure paths. ClanTroop and
    /// any other type leave the widgets as they are.
    /// </summary>
    public void SyncSelType(UnitManager.SelType selType, int selSubType)
    {
        switch (selType)
        {
            case UnitManager.SelType.Troop:
                {
                    SelTroop(selSubType);
                    break;
                }
            case UnitManager.SelType.Hero:
                {
                    SelHero();
                    break;
                }
            case UnitManager.SelType.HeroSkill:
                {
                    SelSkill(selSubType);
                    break;
                }
        }
    }

    /// <summary>
    /// Rebuilds every slot from the player's troops, hero and skills, then seeds the resource
    /// counters.
    /// </summary>
    public void RefreshData(UnitManager.SelType selType, int selSubType, bool refreshDataFirst = false)
    {
        if (LevelStageConfig.Pvp
            && labelSearchCost)
        {
            labelSearchCost.text = BattleLogManager.GetMatchCost() + string.Empty;
        }

        // The fields keep the values passed in. With refreshDataFirst, the default chosen below
        // replaces only the local parameters, which drive the scene and the widget highlight.
        _selType = selType;
        _selSubType = selSubType;

        int sel = -1;
        List<DropedTroopInfo> troops = Level.Instance.PlayerRole.Troops.GetTroopInfos();
        // Default selection: the hero if one was brought, otherwise the troop subtype 1 when any
        // troops exist. With neither, nothing is sent to the scene.
        if (refreshDataFirst)
        {
            HeroInfo heroInfo = Level.Instance.PlayerRole.Troops.GetHeroInfo();
            if (heroInfo != null)
            {
                selType = UnitManager.SelType.Hero;
                selSubType = Level.Instance.PlayerRole.Troops.GetHeroInfo().HeroName;
                _sceneAttack.SetSelType(selType, selSubType, true);
            }
            else if (troops.Count > 0)
            {
                selType = UnitManager.SelType.Troop;
                selSubType = 1;
                _sceneAttack.SetSelType(selType, selSubType, true);
            }
            if (troops.Count == 0 && Level.Instance.PlayerRole.Troops.GetClanTroopInfos() == null)
            {
                // 什么都没带不显示
            }
            else
            {
                ShowSkillHint(Localization.instance.Get("BATTLE_TIPS_2"));
            }

        }

        // Grows _troopDatas as needed and overwrites earlier entries. sel becomes the index of the
        // troop whose type matches the selected subtype and still has a positive count.
        for (int i = 0; i < troops.Count; ++i)
        {
            ItemTrainedSlotData data;
            if (i >= _troopDatas.Count)
            {
                data = new ItemTrainedSlotData();
                _troopDatas.Add(data);
            }
            else
            {
                data = _troopDatas[i] as ItemTrainedSlotData;
            }
            // Icon sprite names are the TroopName enum name followed by "Icon".
            data.icon = ((TroopName)troops[i].type).ToString() + "Icon";
            data.count = troops[i].number;
            data.troopType = troops[i].type;
            data.lv = troops[i].lv;
            data.delInfo = OnSelTroop;
            if (data.count > 0
                && selType == UnitManager.SelType.Troop
                && selSubType >= 0)
            {
                if (selSubType == data.troopType)
                {
                    sel = i;
                }
            }
        }
        // The clan slot takes index troops.Count, right after the last troop. Its count is 1,
        // troopType 0 and lv -1. It routes clicks to OnSelClan, and RefreshSelCount finds it by
        // its IsClanTroop flag.
        if (Level.Instance.PlayerRole.Troops.GetClanTroopInfos() != null)
        {
            ItemTrainedSlotData data;
            if (troops.Count >= _troopDatas.Count)
            {
                data = new ItemTrainedSlotData();
                _troopDatas.Add(data);
            }
            else
            {
                data = _troopDatas[troops.Count] as ItemTrainedSlotData;
            }
            data.icon = "Allies";
            data.IsClanTroop = true;
            data.count = 1;
            data.troopType = 0;
            data.lv = -1;
            data.delInfo = OnSelClan;
        }
        // Pads with empty slots whose count and troopType are -1. For example, 4 troops plus the
        // clan slot leave indexes 5 to 8 for 4 padding entries. OnSelTroop ignores these because
        // their type is negative.
        for (int i = _troopDatas.Count; i < _DROP_SLOT_TROOP_SIZE; ++i)
        {

            ItemTrainedSlotData data = new ItemTrainedSlotData();
            data.count = -1;
            data.troopType = -1;
            data.delInfo = OnSelTroop;
            _troopDatas.Add(data);
        }

        dropTroopList.btnType = "Troop";
        dropTroopList.bFlipInOdd = true;
        dropTroopList.RefreshItemsByData(_troopDatas,false);
        // sel stays -1 when nothing matched, which clears the troop highlight.
        if (selType == UnitManager.SelType.Troop)
        {
            dropTroopList.OnSelect(sel);
        }


        // troopType -1 marks that no hero was brought; the icon is set only when one was. The
        // count drops to 0 once the deployed hero is dead in the troop.
        _dropHeroData.count = 1;
        HeroInfo heroInfo1 = Level.Instance.PlayerRole.Troops.GetHeroInfo();
        if (heroInfo1 == null)
        {
            _dropHeroData.troopType = -1;
        }
        else
        {
            _dropHeroData.icon = ((HeroName)heroInfo1.HeroName).ToString() + "Icon";
            _dropHeroData.troopType = heroInfo1.HeroName;
        }
        bool dropedHeroIsDead = (Level.Instance.PlayerRole.Troops.dropedHero != null && Level.Instance.PlayerRole.Troops.dropedHero.isDeadInTroop);
        if (dropedHeroIsDead)
        {
            _dropHeroData.count = 0;
        }
        _dropHeroData.delInfo = OnSelHero;
        dropHero.FillData(_dropHeroData, 0);
        // The hero button is highlighted only if the hero is alive and the effective selection is
        // Hero.
        dropHero.Select(!dropedHeroIsDead && selType == UnitManager.SelType.Hero);
        // Runs on every refresh. RegiestTipEvent checks for an existing EventButton, so components
        // are not duplicated.
        RegiestTipEvent();

        // sel is reused here. When selType is HeroSkill it is still -1, because the troop loop
        // sets it only for Troop.
        SkillInfo[] skills = Level.Instance.PlayerRole.Troops.GetSkillInfos();
        if (skills != null)
        {
            // Trims surplus entries so the list matches the current number of skills before the
            // entries are refilled in place.
            if (_skillDatas.Count > skills.Length)
            {
                _skillDatas.RemoveRange(skills.Length, (_skillDatas.Count - skills.Length));
            }
            // Skills show 0 uses unless a hero was brought and is not dead, so their buttons read
            // as empty until usable.
            bool isSkillUsable = Level.Instance.PlayerRole.Troops.GetHeroInfo() != null && !dropedHeroIsDead;
            for (int i = 0; i < skills.Length; ++i)
            {
                ItemTrainedSlotData data;
                if (i >= _skillDatas.Count)
                {
                    data = new ItemTrainedSlotData();
                    _skillDatas.Add(data);
                }
                else
                {
                    data = _skillDatas[i] as ItemTrainedSlotData;
                }
                data.icon = ((HeroSkill)skills[i].heroSkillType).ToString() + "Icon";
                data.count = isSkillUsable ? skills[i].skillAvailableCount : 0; //魔法可用次数  
                data.troopType = skills[i].heroSkillType;
                data.delInfo = OnSelSkill;
                if (data.count > 0
                    && selType == UnitManager.SelType.HeroSkill
                    && selSubType >= 0)
                {
                    if (selSubType == data.troopType)
                    {
                        sel = i;
                    }
                }
            }
            dropHeroSkillList.btnType = "Skill";
            dropHeroSkillList.bFlipInOdd = false;
            dropHeroSkillList.RefreshItemsByData(_skillDatas,false);
            if (selType == UnitManager.SelType.HeroSkill)
            {
                dropHeroSkillList.OnSelect(sel);
            }
        }

        // Seeds the last-frame snapshots with the current values, so OnUpdate starts animating
        // only from later changes.
        lastFrameMyGold = Level.Instance.PlayerRole.ResourceManager.Gold;
        lastFrameMyMana = Level.Instance.PlayerRole.ResourceManager.Mana;
        lastFrameLootGold = Level.Instance.DefendRole.ResourceManager.AvailableLootGold;
        lastFrameLootMana = Level.Instance.DefendRole.ResourceManager.AvailableLootMana;
        availableLootGold.text = Level.Instance.DefendRole.ResourceManager.AvailableLootGold + string.Empty;
        availableLootMana.text = Level.Instance.DefendRole.ResourceManager.AvailableLootMana + string.Empty;
        // Draws gold as current over capacity, in Money style.
        myGoldProgress.FillData(string.Empty, null,
            Level.Instance.PlayerRole.ResourceManager.GoldCapacity,
            Level.Instance.PlayerRole.ResourceManager.Gold,
            ItemProgressBar.ProgressType.Money,
            ItemProgressBar.TextSuffixFormat.Current, true);

        myManaProgress.FillData(string.Empty, null,
            Level.Instance.PlayerRole.ResourceManager.ManaCapacity,
            Level.Instance.PlayerRole.ResourceManager.Mana,
            ItemProgressBar.ProgressType.Money,
            ItemProgressBar.TextSuffixFormat.Current, true);

        // The defender panel is visible only in PvP.
        defenderInfo.gameObject.SetActive(LevelStageConfig.Pvp);
    }

    /// <summary>
    /// Refreshes the count of the slot affected by selType. With reSetSel it also stores the
    /// selection and clears the highlight on every other widget group. OnUnitMsg passes false so
    /// message-driven refreshes keep the stored selection.
    /// </summary>
    public void RefreshSelCount(UnitManager.SelType selType, int selSubType, bool reSetSel = true)
    {
        if (reSetSel)
        {
            _selType = selType;
            _selSubType = selSubType;
            if (_selType != UnitManager.SelType.Troop
                && _selType != UnitManager.SelType.ClanTroop)
            {
                dropTroopList.OnSelect(-1);
            }
            if (_selType != UnitManager.SelType.Hero)
            {
                dropHero.Select(false);
            }
            if (_selType != UnitManager.SelType.HeroSkill)
            {
                dropHeroSkillList.OnSelect(-1);
            }
        }


        // Updates only the first troop slot whose type matches selSubType. A negative subtype
        // updates nothing.
        if (selType == UnitManager.SelType.Troop)
        {
            for (int i = 0; i < _troopDatas.Count; ++i)
            {
                ItemTrainedSlotData data = _troopDatas[i] as ItemTrainedSlotData;
                if (selSubType >= 0
                        && selSubType == data.troopType)
                {
                    // The new count comes from GetSoldierNum for that troop type, so the slot
                    // shows troops left to deploy.
                    data.count = Level.Instance.PlayerRole.Troops.GetSoldierNum(data.troopType);
                    dropTroopList.RefreshCount(data, i);
                    break;
                }
            }
        }
        else if (selType == UnitManager.SelType.ClanTroop)
        {
            for (int i = 0; i < _troopDatas.Count; ++i)
            {
                ItemTrainedSlotData data = _troopDatas[i] as ItemTrainedSlotData;
                if (data.IsClanTroop)
                {
                    // Zeroes the clan slot once the clan troop is used. The loop stops at the
                    // first slot flagged as clan.
                    data.count = 0;
                    dropTroopList.RefreshCount(data, i);
                    break;
                }
            }
        }

        else if (selType == UnitManager.SelType.Hero)
        {
            // Recomputes the hero button the same way RefreshData does, but does not touch its
            // icon.
            _dropHeroData.count = 1;
            HeroInfo heroInfo1 = Level.Instance.PlayerRole.Troops.GetHeroInfo();
            if (heroInfo1 == null)
            {
                _dropHeroData.troopType = -1;
            }
            bool dropedHeroIsDead = (Level.Instance.PlayerRole.Troops.dropedHero != null && Level.Instance.PlayerRole.Troops.dropedHero.isDeadInTroop);
            if (dropedHeroIsDead)
            {
                _dropHeroData.count = 0;
            }
            _dropHeroData.delInfo = OnSelHero;
            dropHero.RefreshCount(_dropHeroData);
            // Uses the stored _selType rather than the parameter. With reSetSel false, the
            // highlight follows the existing selection.
            dropHero.Select(!dropedHeroIsDead && _selType == UnitManager.SelType.Hero);
            //technically, skill should be refreshed by itself
            if (dropedHeroIsDead)
            {
                // When the hero has died, the skill counts are refreshed too, through one nested
                // call with HeroSkill. That branch does not recurse, so the recursion stops there.
                RefreshSelCount(UnitManager.SelType.HeroSkill, selSubType, reSetSel);
            }
        }
        else if (selType == UnitManager.SelType.HeroSkill)
        {
            SkillInfo[] skills = Level.Instance.PlayerRole.Troops.GetSkillInfos();
            if (skills != null)
            {
                bool dropedHeroIsDead = (Level.Instance.PlayerRole.Troops.dropedHero != null && Level.Instance.PlayerRole.Troops.dropedHero.isDeadInTroop);
                int sel = -1;
                if (_skillDatas.Count > skills.Length)
                {
                    _skillDatas.RemoveRange(skills.Length, (_skillDatas.Count - skills.Length));
                }
                for (int i = 0; i < skills.Length; ++i)
                {
                    ItemTrainedSlotData data;
                    if (i >= _skillDatas.Count)
                    {
                        data = new ItemTrainedSlotData();
                        _skillDatas.Add(data);
                    }
                    else
                    {
                        data = _skillDatas[i] as ItemTrainedSlotData;
                    }
                    data.icon = ((HeroSkill)skills[i].heroSkillType).ToString() + "Icon";
                    // Only death zeroes the counts here. Unlike RefreshData, this does not check
                    // whether a hero was brought.
                    data.count = dropedHeroIsDead ? 0 : skills[i].skillAvailableCount; //魔法可用次数
                    data.troopType = skills[i].heroSkillType;
                    data.delInfo = OnSelSkill;
                    if (data.count > 0
                        && selType == UnitManager.SelType.HeroSkill
                        && selSubType >= 0)
                    {
                        if (selSubType == data.troopType)
                        {
                            sel = i;
                        }
                    }
                }
                dropHeroSkillList.btnType = "Skill";
                dropHeroSkillList.bFlipInOdd = false;
                dropHeroSkillList.RefreshItemsByData(_skillDatas, false);
                // The skill highlight is reapplied only if the stored selection is still
                // HeroSkill.
                if (_selType == UnitManager.SelType.HeroSkill)
                {
                    dropHeroSkillList.OnSelect(sel);
                }
            }
        }
    }

    /// <summary>
    /// When a hero is deployed, picks one of two voice clips with equal odds. Clip names are built
    /// from the lower-cased hero name, as "vfx_&lt;name&gt;_select1" or "vfx_&lt;name&gt;_select2".
    /// It then selects locally and tells the scene, passing idx as the subtype.
    /// </summary>
    void OnSelHero(int idx)
    {
        if (Level.Instance.PlayerRole.Troops.dropedHero != null)
        {
            if (UnityEngine.Random.value > 0.5)
            {
                AudioManager.Instance.PlayClip("vfx_" + Level.Instance.PlayerRole.Troops.dropedHero.HeroName.ToString().ToLower() + "_select1", AudioManager.AudioType.vfx, false, true);
            }
            else
            {
                AudioManager.Instance.PlayClip("vfx_" + Level.Instance.PlayerRole.Troops.dropedHero.HeroName.ToString().ToLower() + "_select2", AudioManager.AudioType.vfx, false, true);
            }
        }
        SelHero();
        _sceneAttack.SetSelType(UnitManager.SelType.Hero, idx);
    }

    /// <summary>
    /// Marks Hero with subtype 0 and clears the troop and skill highlights. The hint is
    /// BATTLE_TIPS_4 once the hero is deployed, BATTLE_TIPS_2 before.
    /// </summary>
    private void SelHero()
    {
        _selType = UnitManager.SelType.Hero;
        _selSubType = 0;
        dropHero.Select(true);
        dropTroopList.OnSelect(-1);
        dropHeroSkillList.OnSelect(-1);

        if (Level.Instance.PlayerRole.Troops.dropedHero != null)
        {
            ShowSkillHint(Localization.instance.Get("BATTLE_TIPS_4"));
        }
        else
        {
            ShowSkillHint(Localization.instance.Get("BATTLE_TIPS_2"));
        }
    }

    /// <summary>
    /// Maps the clicked index to a troop type with SelType(idx). Negative types, such as padding
    /// slots, are ignored, and the scene is told only if SelTroop accepted the type.
    /// </summary>
    private void OnSelTroop(int idx)
    {
        int type = dropTroopList.SelType(idx);
        if (type >= 0)
        {
            if (SelTroop(type))
            {
                _sceneAttack.SetSelType(UnitManager.SelType.Troop, type);
            }
        }
    }
    /// <summary>
    /// Returns false for a negative type and changes nothing. Otherwise it stores the troop
    /// selection and highlights the slot index given by SelIdx(type).
    /// </summary>
    private bool SelTroop(int type)
    {
        if (type >= 0)
        {
            _selType = UnitManager.SelType.Troop;
            _selSubType = type;
            ShowSkillHint(Localization.instance.Get("BATTLE_TIPS_2"));
            dropHero.Select(false);
            dropHeroSkillList.OnSelect(-1);
            dropTroopList.OnSelect(dropTroopList.SelIdx(type));
            return true;
        }

        return false;
    }
    /// <summary>
    /// The scene receives ClanTroop with subtype 0. Locally the selection is stored as Troop with
    /// subtype -1, so later refreshes match no regular troop type.
    /// </summary>
    private void OnSelClan(int idx)
    {
        _selType = UnitManager.SelType.Troop;
        _selSubType = -1;
        dropHero.Select(false);
        dropHeroSkillList.OnSelect(-1);
        dropTroopList.OnSelect(idx);
        _sceneAttack.SetSelType(UnitManager.SelType.ClanTroop, 0);
    }

    /// <summary>
    /// Same flow as OnSelTroop, but for the skill list. The scene is told only when SelSkill passes
    /// its checks.
    /// </summary>
    void OnSelSkill(int idx)
    {
        int type = dropHeroSkillList.SelType(idx);
        if (type >= 0)
        {
            if (SelSkill(type))
            {
                _sceneAttack.SetSelType(UnitManager.SelType.HeroSkill, type);
            }
        }
    }

    /// <summary>
    /// A negative type returns true without changes. Without a deployed hero, or when
    /// CanUseSkillByName fails, it flashes a red message, points the scene at the hero and returns
    /// false. When OnCheckSelSkill fails, it shows errMsg if one is given and returns false without
    /// redirecting. Only success highlights the skill and stores HeroSkill.
    /// </summary>
    bool SelSkill(int type)
    {
        if (type >= 0)
        {
            if (Level.Instance.PlayerRole.Troops.dropedHero == null)
            {
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
                        Localization.instance.Get("HINT_CLIENT_DEPLOY_HERO_FIRST"),
                        LeTextAnimatorManager.Red, false, 0);
                // The skill type is forwarded as the hero subtype so the scene falls back to hero
                // selection.
                _sceneAttack.SetSelType(UnitManager.SelType.Hero, type);
                return false;
            }
            else
            {
                if (!Level.Instance.PlayerRole.Troops.dropedHero.CanUseSkillByName(type))
                {
                    LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
                         Localization.instance.Get("HINT_CLIENT_SKILL_REACH_ZERO"),
                         LeTextAnimatorManager.Red, false, 0);
                    _sceneAttack.SetSelType(UnitManager.SelType.Hero, type);
                    return false;
                }
                else
                {
                    string errMsg;
                    bool checkResult = Level.Instance.PlayerRole.Troops.dropedHero.OnCheckSelSkill(type, out errMsg);
                    if (checkResult)
                    {
                        dropHero.Select(false);
                        dropTroopList.OnSelect(-1);
                        dropHeroSkillList.OnSelect(dropHeroSkillList.SelIdx(type));
                    }
                    else
                    {

                        if (errMsg != null)
                        {
                            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
                                errMsg, LeTextAnimatorManager.Red, false, 0);
                        }
                        return false;
                    }
                }
            }


            _selType = UnitManager.SelType.HeroSkill;
            _selSubType = type;
        }
        return true;
    }


    /// <summary>
    /// Does nothing while EventState's attack-help flag is off, so hints appear only when that help
    /// is enabled.
    /// </summary>
    public void ShowSkillHint(string hint)
    {

        if (!EventState.Instance.GetIsShowAttackHelp)
        {
            return;
        }
        NGUITools.SetActive(skillHintRoot.gameObject, true);
        skillHint.text = hint;
    }

    public void HideSkillHint()
    {
        NGUITools.SetActive(skillHintRoot.gameObject, false);
    }

    /// <summary>
    /// -1 means no cooldown timer is running. _hero is the hero whose rest time is polled each
    /// frame.
    /// </summary>
    int _cdSkillType = -1;
    HeroBase _hero;
    /// <summary>
    /// Moves the timer label to the skill item's height, keeping its x and z. It then records which
    /// skill and hero RefreshSkillTimer should poll.
    /// </summary>
    public void StartRefreshSkillTimer(int skillType, HeroBase hero)
    {

        Vector3 pos = lableSkillTimer.transform.position;
        pos.y = dropHeroSkillList.GetItemPos(skillType).y;
        lableSkillTimer.transform.position = pos;
        _cdSkillType = skillType;
        _hero = hero;
    }

    public void StopRefreshSkillTimer()
    {
        lableSkillTimer.text = string.Empty;
        _cdSkillType = -1;
        _hero = null;
    }

    /// <summary>
    /// Called every frame from OnUpdate. The rest time is truncated to whole seconds by the long
    /// cast. On reaching 0 the label is blanked and the timer stops itself.
    /// </summary>
    void RefreshSkillTimer()
    {
        if (_cdSkillType != -1 && _hero != null)
        {

            long cd = (long)_hero.GetSkillRestTime((HeroSkill)_cdSkillType);
            if (cd > 0)
            {
                lableSkillTimer.text = Localization.instance.Get("BATTLE_TIPS_TIME")
                    + "\n" + TimerManager.SecondFormatToString(cd, 2);
            }
            else
            {
                lableSkillTimer.text = string.Empty;
                _cdSkillType = -1;
                _hero = null;
            }
        }
    }




    /// <summary>
    /// Declaration order matters: ShowBattleReport and GameEnd compare states with &gt;=, so later
    /// states count as further along.
    /// </summary>
    enum StateType
    {
        WaitStart,
        ViewTarget,
        StartBattle,
        StartVictory,
        BattleEnd,
        BattleComplete,
        ShowReport,
    }
    private StateType _state = StateType.WaitStart;
    /// <summary>
    /// Deadline in the same seconds as TimerManager.GetSecondFromTodayDateTime. OnUpdate compares
    /// it against the current second.
    /// </summary>
    private long _endTime = 0;
    /// <summary>
    /// Set by SetReplay. GotoState(StartBattle) writes beginTime and GameEnd writes endTime, so it
    /// must be set before either runs.
    /// </summary>
    private Replays.Replay _replay;

    public void SetReplay(Replays.Replay replay)
    {
        _replay = replay;
    }

    /// <summary>
    /// Index 0 comes from the button and asks for confirmation first. Any other index, such as the
    /// 1 passed by the OnUpdate timeout, ends at once and shows the report if one was built.
    /// </summary>
    void OnGameEnd(int idx)
    {
        if (idx == 0)
        {
            MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SURRENDER_TITLE"),
             Localization.instance.Get("HINT_SURRENDER_CONTENT"),
             Localization.instance.Get("REMINDER_OK"), Localization.instance.Get("REMINDER_CANCEL"),
             OnSurrenderConfirm, 0, MessageBoxManager.MessageBoxType.OkCancel);
        }
        else
        {
            GameEnd();
            if (_battleReport != null)
            {
                ShowBattleReport();
            }
        }
    }
    /// <summary>
    /// Confirm-dialog callback. It ends the game the same way as a non-zero OnGameEnd index.
    /// </summary>
    public void OnSurrenderConfirm(int idx)
    {
        GameEnd();
        if (_battleReport != null)
        {
            ShowBattleReport();
        }
    }

    /// <summary>
    /// Stays null until GameEnd computes it, and stays null when nothing was deployed, so in that
    /// case no report is opened.
    /// </summary>
    BattleReport _battleReport;

    /// <summary>
    /// The state guard makes this run at most once. It closes any pending surrender box before
    /// opening ViewBattleEndReport.
    /// </summary>
    public void ShowBattleReport()
    {
        if (_state >= StateType.ShowReport)
        {
            return;
        }
        MessageBoxManager.Instance.ClostWaitDelBox(OnSurrenderConfirm);
        _state = StateType.ShowReport;
        ViewBattleEndReport view = UIManager.Instance.GetViewByType(typeof(ViewBattleEndReport)) as ViewBattleEndReport;
        view.OpenView(_battleReport);
    }

    /// <summary>
    /// Closes the surrender box and clears HeroLevelUp before the guard. Once the state is
    /// BattleComplete or later, further calls stop there. If nothing was deployed, the battle is
    /// cancelled and the player is sent home without a report.
    /// </summary>
    public void GameEnd()
    {
        MessageBoxManager.Instance.ClostWaitDelBox(OnSurrenderConfirm);
        HeroLevelUp = false;
        if (_state >= StateType.BattleComplete)
            return;
        Level.Instance.unitManager.EndBattle();
        _state = StateType.BattleComplete;


        if (!Level.Instance.PlayerRole.Troops.HasDropedInBattle())
        {
            BattleLogManager.Instance.CancelBattle();
            Level.OnBackHome(false);
            return;
        }

        _battleReport = (Level.Instance.gameScene as SceneAttack).CaculateGameReport();

        //Net - Battle End
        if (!EventManage.Instance.GetEventRun)
        {
            // record skill info
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            if (Level.Instance.PlayerRole.Troops.dropedHero != null)
            {
                parameters["Type"] = Level.Instance.PlayerRole.Troops.dropedHero.HeroName.ToString();
                parameters["Lv"] = Level.Instance.PlayerRole.Troops.dropedHero.HeroLevel.ToString();
            }
            else
            {
                parameters["Type"] = "NULL";
                parameters["Lv"] = "0";
            }
            // Usage counts for the skills at indexes 0 and 1.
            parameters["Skill1"] = Level.Instance.PlayerRole.Troops.GetUsedSkillNum(0).ToString();
            parameters["Skill2"] = Level.Instance.PlayerRole.Troops.GetUsedSkillNum(1).ToString();

            EquipmentInfo equip = Level.Instance.PlayerRole.Troops.GetEquipmentInfo();
            if (equip != null)
            {
                parameters["Item"] = ((EquipName)equip.EquipName).ToString();
            }
            else
            {
                parameters["Item"] = "NULL";
            }
            if (LevelStageConfig.Pvp)
            {
                NativeBridges.LogEventWithParam(UserLogEventDefine.PVP_HERO_DEPLOY, parameters);
            }
            else
            {
                parameters["Stage"] = LevelStageConfig.AttackMapID.ToString();
                NativeBridges.LogEventWithParam(UserLogEventDefine.PVE_HERO_DEPLOY, parameters);
            }

            if (LevelStageConfig.Pvp)
            {
                Dictionary<string, string> pvpResult = new Dictionary<string, string>();
                pvpResult["Win"] = _battleReport.bVictory.ToString();
                pvpResult["AttackerBaseLv"] = Level.Instance.AttackRole.BuildingMain.BuildingLevel.ToString();
                pvpResult["DefenderBaseLv"] = Level.Instance.DefendRole.BuildingMain.BuildingLevel.ToString();
                // A win logs Fame_atk_win. A loss logs the loss as negative: a lose value of 12
                // becomes "-12", and a value already at or below 0 is logged unchanged.
                pvpResult["FameChange"] = (_battleReport.bVictory ?
                    _battleReport.Fame_atk_win :
                    (_battleReport.Fame_atk_lose > 0 ? -_battleReport.Fame_atk_lose : _battleReport.Fame_atk_lose))
                        .ToString();
                pvpResult["Stars"] = _battleReport.starNum.ToString();
                pvpResult["BaseDown"] = Level.Instance.DefendRole.BuildingMain.IsDestroyed().ToString();
                // Rounds damageExtent up to a count of tens. For an integer extent, 45 gives 4 + 1
                // = 5, 40 gives 4 and 100 gives 10.
                pvpResult["Percentage"] = (_battleReport.damageExtent / 10 + (_battleReport.damageExtent % 10 > 0 ? 1 : 0)).ToString();
                NativeBridges.LogEventWithParam(UserLogEventDefine.PVP_RESULT, pvpResult);
            }
            else
            {
                if (_battleReport.bVictory)
                {
                    Dictionary<string, string> pveResult = new Dictionary<string, string>();
                    pveResult["Stage"] = LevelStageConfig.AttackMapID.ToString();
                    pveResult["BaseLv"] = Level.Instance.AttackRole.BuildingMain.BuildingLevel.ToString();
                    pveResult["Level"] = Level.Instance.AttackRole.PlayerLevel.ToString();
                    pveResult["Stars"] = _battleReport.starNum.ToString();
                    NativeBridges.LogEventWithParam(UserLogEventDefine.PVE_CLEAR_STAGE, pveResult);
                }
                else
                {
                    Dictionary<string, string> pveFail = new Dictionary<string, string>();
                    pveFail["Stage"] = LevelStageConfig.AttackMapID.ToString();
                    pveFail["BaseLv"] = Level.Instance.AttackRole.BuildingMain.BuildingLevel.ToString();
                    NativeBridges.LogEventWithParam(UserLogEventDefine.PVE_FAIL_STAGE, pveFail);
                }
            }

            if (LevelStageConfig.Pvp && _battleReport.dropedTroopInfo.Count > 0)
            {
                var unitParams = new Dictionary<string, string>();
                var troops = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.AllTroopSettingsPropertyList;
                
                // all is the total number of units deployed. Each troop type except Worker gets
                // its share rounded up to tens. For example, 30 of 70 gives per = 3000 / 70 = 42,
                // which becomes 4 + 1 = 5. Types not deployed log "0". The number > 0 check means
                // the division runs only when all is positive.
                int all = 0;
                foreach(var troop in _battleReport.dropedTroopInfo)
                {
                    all += troop.number;
                }
                for(int i = 0; i < troops.Count; i++)
                {
                    if(troops[i].TroopName == TroopName.Worker)
                        continue;
                    
                    unitParams[troops[i].TroopName.ToString()] = "0";
                    foreach(var troop in _battleReport.dropedTroopInfo)
                    {
                        if(troop.type == (int)troops[i].TroopName && troop.number > 0)
                        {
                            int per = troop.number * 100 / all;
                            unitParams[troops[i].TroopName.ToString()] = (per / 10 + (per % 10 > 0 ? 1 : 0)).ToString();
                            break;
                        }
                    }
                }
                NativeBridges.LogEventWithParam(UserLogEventDefine.PVP_UNIT_TYPE, unitParams);
            }
        }



        //hero in troop exp

        _heroInTroopExp = 0;
        if (Level.Instance.PlayerRole.Troops.dropedHero != null)
        {
            _heroInTroopExp = Level.Instance.PlayerRole.Troops.dropedHero.InTroopExp;
            Level.Instance.PlayerRole.Troops.dropedHero.GainInTroopExp();

            HeroLevelBeforeAttack = Level.Instance.PlayerRole.Troops.dropedHero.HeroLevel;

            while (Level.Instance.PlayerRole.Troops.dropedHero.CanLevelUpByInTroopExp())
            {
                Level.Instance.PlayerRole.Troops.dropedHero.LevelUp(false);
                HeroLevelUp = true;
            }

            // During an event run a level-up is sent straight away as a modify record of the hero.
            // Both Uids are set to the hero name.
            if (EventManage.Instance.GetEventRun && HeroLevelUp)
            {
                var message = (Message.CgRecordHeroInfo)Message.MessageFactory.NewMessage(Message.MessageType.CG_RECORD_HERO_INFO);
                RecordHeroInfo heroRecord = Level.Instance.PlayerRole.Troops.dropedHero.Info.toRecord();
                heroRecord.changedType = MsgDataChangedType.modify;
                message.PlayerId = MapDataCollection.PlayerId;
                message.ChangeType = (byte)(int)heroRecord.changedType;
                message.RecordHeroInfo = (Message.RecordHeroInfoMacro)heroRecord.GetMacro();
                message.RecordHeroInfo.Uid = message.RecordHeroInfo.HeroName;
                message.Uid = message.RecordHeroInfo.HeroName;
                NetMessageCenter.Instance.SendMessageImmediately(message);
            }

            // The report carries the hero's level, exp and remaining skill counts after the
            // level-ups above.
            _battleReport.dropedHeroInfo.lv = Level.Instance.PlayerRole.Troops.dropedHero.HeroLevel;
            _battleReport.dropedHeroInfo.exp = Level.Instance.PlayerRole.Troops.dropedHero.CurrentExp;
            _battleReport.dropedHeroInfo.SkillCount0 = Level.Instance.PlayerRole.Troops.dropedHero.GetSkillAvailableCount(0);
            _battleReport.dropedHeroInfo.SkillCount1 = Level.Instance.PlayerRole.Troops.dropedHero.GetSkillAvailableCount(1);
        }



        //clear building
        _battleReport.damagedBuildingList = new List<Message.DamagedBuildingMacro>();
        // Records every defender building below full HP, with its remaining HP.
        foreach (var _building in Level.Instance.DefendRole.BuildingList)
        {
            if (_building.Hp < _building.HpMax)
            {
                _battleReport.damagedBuildingList.Add(new Message.DamagedBuildingMacro(_building.id, _building.Hp));
            }
        }

        _battleReport.isDropAllianceTroop = IsClanDroped;

        // Closes the replay's time span that began in GotoState(StartBattle).
        _replay.endTime = Level.Instance.levelTime;
        RecordManager.Instance().CurrentMapData.RefeshAll();

        //end message
        if (LevelStageConfig.Pvp)
        {
            #region add
            {
                // Re-registers the attacker's inventory listener before the PvP report is sent.
                Level.Instance.AttackRole.InvetoryManager.RegisterListener();
            }
            #endregion add


            // Buff bonuses are computed from the report's own exp and loot values. Without the
            // buff they are set to 0, so the sums below stay plain.
            var buff = GameBuffManager.Instance.GetBuff(BufType.HeroPvpExpEnhance);
            if (buff != null)
            {
                _battleReport.HeroExpBonus = buff.GetTotalEffectValue(_battleReport.heroGetExp);
            }
            else
            {
                _battleReport.HeroExpBonus = 0;
            }

            buff = GameBuffManager.Instance.GetBuff(BufType.LootAmountEnhance);
            if (buff != null)
            {
                _battleReport.LootGoldBonus = buff.GetTotalEffectValue(_battleReport.gold);
                _battleReport.LootEnergyBonus = buff.GetTotalEffectValue(_battleReport.energy);
            }
            else
            {
                _battleReport.LootGoldBonus = 0;
                _battleReport.LootEnergyBonus = 0;
            }

            // Sends the report with the replay's operation data, built from the report plus the
            // hero and equipment brought.
            BattleLogManager.Instance.SendReportBattle(_battleReport, _replay.GetReplayOpDatas(_battleReport, Level.Instance.PlayerRole.Troops.GetHeroInfo(), Level.Instance.PlayerRole.Troops.GetEquipmentInfo()), -1, -1, -1);
            // Quest progress uses loot plus bonus. Fame counts only on a win, adjusted by the star
            // count through AdjustBattleFame; a loss reports 0.
            MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.LootGold, _battleReport.gold + _battleReport.LootGoldBonus));
            MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.LootMana, _battleReport.energy + _battleReport.LootEnergyBonus));
            MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.GetFame, _battleReport.bVictory ? BattleLogManager.AdjustBattleFame(BattleLogManager.Instance.Fame_atk_win, _battleReport.starNum) : 0));

            MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.PVPWin, _battleReport.starNum));

            if (_battleReport.dropedHeroInfo != null)
            {
                MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.HeroBattle, _battleReport.dropedHeroInfo.type));
            }
        }
        else
        {
            // PvE path: syncs resource production, then sends the battle result directly to the
            // server.
            MapChangesetCollection.Instance().SyncResourceProducing2Server();
            Message.CgConsoleGameBattle gameBattle = Message.MessageFactory.NewMessage(Message.MessageType.CG_CONSOLE_GAME_BATTLE) as Message.CgConsoleGameBattle;
            gameBattle.PlayerId = MapDataCollection.PlayerId;
            gameBattle.Victory = _battleReport.bVictory;
            gameBattle.DamagePercentage = _battleReport.damageExtent;

            // Stays null when no troops were deployed, so the message carries no list rather than
            // an empty one.
            Message.DropedTroopInfoMacro[] dropedTroopMacros = null;
            if (_battleReport.dropedTroopInfo.Count > 0)
            {
                dropedTroopMacros = new Message.DropedTroopInfoMacro[_battleReport.dropedTroopInfo.Count];
                for (int i = 0; i < dropedTroopMacros.Length; ++i)
                {
                    dropedTroopMacros[i] = new Message.DropedTroopInfoMacro(
                        _battleReport.dropedTroopInfo[i].type,
                        _battleReport.dropedTroopInfo[i].number,
                        _battleReport.dropedTroopInfo[i].lv
                        );
                }
            }
            gameBattle.DropedTroopInfoList = dropedTroopMacros;

            // Likewise null when no hero data is in the report. Otherwise it is stamped with the
            // current second of the day.
            Message.DropedHeroInfoMacro dropedHeroMacro = null;
            if (_battleReport.dropedHeroInfo != null)
            {
                dropedHeroMacro = new Message.DropedHeroInfoMacro(
                    _battleReport.dropedHeroInfo.type,
                    _battleReport.dropedHeroInfo.lv,
                    _battleReport.dropedHeroInfo.exp,
                    _battleReport.dropedHeroInfo.life,
                    _battleReport.dropedHeroInfo.SkillCollDownTimer0,
                    _battleReport.dropedHeroInfo.SkillCollDownTimer1,
                    _battleReport.dropedHeroInfo.SkillCount0,
                    _battleReport.dropedHeroInfo.SkillCount1,
                    TimerManager.GetSecondFromTodayDateTime()
                    );
            }
            gameBattle.DropedHeroInfo = dropedHeroMacro;

            NetMessageCenter.Instance.SendMessageImmediately(gameBattle);

            // A PvE win gives player exp: +2 at 100 damage, +1 otherwise.
            if (_battleReport.bVictory)
            {
                if (_battleReport.damageExtent == 100)
                {
                    Level.Instance.PlayerRole.PlayerExp += 2;
                }
                else
                {
                    ++Level.Instance.PlayerRole.PlayerExp;
                }
            }
        }

        // Clan troops are single-use. Once dropped, the server is told to clear them and the local
        // donated soldiers are cleaned.
        if (IsClanDroped)
        {
            Message.CgClearClanTroop msg = new Message.CgClearClanTroop(MapDataCollection.PlayerId);
            Debug.Log(msg);
            NetMessageCenter.Instance.SendMessageImmediately(msg);
            Level.Instance.PlayerRole.ClanManager.CleanDonatedSoldiers();
        }

    }


    /// <summary>
    /// Unity's overloaded == makes a destroyed component compare equal to null. The check stops a
    /// handler still registered from touching a torn-down view.
    /// </summary>
    private void OnUnitMsg(MsgBase msg)
    {
        if (this == null)
        {
            // fake null！！ - -
            return;
        }
        var msgUnit = msg as MsgUnit;
        if (msgUnit != null)
        {
            switch (msgUnit.msgType)
            {
                case MsgUnitDefine.onHeroDead:
                    {
                        // Passing false keeps the stored selection. The current _selSubType goes
                        // along so the hero path can forward it on death.
                        RefreshSelCount(UnitManager.SelType.Hero, _selSubType, false);
                        break;
                    }
                case MsgUnitDefine.onExecuteSkill:
                case MsgUnitDefine.onSkillCountChanged:
                    {
                        // update hero skill btns
                        RefreshSelCount(UnitManager.SelType.HeroSkill, _selSubType, false);
                        break;
                    }
                case MsgUnitDefine.onSelTypeChanged:
                    {
                        // Rebuilds the highlights from UnitManager's selection. The selected
                        // platform under the deployed hero is shown only while Hero is selected.
                        SyncSelType(Level.Instance.unitManager.selType, Level.Instance.unitManager.selSubType);
                        if (Level.Instance.AttackRole.Troops.dropedHero != null)
                        {
                            Level.Instance.AttackRole.Troops.dropedHero.ShowHideSelectedPlat(Level.Instance.unitManager.selType == UnitManager.SelType.Hero);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Only in PvP during StartBattle or StartVictory. It replaces the range label with the live
    /// rate, for example 0.237 becoming "24%".
    /// </summary>
    public void RefreshDropRate()
    {
        if (equipDropRate && LevelStageConfig.Pvp)
        {
            if (_state == StateType.StartBattle || _state == StateType.StartVictory)
            {
                float currentDrop = _sceneAttack.CurAttackDropRate;
                equipDropRate.text = Convert.ToInt32(currentDrop * 100f) + "%";
                equipDropRateTitle.text = Localization.instance.Get("INFO_LOOTRATE_WIN");
            }
        }
    }
    #region update
    /// <summary>
    /// Per-frame refresh. It returns at once if the player has no troop container.
    /// </summary>
    protected override void OnUpdate()
    {

        if (Level.Instance.PlayerRole.Troops == null)
        {
            return;
        }

        // Each of these four blocks runs only when a value changed since the last frame. It reuses
        // or adds a LableNumAnim to count from the old value to the new, restarts the icon's scale
        // tween, then stores the new value.
        if (lastFrameLootGold != Level.Instance.DefendRole.ResourceManager.AvailableLootGold)
        {
            LableNumAnim anim = availableLootGold.gameObject.GetComponent<LableNumAnim>() ?? availableLootGold.gameObject.AddComponent<LableNumAnim>();
            anim.SetAnimation(lastFrameLootGold, Level.Instance.DefendRole.ResourceManager.AvailableLootGold, 30, null, true);
            TweenScale tween = lootGoldIcon.GetComponent<TweenScale>();
            tween.Reset();
            tween.Play(true);
            lastFrameLootGold = Level.Instance.DefendRole.ResourceManager.AvailableLootGold;
        }

        if (lastFrameLootMana != Level.Instance.DefendRole.ResourceManager.AvailableLootMana)
        {
            LableNumAnim anim = availableLootMana.gameObject.GetComponent<LableNumAnim>() ?? availableLootMana.gameObject.AddComponent<LableNumAnim>();
            anim.SetAnimation(lastFrameLootMana, Level.Instance.DefendRole.ResourceManager.AvailableLootMana, 30, null, true);
            TweenScale tween = lootManaIcon.GetComponent<TweenScale>();
            tween.Reset();
            tween.Play(true);
            lastFrameLootMana = Level.Instance.DefendRole.ResourceManager.AvailableLootMana;
        }

        if (lastFrameMyGold != Level.Instance.PlayerRole.ResourceManager.Gold)
        {
            myGoldProgress.FillData(string.Empty, null,
                Level.Instance.PlayerRole.ResourceManager.GoldCapacity,
                Level.Instance.PlayerRole.ResourceManager.Gold,
                ItemProgressBar.ProgressType.Money,
                ItemProgressBar.TextSuffixFormat.Current, true);
            LableNumAnim anim = myGoldProgress.description.gameObject.GetComponent<LableNumAnim>() ?? myGoldProgress.description.gameObject.AddComponent<LableNumAnim>();
            anim.SetAnimation(lastFrameMyGold, Level.Instance.PlayerRole.ResourceManager.Gold, 30, null, true);
            TweenScale tween = goldIcon.GetComponent<TweenScale>();
            tween.Reset();
            tween.Play(true);
            lastFrameMyGold = Level.Instance.PlayerRole.ResourceManager.Gold;
        }

        if (lastFrameMyMana != Level.Instance.PlayerRole.ResourceManager.Mana)
        {
            myManaProgress.FillData(string.Empty, null,
    Level.Instance.PlayerRole.ResourceManager.ManaCapacity,
    Level.Instance.PlayerRole.ResourceManager.Mana,
    ItemProgressBar.ProgressType.Money,
    ItemProgressBar.TextSuffixFormat.Current, true);
            LableNumAnim anim = myManaProgress.description.gameObject.GetComponent<LableNumAnim>() ?? myManaProgress.description.gameObject.AddComponent<LableNumAnim>();
            anim.SetAnimation(lastFrameMyMana, Level.Instance.PlayerRole.ResourceManager.Mana, 30, null, true);
            TweenScale tween = manaIcon.GetComponent<TweenScale>();
            tween.Reset();
            tween.Play(true);
            lastFrameMyMana = Level.Instance.PlayerRole.ResourceManager.Mana;
        }

        // Stars: one at 50% damage or more, one when the main building is destroyed, and always 3
        // at 100%. For example, 0.62 with the main building down gives 2 stars and the label
        // "62%", since the text is floored.
        float damagePercent = Level.Instance.DefendRole.BuildingTotalDamagePercent();
        overallDamage.text = Mathf.FloorToInt(damagePercent * 100) + "%";
        damageProgress.sliderValue = damagePercent;
        int star = 0;
        if (damagePercent >= 0.5f)
        {
            ++star;
        }
        if (Level.Instance.DefendRole.BuildingMain != null &&
            Level.Instance.DefendRole.BuildingMain.IsDestroyed())
        {
            ++star;
        }

        if (damagePercent >= 1.0f)
        {
            star = 3;
        }
        for (int i = 0; i < star; ++i)
        {
            damageStars[i].spriteName = "Star2";
        }
        for (int i = star; i < damageStars.Length; ++i)
        {
            damageStars[i].spriteName = "Star2Black";
        }

        //skil cd progress
        if (Level.Instance.PlayerRole.Troops.dropedHero != null)
        {
            HeroBase drpHero = Level.Instance.PlayerRole.Troops.dropedHero;
            SkillInfo[] skills = Level.Instance.PlayerRole.Troops.GetSkillInfos();
            if (skills != null)
            {
                for (int i = 0; i < skills.Length; ++i)
                {
                    // Cooldown progress is rest time over total time, or 0 when the total is 0. A
                    // skill with no uses left has its button disabled.
                    float d = drpHero.GetBattleSkillCollDownRestTime((HeroSkill)skills[i].heroSkillType);
                    long t = drpHero.GetBattleSkillCollDownTotalTime((HeroSkill)skills[i].heroSkillType);
                    float progress = 0;
                    if (t > 0)
                    {
                        progress = d / t;
                    }
                    dropHeroSkillList.UpdateCdProgress(i, progress);
                    if (skills[i].skillAvailableCount <= 0)
                    {
                        dropHeroSkillList.SetBtnEnableSpecific(i, false);
                    }
                }
            }
        }

        // In PvP the label shows the seconds left, clamped at 0. During an event run the label is
        // blanked and currSecond stays 0, so for a positive _endTime the timeouts below cannot
        // fire.
        long currSecond = 0;
        if (LevelStageConfig.Pvp)
        {
            currSecond = TimerManager.GetSecondFromTodayDateTime();
            labelTime.text = TimerManager.SecondFormatToString(System.Math.Max(0, (int)(_endTime - currSecond)), 2);
        }

        if (EventManage.Instance.GetEventRun)
        {
            labelTime.text = string.Empty;
            currSecond = 0;
        }

        switch (_state)
        {
            case StateType.WaitStart:
                {
                    break;
                }
            case StateType.ViewTarget:
                {
                    if (LevelStageConfig.Pvp && currSecond >= _endTime)
                    {
                        // When the scouting countdown runs out, the battle starts with a deadline
                        // 150 seconds after now.
                        StartBattle(TimerManager.GetSecondFromTodayDateTime() + 150);
                    }
                    break;
                }
            case StateType.StartBattle:
            case StateType.StartVictory:
                {
                    if (LevelStageConfig.Pvp && currSecond >= _endTime)
                    {
                        // When the battle deadline passes, the game ends without confirmation. The
                        // return skips the rest of this frame's refresh.
                        OnGameEnd(1);
                        return;
                    }
                    break;
                }
        }

        // Runs only when no timeout ended the battle on this frame.
        RefreshSkillTimer();

        HeroBase _dropedHero = Level.Instance.PlayerRole.Troops.dropedHero;
        if (_dropedHero != null
            && heroHpBar != null)
        {
            // Same low-HP rule as in Active, applied to the deployed hero every frame.
            heroHpBar.sliderValue = _dropedHero.HP / _dropedHero.CurrentMaxHP;
            if (heroHpBar.sliderValue < 0.25f)
            {
                _heroHpBarTweener.enabled = true;
                heroHpSprite.spriteName = "HpColor";
            }
            else
            {
                _heroHpBarTweener.color = Color.white;
                _heroHpBarTweener.enabled = false;
                heroHpSprite.spriteName = "HpColor";
            }
        }



    }
    #endregion


    /// <summary>
    /// A deadline of 0 or less means no scouting countdown, so the view waits in WaitStart.
    /// Otherwise it counts down in ViewTarget.
    /// </summary>
    public void StartViewTarget(long endTime)
    {
        _endTime = endTime;
        if (_endTime <= 0)
        {
            GotoState(StateType.WaitStart);
        }
        else
        {
            GotoState(StateType.ViewTarget);
        }
    }
    /// <summary>
    /// Shows the protected-range tiles with fixed colors, then sets the deadline and the state.
    /// RefreshDropRate runs last because it shows the live rate only once the state is StartBattle.
    /// </summary>
    public void StartBattle(long endTime)
    {
        //强制显示守护缓冲带
        Level.Instance.ProtectRangeTileMap.ShowHideProtectTiles(true,
            new Color(99f / 255, 52f / 255, 0, 43f / 255),
            new Color(209f / 255, 60f / 255, 79f / 255, 129f / 255),
            5, false);

        _endTime = endTime;
        GotoState(StateType.StartBattle);
        RefreshDropRate();
    }
    /// <summary>
    /// Keeps the existing deadline and changes the labels and state only.
    /// </summary>
    public void StartVictory()
    {
        GotoState(StateType.StartVictory);
    }
    /// <summary>
    /// True in either fighting state, including after StartVictory.
    /// </summary>
    public bool IsBattleStart()
    {
        return _state == StateType.StartBattle || _state == StateType.StartVictory;
    }
    public bool IsStartVictory()
    {
        return _state == StateType.StartVictory;
    }
    public bool IsBattleEnd()
    {
        return _state == StateType.BattleEnd || _state == StateType.BattleComplete;
    }

    /// <summary>
    /// Updates buttons and labels for the target state, then stores it. Entering StartBattle also
    /// stamps the replay's beginTime and shows the damage panel at "0%". States without a case here
    /// are only stored.
    /// </summary>
    private void GotoState(StateType st)
    {
        switch (st)
        {
            case StateType.WaitStart:
                {
                    btnNextPlayer.gameObject.SetActive(false);
                    labelEndBattle.text = Localization.instance.Get("BATTLE_INTERFACE_END_BATTLE");
                    labelTimeTitle.text = string.Empty;
                    labelTime.text = string.Empty;
                    break;
                }
            case StateType.ViewTarget:
                {
                    // During scouting, the next-player button is offered only outside revenge
                    // battles.
                    btnNextPlayer.gameObject.SetActive(BattleLogManager.Instance.RevengeBattleId <= 0);
                    labelEndBattle.text = Localization.instance.Get("BATTLE_INTERFACE_END_BATTLE");
                    labelTimeTitle.text = Localization.instance.Get("BATTLE_INTERFACE_START_BATTLE_COUNT_DOWN");
                    break;
                }
            case StateType.StartBattle:
                {
                    _replay.beginTime = Level.Instance.levelTime;
                    btnNextPlayer.gameObject.SetActive(false);
                    overallDamage.transform.parent.gameObject.SetActive(true);
                    overallDamage.text = "0%";
                    labelEndBattle.text = Localization.instance.Get("BATTLE_INTERFACE_SURRENDER");
                    if (LevelStageConfig.Pvp)
                    {
                        labelTimeTitle.text = Localization.instance.Get("BATTLE_INTERFACE_END_BATTLE_COUNT_DOWN");
                    }
                    else
                    {
                        labelTimeTitle.text = string.Empty;
                    }
                    break;
                }
            case StateType.StartVictory:
                {
                    labelEndBattle.text = Localization.instance.Get("BATTLE_INTERFACE_END_BATTLE");
                    if (LevelStageConfig.Pvp)
                    {
                        labelTimeTitle.text = Localization.instance.Get("BATTLE_INTERFACE_END_BATTLE_COUNT_DOWN");
                    }
                    else
                    {
                        labelTimeTitle.text = string.Empty;
                    }
                    break;
                }
        }
        _state = st;

    }
    /// <summary>
    /// Ensures the hero and back-home buttons each carry one EventButton with its tip type. During
    /// an event run the back-home button is hidden.
    /// </summary>
    protected void RegiestTipEvent()
    {
        {
            EventButton btnEvent = dropHero.GetComponent<EventButton>();
            if (btnEvent == null)
                btnEvent = dropHero.gameObject.AddComponent<EventButton>();
            btnEvent.RegiestTipEvent(TipButtonType.BtnHeroAtk);
        }
        {
            EventButton btnEvent = btnBackHome.GetComponent<EventButton>();
            if (btnEvent == null)
                btnEvent = btnBackHome.gameObject.AddComponent<EventButton>();
            btnEvent.RegiestTipEvent(TipButtonType.BtnEndBattle);
        }
        if (EventManage.Instance.GetEventRun)
        {
            btnBackHome.gameObject.SetActive(false);
        }


    }

}
