/*
 * Builds a grid of hero buttons from the role's hero settings, plus two fixed locked entries, and
 * passes the list to the base grid refresh. Each entry takes its lock state from the shrine level
 * and its hired, level and assigned state from the player's summon manager. Selecting a hired hero
 * opens its management view; selecting an unhired one opens a cost prompt whose confirm calls
 * OnBuy. OnBuy summons only if the shrine level still meets the requirement. Assigning sets the
 * active hero, broadcasts a message and refreshes with the scroll position kept, then sends that
 * hero to camp and other visible heroes to the shrine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.Type;

[AddComponentMenu("UI/Panels/PanelHeroButtons")]
class PanelHeroButtons : PanelGrid
{
    BuildingShrine _shrine;
    Role _role;
    /// <summary>
    /// Filled from the role on the first refresh and reused afterwards, so a later call with a
    /// different role still lists the first role's heroes.
    /// </summary>
    private readonly List<AutoGenerate.Data.AllHeroSettingsProperty> _heroSettings = new List<AutoGenerate.Data.AllHeroSettingsProperty>();

    public  void RefreshItemsByData(Role role, BuildingShrine shrine, bool bRecoredLastPos = false)
    {
        _shrine = shrine;
        _role = role;
        if (_heroSettings.Count == 0)
        {
            _role.GetHeroInfos(_heroSettings);
        }
        int buttonNumber = 0;
        List<ItemDataBase> data = new List<ItemDataBase>();
        foreach (AutoGenerate.Data.AllHeroSettingsProperty h in _heroSettings)
        {
            ItemHeroButtonData sb = new ItemHeroButtonData();
            data.Add(sb);
            buttonNumber++;

            // A null info means the hero is not hired: level shows 1, hired and assigned are false
            // and the title is empty.
            HeroInfo info  = Level.Instance.PlayerRole.GetHeroSummonManager().GetHeroInfoByType(h.HeroName);


            int currentHeroName = Level.Instance.PlayerRole.currentActiveHeroName;

            sb.heroType =(int)h.HeroName;
            sb.heroName = h.HeroName.ToString();
            sb.delSelect = OnSelect;
            sb.dedAssigne = OnAssinge;
            if (_shrine != null)
            {
                // Unlocked when the shrine level is at least the required level. With no shrine,
                // every hero is locked.
                sb.bUnLock = h.ShrineLevelRequired <= _shrine.BuildingLevel;
            }
            else
            {
                sb.bUnLock = false;
            }
            
            // The required shrine level replaces the "&n&" marker in the localized requirement
            // text.
            sb.requireInfo = UtilityEx.TranTextBySymbol(Localization.instance.Get("HERO_REQUIREMENT"), "&n&", h.ShrineLevelRequired + string.Empty);
            sb.cost = h.HireCost;
            sb.icon = sb.heroName;
            // Mana costs show the "Energy" icon; other cost types use their enum name as the icon.
            sb.costIcon = h.HireCostType == CostType.Mana ? "Energy" : h.HireCostType.ToString();
            sb.level = info == null ? 1 : info.Level;
            sb.bHired = info != null ;
            if (info != null)
            {
                // Assigned only when the hired hero matches the player's current active hero.
                sb.bAssigned = info.HeroName == currentHeroName;
            }
            else
            {
                sb.bAssigned = false;
            }
            sb.title = info == null  ? string.Empty :  Localization.instance.Get("HERO_TITLE_" + ((HeroTitle)info.HeroTitle));
            sb.details = Localization.instance.Get("HERO_INFO_" + h.HeroName);
        }
        // The placeholder entries are added after the real heroes, so they fill the last two
        // slots.
        AddCommingSoonHero(data);

        RefreshItemsByData(data, bRecoredLastPos);
    }

    /// <summary>
    /// Adds two locked, unhired, zero-cost entries with heroType 0 whose requirement text is the
    /// COMMING_SOON string.
    /// </summary>
    private  void AddCommingSoonHero(List<ItemDataBase> datas)
    {
        ItemHeroButtonData item = new ItemHeroButtonData();
        item.bAssigned = false;
        item.bHired = false;
        item.bUnLock = false;
        item.cost = 0;
        item.costIcon = string.Empty;
        item.details =  Localization.instance.Get("HERO_INFO_LIEREN");
        item.heroType = 0;
        item.heroName = "LIEREN";
        item.icon = "Lieren";
        item.level = 0;
        item.title = string.Empty;
        item.requireInfo = Localization.instance.Get("COMMING_SOON");
        datas.Add(item);

        item = new ItemHeroButtonData();
        item.bAssigned = false;
        item.bHired = false;
        item.bUnLock = false;
        item.cost = 0;
        item.costIcon = string.Empty;
        item.details =  Localization.instance.Get("HERO_INFO_FANGZHUAN");
        item.heroType = 0;
        item.heroName = "FANGZHUAN";
        item.icon = "Fangzhuan";
        item.level = 0;
        item.title = string.Empty;
        item.requireInfo = Localization.instance.Get("COMMING_SOON");
        datas.Add(item);
    }

    /// <summary>
    /// Pairs each data entry with the pooled item at the same index. Items that are not hero
    /// buttons are skipped.
    /// </summary>
    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            ItemHeroButton sb = _buttons[i] as ItemHeroButton;
            if (sb == null)
            {
                continue;
            }
            sb.FillData(data[i] as ItemHeroButtonData);
          
            RegiestTipEvent(sb,((ItemHeroButtonData)data[i]).heroType);
        }
    }

    /// <summary>
    /// The refresh passes true so the scroll offset survives the rebuild. Heroes are then matched
    /// to the assigned type by their numeric hero name.
    /// </summary>
    private  void OnAssinge(int type)
    {
		QuestGotoHelp.HideArrow();
        Level.Instance.PlayerRole.currentActiveHeroName = type;

        MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.AssignNewHero));
        RefreshItemsByData(_role, _shrine, true);

        foreach (HeroBase hero in HeroUpdateManager.getHeroList())
        {
            if ((int)hero.HeroName == type)
            {
                hero.SetVisiable(true);
                hero.Move2Camp(false);
				
				switch(hero.HeroName)
				{
				// Plays the assign sound for the four listed hero types; any other type plays
				// nothing.
				case HeroName.Mage:
					AudioManager.Instance.PlayClip("vfx_mage_HireAndAssign_Successful");
					break;
				case HeroName.Ninja:
					AudioManager.Instance.PlayClip("vfx_ninja_HireAndAssign_Successful");
					break;
				case HeroName.Priest:
					AudioManager.Instance.PlayClip("vfx_priest_HireAndAssign_Successful");
					break;
				case HeroName.Swordman:
					AudioManager.Instance.PlayClip("vfx_swordman_HireAndAssign_Successful");
					break;
				default:
					break;
				}
            }
            else
            {
                // Only heroes that are visible and not assigned are sent back to the shrine.
                if (hero.isVisiable)
                {
                    hero.Move2Shrine();
                }
            }
        }
    }
    /// <summary>
    /// A hired hero opens the management view and returns. Otherwise a hire prompt opens only if a
    /// setting matches the type, so a type with no setting does nothing.
    /// </summary>
    private void OnSelect(int type)
    {
		QuestGotoHelp.HideArrow();
        HeroName heroType = (HeroName)type;
        HeroInfo info = Level.Instance.PlayerRole.GetHeroSummonManager().GetHeroInfoByType(heroType);
        if (info != null)
        {
            ViewHeroManage viewHeroManage = UIManager.Instance.GetViewByType(typeof(ViewHeroManage)) as ViewHeroManage;
            viewHeroManage.OpenView(Level.Instance.PlayerRole.GetHeroSummonManager().GetHeroByType(heroType));
            return;
        }

        AllHeroSettingsProperty property = _heroSettings.Find(tmp => tmp.HeroName == heroType);
        if (property !=  null)
        {
            MessageBoxManager.Instance.OpenMessageBoxCost(Localization.instance.Get("HIRE_HERO"),
                                                        UtilityEx.TranTextBySymbol(Localization.instance.Get("ARE_YOU_SURE_HIRE_HERO"), "&b&",Localization.instance.Get("HERO_NAME_" + heroType)),
                                                        property.HireCost + string.Empty,
                                                        property.HireCostType == CostType.Mana ? "Energy" : property.HireCostType.ToString(),
                                                         OnBuy,
                                                         type
            );
        }
    }

    /// <summary>
    /// Checks the shrine requirement again at confirm time. Without a shrine, isOK stays false and
    /// nothing is summoned.
    /// </summary>
    private void OnBuy(int type)
    {
		QuestGotoHelp.HideArrow();
        HeroName heroType = (HeroName)type;
        AllHeroSettingsProperty property = _heroSettings.Find(tmp => tmp.HeroName == heroType);
        bool isOK = false;
        if (_shrine != null)
        {
           isOK  = property.ShrineLevelRequired <= _shrine.BuildingLevel;
        }
        if (isOK)
        {
            Level.Instance.PlayerRole.GetHeroSummonManager().SummonHero(heroType);
        }
    }



    /// <summary>
    /// Maps a hero type to button index type - 1, so type 2 returns _buttons[1]. Types of 0 or
    /// less, or at or above the pool size, return null.
    /// </summary>
    public ItemBase GetHeroButton(int heroType)
    {
        if (heroType <= 0 || heroType >= _buttons.Count)
        {
            return null;
        }
        return _buttons[heroType - 1];
    }

    /// <summary>
    /// Only the Swordman button registers a tip event; other types are left unchanged.
    /// </summary>
    protected void RegiestTipEvent(ItemHeroButton btn, int type)
    {
        HeroName heroType = (HeroName)type;
        EventButton script = null;
        switch (heroType)
        {
            case HeroName.Swordman:
                script = GetBtnComponent(btn);
                script.RegiestTipEvent(TipButtonType.BtnSwordMan);
                break;
        }
    }

    /// <summary>
    /// Returns the button's existing EventButton or adds one.
    /// </summary>
    protected EventButton GetBtnComponent(ItemHeroButton btn)
    {
        EventButton script = btn.GetComponent<EventButton>();
        if (script == null)
        {
            script = btn.gameObject.AddComponent<EventButton>();
        }
        return script;
    }
}
