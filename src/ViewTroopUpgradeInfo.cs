/*
 * Shows a troop type's next research level and starts the upgrade, buying any mana shortfall with
 * crystals. RefreshView sets _missCost and _needCost from current mana and the next level's cost.
 * OnUpgrade either starts the upgrade directly or opens a crystal purchase box. That box's
 * callback runs OnBuyEnergy, then CrystalCost, then DelOnBought, which spends the held mana and
 * starts research. These steps share both cost fields, so a refresh must precede a click.
 */
using UnityEngine;
using NDataType = AutoGenerate.Type;
using Message;

[AddComponentMenu("UI/Views/ViewTroopUpgradeInfo")]
class ViewTroopUpgradeInfo : ViewBase
{
    public UILabel title;

    public UISprite troopIcon;
    public UILabel upgradeTime;
    public UILabel upgradeCost;
    public ItemButton btnUpgrade;

    public PanelTroopAttributeChangeList attributeChangeList;
    public PanelTroopPropertyList propertyList;

    BuildingResearchCenter _researchCenter;
    int _troopType;
    int _missCost;   //Mana cost of missing, if not equal 0, mean mana is in shortage
    int _needCost;   //Need to fill the shortage

    protected override void Init()
    {
        base.Init();
        btnUpgrade.SetBtnCallback(0, OnUpgrade);
    }

    public override float ZPos
    {
        get
        {
            return -100f;
        }
    }

    void OnUpgrade(int idx)
    {
        // This blocks a second upgrade while research is already running.
        if (_researchCenter.IsUpgradingTroop())
        {
            LeTextAnimatorManager.ThrowScreenEffect(
                "ui/TextEffect/ScreenTextEffect", Localization.instance.Get("RESEARCH_IN_PROGRESS"), LeTextAnimatorManager.Red);
            return;
        }

        if (_missCost > 0)
        {
            // A shortfall larger than ManaCapacity is rejected before any purchase prompt is
            // shown.
            if (_missCost > Level.Instance.PlayerRole.ResourceManager.ManaCapacity)
            {
                LeTextAnimatorManager.ThrowScreenEffect(
                    "ui/TextEffect/ScreenTextEffect", Localization.instance.Get("MESSAGE_CANTBUY_ENERGY"), LeTextAnimatorManager.Red);
                return;
            }

            // After this, _needCost holds only the part paid from current mana (all of it, at every click).
            // Example: cost 500, mana 300, so missing 200 and _needCost becomes 300.
            _needCost = Level.Instance.PlayerRole.ResourceManager.Mana;

            // The crystal price covers only the missing mana, and the same price is passed as the
            // message box's last argument.
            int needCostCrystal = ResourceManager.NeedCostCrystal2Energy(_missCost);

            // The "&n&" marker in the localized text is replaced with the missing amount.
            string message = UtilityEx.TranTextBySymbol(Localization.instance.Get("BUY_THE_MISSING_ENERGY"), "&n&", _missCost.ToString());

            MessageBoxManager.Instance.OpenMessageBoxCost(
                Localization.instance.Get("YOU_NEED_MORE_ENERGY"),
                message,
                needCostCrystal.ToString(), 
                "Crystal", OnBuyEnergy, needCostCrystal);

        }
        else
        {
            // With no shortfall, the upgrade starts at once without a dialog.
            DelOnBought();
        }
    }

    void OnBuyEnergy(int idx)
    {
        // The shared crystal-cost context is filled before CrystalCost, tagging the spend with
        // this troop id and its research time. DelOnBought is handed over as the completion
        // callback.
        ResourceManager.costCrystalsContex.costEventType = Message.RecordMessageEncoder.CostCrystalsEventType.startupTech;
        ResourceManager.costCrystalsContex.techId = _troopType;
        ResourceManager.costCrystalsContex.leftTime = _researchCenter.ResearchTime(_troopType);

        Level.Instance.PlayerRole.ResourceManager.CrystalCost(idx, DelOnBought);
    }

    void DelOnBought()
    {
        // With a shortfall, ManaCost spends _needCost, which is the mana held at click time, and
        // UpgradeTroop gets true. For example, with a cost of 500 and mana of 300, 300 is spent
        // here. When mana covered the whole cost, UpgradeTroop gets false and no mana is spent in
        // this method.
        if (_missCost > 0)
        {
            Level.Instance.PlayerRole.ResourceManager.ManaCost(
                _needCost,
                false,
                null
                );

            _researchCenter.UpgradeTroop(_troopType, true);
        }
        else
        {
            _researchCenter.UpgradeTroop(_troopType, false);
        }

        // The button state is refreshed before returning, disabled if research is now running.
        btnUpgrade.SetButtonEnable(!_researchCenter.IsUpgradingTroop());

        ReturnView(0);
    }

    public void OpenView(int troopType, BuildingResearchCenter researchCenter)
    {
        _researchCenter = researchCenter;
        _troopType = troopType;

        // The open animation runs only when the view is inactive. Reopening while shown just swaps
        // the troop and research center.
        if (!gameObject.activeSelf)
        {
            ActiveAnim(true);
        }
    }

    public override void RefreshView()
    {
        base.RefreshView();

        attributeChangeList.RefreshItemsByData(_troopType,
            _researchCenter);

        string iconName = ((NDataType.TroopName)_troopType).ToString();

        troopIcon.spriteName = iconName;
        troopIcon.MakePixelPerfect();
        
        Role role = Level.Instance.PlayerRole;

        TroopData preTroopData = _researchCenter.Role.ResearchCenterManager.GetTroopData(_troopType);
        TroopData nextTroopData = new TroopData();
        
        // GetNextLevelData returns false at max level, leaving nextTroopData freshly constructed.
        // Its ResearchCost still feeds the shortage check below.
        bool bMaxLv = !_researchCenter.GetNextLevelData(_troopType, nextTroopData);
        string levelStr = string.Empty;
        if (bMaxLv)
        {
            levelStr = Localization.instance.Get("HERO_LEVEL") + preTroopData.Level + " Max";
            upgradeTime.text = "0s";
            upgradeCost.text = "0";
        }
        else
        {
            levelStr = Localization.instance.Get("HERO_LEVEL") + nextTroopData.Level;
            upgradeTime.text = TimerManager.SecondFormatToString(nextTroopData.ResearchTime, 2, false);
            upgradeCost.text = nextTroopData.ResearchCost.ToString();
        }
        
        title.text = Localization.instance.Get("TROOP_DETAIL_TROOPNAME_" + iconName) + "(" + levelStr + ")";

        // Both fields are reset on every refresh. For example, with a cost of 500 and mana of 300,
        // _missCost becomes 200 and the cost label turns red.
        _missCost = 0;
        _needCost = nextTroopData.ResearchCost;

        //check if mana is in shortage
        if (role.ResourceManager.Mana < nextTroopData.ResearchCost)
        {
            _missCost = nextTroopData.ResearchCost -
                role.ResourceManager.Mana;

            upgradeCost.color = Color.red;
        }
        else
        {
            upgradeCost.color = Color.white;
        }

        btnUpgrade.SetButtonEnable(!_researchCenter.IsUpgradingTroop());

        propertyList.RefreshItemsByData(role.GetSoldierInfo(_troopType));


        //adjust btn
        ItemPosAnchorAdjuster adjuster = btnUpgrade.GetComponentInChildren<ItemPosAnchorAdjuster>();
        // The adjuster is repositioned after the cost label's text and colour have changed.
        if (adjuster != null) { adjuster.repositionNow = true; }
    }
    
}
