/*
 * Shows the detail screen of one hero: title, icon, rank, experience, life and damage bars, skill
 * slots and the equipped item with its bonuses. OpenView stores the hero and shows the view if it
 * is hidden. RefreshView writes the fixed text and calls RefreshViewData, while OnUpdate keeps
 * skills and life current every frame. Buttons open the experience store, offer to spend crystal
 * to finish healing, return to the hiring screen, or open the inventory from the equipment slot.
 */
using UnityEngine;
using AutoGenerate.Type;

/// <summary>
/// 英雄管理界面
/// </summary>
[AddComponentMenu("UI/Views/ViewHeroManage")]
class ViewHeroManage : ViewBase
{
    public UILabel viewTitle;

    public UISprite heroIcon;                   //英雄图标
    public UILabel heroTitle;                   //英雄头衔
    public UILabel heroLv;                      //英雄等级
    public ItemProgressBar expBar;              //经验进度条
    public ItemButton btnAddExp;                //增加经验
    public ItemProgressBar lifeBar;             //血量进度条
    public ItemButton btnCureLife;              //回复血量
    public ItemProgressBar dpsBar;              //每秒伤害进度条
    public PanelHeroSkillSlotList skillSlotList;//技能列表
    public ItemHeroEquipSlot equipSlot;
    public UILabel equipHint;

    /// <summary>
    /// The hero whose data is shown. While it is null, RefreshView, OnUpdate and RefreshViewData
    /// skip all hero work.
    /// </summary>
    private HeroBase _selHero;

    public override float ZPos
    {
        get
        {
            return -70.0f;
        }
    }

    protected override void Init()
    {
        base.Init();
        btnAddExp.SetBtnCallback(0, OnAddExp);
        btnCureLife.SetBtnCallback(0, OnSpeedCuredClick);
        RegiestTipEvent();

        // The return button goes back to the hiring screen instead of only closing this one.
        btnReturn.SetBtnCallback(0, OnShowHeroHirePage);
    }

    private void OnShowHeroHirePage(int idx)
    {
        ViewHeroHire view = UIManager.Instance.GetViewByType(typeof(ViewHeroHire)) as ViewHeroHire;
        if (view != null)
        {
            // No focus hero is passed, so the hiring screen scrolls to the player's active hero.
            view.OpenView(Level.Instance.PlayerRole.GetBuildingByType(10) as BuildingShrine);
        }
    }

    private void OnAddExp(int idx)
    {
        if (_selHero != null)
        {
            ViewStoreBuilding view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
            if (view != null)
            {
                view.selHero = _selHero;
                // The store view is reused, pointed at this hero and switched to the experience
                // store. It is animated in only when hidden, so an open store just changes mode.
                view.SetStoreType(ViewStore.StoreType.EXP);
                if (!view.gameObject.activeSelf)
                {
                    view.ActiveAnim(true);
                }
            }
        }
    }

    private void OnSpeedCuredClick(int idx)
    {
        if (_selHero != null)
        { 
            if (_selHero.CanSpeedUpCured())
            {
                // The crystal price is derived from the remaining cure time. The refresh and
                // confirm callbacks recompute it, so the price follows the time left.
                float restTime = _selHero.GetRestCureTime();
                int needCrystal = ResourceManager.NeedCostCrystal2Speed(restTime);
                MessageBoxManager.Instance.OpenMessageBoxCost(Localization.instance.Get("SPEED_UP_REGENERATION"), string.Format(Localization.instance.Get("SPEED_UP_REGENERATION_CONFIRM"), TimerManager.SecondFormatToString(System.Convert.ToInt64(restTime), 2, false)), needCrystal.ToString(), "Crystal", OnAddHeroHpConfirm, 0, AddHpMsgBoxRefreshFunc);
            }
            else
            {
                // With no speed-up possible, red screen text is shown instead of the prompt.
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_HERO_CANNOT_REGENERATION"), LeTextAnimatorManager.Red, false, 0.0f);
            }
        }
    }

    private void AddHpMsgBoxRefreshFunc(MessageBoxCost msgbox)
    {
        // The box refresh and the confirm both act on _selHero, the hero shown in this view.
        HeroBase hero = _selHero;

        // Each refresh of the box rewrites the message and price from the current rest time. Once
        // speeding up is no longer possible, the box closes itself.
        if (hero != null && hero.CanSpeedUpCured())
        {
            float restTime = hero.GetRestCureTime();
            int needCrystal = ResourceManager.NeedCostCrystal2Speed(restTime);
            msgbox.message.text = string.Format(Localization.instance.Get("SPEED_UP_REGENERATION_CONFIRM"), TimerManager.SecondFormatToString(System.Convert.ToInt64(restTime), 2, false));
            msgbox.submitMsg.text = needCrystal.ToString();
        }
        else
        {
            msgbox.Close();
        }
    }

    private void OnAddHeroHpConfirm(int idx)
    {
        HeroBase hero = _selHero;

        // The check is repeated at confirm time because the state may change while the box is
        // open. The charge is the cost of the time left at that moment, not the price first shown.
        if (hero != null && hero.CanSpeedUpCured())
        {
            float restTime = hero.GetRestCureTime();
            int needCrystal = ResourceManager.NeedCostCrystal2Speed(restTime);

            hero.SpeedUpCure(needCrystal);
        }
    }

    public void OpenView(HeroBase hero)
    {
        _selHero = hero;
        // Calling this on an already open view swaps the hero without replaying the show
        // animation.
        if (!gameObject.activeSelf)
        {
            ActiveAnim(true);
        }
    }

    public override bool IsShowBackground()
    {
        return !ItemAdjusterBase.Is3and2Resolution();
    }

    public override void RefreshView()
    {
        base.RefreshView();
        // The return button is enabled on every refresh, even before the null check.
        EnableReturn(true);

        if (_selHero == null)
        {
            return;
        }
        // The title joins the localized hero name with the level text formatted with the hero's
        // level. The rank key uses the HeroTitle enum name of the hero's title value.
        viewTitle.text = Localization.instance.Get("HERO_NAME_" + _selHero.HeroName) + string.Format(Localization.instance.Get("HERO_LEVEL_TITLE"), _selHero.HeroLevel);
        heroIcon.spriteName = _selHero.HeroName.ToString();
        heroTitle.text = Localization.instance.Get("HERO_TITLE_"+(HeroTitle)_selHero.HeroTitle);
        // Integer Random.Range excludes its upper bound, so this picks TIPS_1, TIPS_2 or TIPS_3.
        equipHint.text = Localization.instance.Get("TIPS_" + (Random.Range(0, 3)+1));
        RefreshViewData();
    }

    protected override void OnUpdate()
    {
        if (_selHero == null)
        {
            return;
        }
        
        skillSlotList.RefreshItemsByData(_selHero);
        // Life and skills refresh every frame, while experience, DPS and equipment change only
        // through RefreshViewData.
        RefreshHp();
        Level.Instance.PlayerRole.heroSummonManager.UpdateSkillCollDown();
    }

    private void RefreshHp()
    {
        // Life is the base maximum and CurrentMaxHP the maximum with buffs. Their difference is
        // added to the current/base text as a green bonus or a red malus.
        int heroMaxLife = _selHero.Life;
        int heroMaxHpWithBuffer = System.Convert.ToInt32(_selHero.CurrentMaxHP);
        int heroCurHp = _selHero.HP;
        int heroAddHp = heroMaxHpWithBuffer - heroMaxLife;

        string desc = Localization.instance.Get("INFO_HP") + heroCurHp + "/" + heroMaxLife;

        if (heroAddHp > 0)
        {
            desc += "[AAFF30]+" + heroAddHp + "[-]";
            // The bar's extra segment becomes only the part of current HP above the base maximum.
            // With base 100, buffed 120 and 110 HP this is 10, so the bar gets max 120, main 100,
            // extra 10.
            heroAddHp = heroCurHp > heroMaxLife ? (heroCurHp - heroMaxLife) : 0;
        }
        else if (heroAddHp < 0)
        {
            // A negative bonus shows in red and is dropped from the bar. With buffed max 80 and 70
            // HP the bar gets max 80, main 70, extra 0.
            desc += "[FF2325]" + heroAddHp + "[-]";
            heroMaxLife = heroMaxHpWithBuffer;
            heroAddHp = 0;
        }

        lifeBar.FillData2(desc, string.Empty, heroMaxHpWithBuffer, heroCurHp - heroAddHp, heroAddHp);
    }


    /// <summary>
    /// 刷新界面数据
    /// </summary>
    private void RefreshViewData()
    {
        if (_selHero == null)
        {
            return;
        }
        string desc;
        int amount;
        int currentExp;
        // At max level the bar uses the experience of the level below max for both numbers, so it
        // reads full as n/n.
        if (_selHero.HeroLevel >= _selHero.MaxLevel)
        {
            amount = currentExp = _selHero.GetExp(_selHero.MaxLevel - 1);
            desc = Localization.instance.Get("INFO_EXP") + currentExp + "/" + currentExp;
        }
        else
        {
            // Otherwise Exp is the bar's total and CurrentExp the filled amount, shown as
            // current/total.
            amount = _selHero.Exp;
            currentExp = _selHero.CurrentExp;
            desc = Localization.instance.Get("INFO_EXP") + currentExp + "/" + amount;
        }

        expBar.FillData2(desc, string.Empty, amount, currentExp);

        // The DPS bar's total is the damage at max level.
        int totalDps = _selHero.GetDps(_selHero.MaxLevel);
        int heroDpsWithBuffer = System.Convert.ToInt32(_selHero.GetBufferedDamagePerSecond());
        int currentDps = currentDps = _selHero.Dps;
        int addedDps = heroDpsWithBuffer - currentDps;

        desc = Localization.instance.Get("INFO_DPS") + _selHero.Dps;
        // With Dps 50, buffed 60 and max-level 100, the text is 50 with a green +10, and the bar
        // gets max 100, main 50, extra 10. A lower buffed value shows in red, and the bar fills
        // only to the buffed value.
        if (addedDps > 0)
        {
            desc += "[aaff30]+" + addedDps + "[-]";
        }
        else if(addedDps < 0)
        {
            desc += "[ff2325]" + addedDps + "[-]";
            currentDps = heroDpsWithBuffer;
            addedDps = 0;
        }

        if (totalDps <= heroDpsWithBuffer)
        {
            addedDps = heroDpsWithBuffer - _selHero.Dps;
        }
        dpsBar.FillData2(desc, string.Empty, totalDps, currentDps, addedDps);

        //更新血量
        RefreshHp();

        //更新技能列表
        skillSlotList.RefreshItemsByData(_selHero);

        //装备信息
        ItemHeroEquipSlotData equipSlotData = new ItemHeroEquipSlotData();
        // These defaults describe an empty slot: type -1, the Inventory icon, and a click that
        // opens the inventory. They stay when the hero has no equipment index or the lookup
        // returns null.
        equipSlotData.epuipType = -1;
        equipSlotData.icon = "Inventory";
        equipSlotData.delSel = OnOpenInventory;

        int euipIndex = _selHero.EquipmentPackage.EquipmentIndex;
        if (euipIndex >= 0)
        {
            EquipmentInfo equipinfo = Level.Instance.PlayerRole.InvetoryManager.GetEquipmentInfo(euipIndex);
            if (equipinfo != null)
            {
                equipSlotData.epuipType = (int)equipinfo.EquipName;
                equipSlotData.epuipName = string.Format("[{0}]{1}[-]", EquipmentInfo.GetEquipColorByQuanlity((EquipmentInfo.QualityType)equipinfo.Quality), EquipmentInfo.GetEquipmentName((EquipName)equipinfo.EquipName));

                // A non-empty owner adds the localized owner name followed by the EQUIP_TYPE_ONLY
                // text; otherwise that line is empty.
                if (equipinfo.EquipOwner != string.Empty)
                {
                    equipSlotData.epuipOnlyOwner = Localization.instance.Get("HERO_NAME_" + equipinfo.EquipOwner) + Localization.instance.Get("EQUIP_TYPE_ONLY");
                }
                else
                {
                    equipSlotData.epuipOnlyOwner = string.Empty;
                }

                equipSlotData.icon = EquipmentInfo.GetIconNameFromNameType((int)equipinfo.EquipName);

                // Each bonus adds one entry to three parallel lists: title, value text, and
                // whether it counts as positive. The lists must stay equal in length and order.
                if (equipinfo.IsBelongFilter(InventoryFilterType.HeroHp))
                {
                    equipSlotData.addedTitle.Add(Localization.instance.Get("HEROS_HP"));
                    equipSlotData.addedValue.Add(System.Convert.ToInt32(equipinfo.HeroLife) + "");
                    equipSlotData.addedPositive.Add(equipinfo.HeroLife >= 0);
                }

                if (equipinfo.IsBelongFilter(InventoryFilterType.HeroDps))
                {
                    equipSlotData.addedTitle.Add(Localization.instance.Get("HEROS_DPS"));
                    equipSlotData.addedValue.Add(System.Convert.ToInt32(equipinfo.HeroDps) + "");
                    equipSlotData.addedPositive.Add(equipinfo.HeroDps >= 0);
                }

                if (equipinfo.IsBelongFilter(InventoryFilterType.TroopHp))
                {
                    equipSlotData.addedTitle.Add(Localization.instance.Get("TROOPS_HP"));
                    // Troop bonuses are fractions shown as percents, so 0.25 becomes 25%.
                    equipSlotData.addedValue.Add(System.Convert.ToInt32(equipinfo.TroopLifePercent * 100f) + "%");
                    equipSlotData.addedPositive.Add(equipinfo.TroopLifePercent >= 0f);
                }

                if (equipinfo.IsBelongFilter(InventoryFilterType.TroopDps))
                {
                    equipSlotData.addedTitle.Add(Localization.instance.Get("TROOPS_DPS"));
                    equipSlotData.addedValue.Add(System.Convert.ToInt32(equipinfo.TroopDpsPercent * 100f)+ "%");
                    equipSlotData.addedPositive.Add(equipinfo.TroopDpsPercent >= 0f);
                }

                if (equipinfo.AddLuck != 0f)
                {
                    equipSlotData.addedTitle.Add(Localization.instance.Get("YOUR_LUCK"));
                    equipSlotData.addedValue.Add(System.Convert.ToInt32(equipinfo.AddLuck) + "");
                    equipSlotData.addedPositive.Add(equipinfo.AddLuck >= 0f);
                }

                // Rows for the skill named by EquipAffectHeroSkill are added only when it is above
                // zero. Each nonzero field adds a row titled with that skill plus the field name.
                if (equipinfo.EquipAffectHeroSkill > 0)//修改英雄技能
                {
                    HeroSkill equipAffectHeroSkill = (HeroSkill)equipinfo.EquipAffectHeroSkill;
                    string command = string.Empty;
                    string param = string.Empty;
                    // Damage is a fraction shown as a percent, and values within 0.001 of zero
                    // count as none.
                    if (System.Math.Abs(equipinfo.Damage) > 0.001)
                    {
                        command = Localization.instance.Get("EQUIP_AFFECT_HERO_SKILL_" + equipAffectHeroSkill) + " " + Localization.instance.Get("DAMAGE");
                        param = System.Convert.ToInt32(equipinfo.Damage * 100.0f) + "%";
                        equipSlotData.addedTitle.Add(command);
                        equipSlotData.addedValue.Add(param);
                        equipSlotData.addedPositive.Add(equipinfo.Damage >= 0);
                    }

                    if (equipinfo.Number != 0)
                    {
                        command = Localization.instance.Get("EQUIP_AFFECT_HERO_SKILL_" + equipAffectHeroSkill) + " " + Localization.instance.Get("QUANTITY");
                        param = equipinfo.Number + "";
                        equipSlotData.addedTitle.Add(command);
                        equipSlotData.addedValue.Add(param);
                        equipSlotData.addedPositive.Add(equipinfo.Number >= 0);
                    }

                    if (equipinfo.Duration != 0)
                    {
                        command = Localization.instance.Get("EQUIP_AFFECT_HERO_SKILL_" + equipAffectHeroSkill) + " " + Localization.instance.Get("DURATION");
                        param = equipinfo.Duration + "";
                        equipSlotData.addedTitle.Add(command);
                        equipSlotData.addedValue.Add(param);
                        equipSlotData.addedPositive.Add(equipinfo.Duration >= 0);
                    }

                    if (equipinfo.CastDistance != 0)
                    {
                        command = Localization.instance.Get("EQUIP_AFFECT_HERO_SKILL_" + equipAffectHeroSkill) + " " + Localization.instance.Get("RADIUS");
                        param = equipinfo.CastDistance + "";
                        equipSlotData.addedTitle.Add(command);
                        equipSlotData.addedValue.Add(param);
                        equipSlotData.addedPositive.Add(equipinfo.CastDistance >= 0);
                    }

                    if (equipinfo.Amount != 0)
                    {
                        command = Localization.instance.Get("EQUIP_AFFECT_HERO_SKILL_" + equipAffectHeroSkill) + " " + Localization.instance.Get("AMOUNT");
                        param = equipinfo.Amount + "";
                        equipSlotData.addedTitle.Add(command);
                        equipSlotData.addedValue.Add(param);
                        equipSlotData.addedPositive.Add(equipinfo.Amount >= 0);
                    }
                }
            }
        }
        // The slot is filled in every case, so a hero without equipment shows the empty inventory
        // slot.
        equipSlot.FillData(equipSlotData);
    }
    /// <summary>
    /// 打开背包准备装备
    /// </summary>
    private void OnOpenInventory(int idx)
    {
        ViewInventoryMain view = UIManager.Instance.GetViewByType(typeof(ViewInventoryMain)) as ViewInventoryMain;
        view.OpenView(_selHero.Info);
    }

    void RegiestTipEvent()
    {
        // Each of the four buttons gets its own tip type, with an EventButton added first where
        // the button lacks one.
        EventButton eventButton = btnClose.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = btnClose.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(TipButtonType.BtnHeroInfoBack);

        eventButton = btnAddExp.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = btnAddExp.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(TipButtonType.BtnAddExp);

        eventButton = btnReturn.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = btnReturn.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(TipButtonType.BtnHeroInfoReturn);

        eventButton = btnCureLife.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = btnCureLife.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(TipButtonType.BtnAddHeroHP);

    }
}
