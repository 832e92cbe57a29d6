/*
 * Shows one slot per hero skill and handles the recharge-speedup flow. RefreshItemsByData rebuilds
 * _skillInfos with one entry per skill index, then builds slot data that binds OnSkillReduceCd and
 * OnSkillInfo. OnSkillReduceCd stores the chosen skill type in _heroSkillType and opens the
 * recharge box. When that box confirms, OnSkillReduceCdConfirm maps the stored type back to an
 * index and charges crystals for the remaining time. FillDataByItemData fills the buttons and
 * registers tutorial tips for some skill types.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelHeroSkillSlotList")]
class PanelHeroSkillSlotList: PanelGrid
{
    HeroBase _hero;
    /// <summary>
    /// Holds a skill type, not an index. OnSkillReduceCdConfirm and RefreshSkillReduceCdMsg use it
    /// later to find the skill's position in _skillInfos.
    /// </summary>
    int _heroSkillType;
	/// <summary>
	/// Position i holds the info filled for skill index i. It is cleared and rebuilt on every
	/// refresh.
	/// </summary>
	private readonly List<SkillInfo> _skillInfos = new List<SkillInfo>();

    public void RefreshItemsByData(HeroBase hero)
    {
        _hero = hero;

		EquipmentInfo equipmentInfo = null;
        if (hero.EquipmentPackage.EquipmentIndex >= 0)
        {
            equipmentInfo = hero.Role.InvetoryManager.GetEquipmentInfo(hero.EquipmentPackage.EquipmentIndex);
        }
        var list = new List<ItemDataBase>();
		_skillInfos.Clear();
        var totalSkillTypeCount = _hero.TotalSkillTypeCount;
		// All infos are filled before slots are built, and slot i reads _skillInfos[i].
		for (var i = 0; i < totalSkillTypeCount; ++i)
        {
			SkillInfo skillInfo = new SkillInfo();
			skillInfo.fill((int)hero.HeroName, i, hero.HeroLevel);
			_skillInfos.Add(skillInfo);
        }
        for (var i = 0; i < totalSkillTypeCount; ++i)
        {
			var obj = new ItemHeroSkillSlotData();
			var unLockLevel = _hero.GetSkillUnlockLevel(i);
			obj.skillType = _skillInfos[i].heroSkillType;
			obj.skillName = Localization.instance.Get("HERO_SKILLS_" + ((HeroSkill)obj.skillType));
			// A skill unlocks once the hero level reaches its unlock level. With unlock level 5, a
			// level 5 hero has it unlocked.
			obj.bUnLock = unLockLevel <= _hero.HeroLevel;
			// The "&n&" placeholder in the localized text is replaced by the unlock level.
			obj.requireInfo = UtilityEx.TranTextBySymbol(Localization.instance.Get("HERO_SKILLS_REQUIRE2"), "&n&", unLockLevel.ToString());
			obj.damage = _skillInfos[i].damage;
			obj.maxQuantity = _skillInfos[i].skillMaxCount;
			// If several SkillPlus entries match, the last one wins. damageAdd takes the
			// equipment-wide Damage, while maxQuantityAdd takes that entry's Number.
			if (equipmentInfo != null && equipmentInfo.SkillPlusList != null)
			{
				foreach (EquipSkillPlus skillPlus in equipmentInfo.SkillPlusList)
				{
					if (skillPlus.EquipAffectHeroSkill == (AutoGenerate.Type.HeroSkill)(hero.SkillIndexToType(i)))
					{
						obj.damageAdd = equipmentInfo.Damage;
						obj.maxQuantityAdd = skillPlus.Number;
					}
				}
			}
			obj.quantity = _hero.GetSkillAvailableCount(i);
			obj.icon = ((HeroSkill)obj.skillType) + "Icon";
			// The int cast drops fractional seconds.
			obj.rechargeTime = (int) _hero.GetSkillCollDownLeftTimes(i);
			obj.rechargeTotalTime = _hero.GetSkillRechargeTime(i);
			obj.rechargeLeftTotalTime = (int)_hero.GetSkillCollDownTotalLeftTimes(i);
			// These callbacks receive an int that OnSkillReduceCd compares against skill types.
			obj.delRecharge = OnSkillReduceCd;
			obj.delInfo = OnSkillInfo;
            list.Add(obj);
        }

        RefreshItemsByData(list, false);
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (var i = 0; i < data.Count; i++)
        {
            var item = _buttons[i] as ItemHeroSkillSlot;
            if (item == null)
            {
                continue;
            }
            item.FillData(data[i] as ItemHeroSkillSlotData);
            RegiestTipEvent(item, (data[i] as ItemHeroSkillSlotData).skillType);
        }
    }

    /// <summary>
    /// Ignores idx and opens the info view for the stored hero.
    /// </summary>
    void OnSkillInfo(int idx)
    {
        var viewSkillInfo = UIManager.Instance.GetViewByType(typeof(ViewHeroSkillInfo)) as ViewHeroSkillInfo;       
        viewSkillInfo.OpenView(_hero);
    }

    /// <summary>
    /// idx is matched against skill types to find the index. If nothing matches, -1 is passed to
    /// the message box.
    /// </summary>
    void OnSkillReduceCd(int idx)
    {
        if (_hero == null)
        {
            return;
        }
        _heroSkillType = idx;
		int _heroSkillIndex = -1;
		for (int i = 0; i < _skillInfos.Count; ++i)
		{
			if (_skillInfos[i].heroSkillType == idx)
			{
				_heroSkillIndex = i;
				break;
			}
		}
		MessageBoxManager.Instance.OpenMessageBoxHeroRecharge(_hero, _heroSkillIndex, OnSkillReduceCdConfirm);
    }

    /// <summary>
    /// The recharge-box confirmation. It recomputes the index from _heroSkillType, converts the
    /// remaining time into a crystal cost, restarts the hero's timer with that cost, and logs the
    /// skill name and cost.
    /// </summary>
    void OnSkillReduceCdConfirm(int idx)
    {
		
        if (_hero != null)
        {
			int _heroSkillIndex = -1;
			for (int i = 0; i < _skillInfos.Count; ++i)
			{
				if (_skillInfos[i].heroSkillType == _heroSkillType)
				{
					_heroSkillIndex = i;
					break;
				}
			}
			var timeLeft = MessageBoxHeroRecharge.GetHeroRechargeTimeLeft(_hero, _heroSkillIndex, idx);
            var needCrystal = ResourceManager.NeedCostCrystal2Speed(timeLeft);
			_hero.RefeshSkillCollDownTimer(_heroSkillIndex, timeLeft, needCrystal);
            var eventargs = new Dictionary<string, string>
			{
				{"Type", ((AutoGenerate.Type.HeroSkill)_hero.SkillIndexToType(_heroSkillIndex)).ToString()},
				{"Cost", needCrystal.ToString()}
			};
			NativeBridges.LogEventWithParam(UserLogEventDefine.SKILL_RECHARGE, eventargs);
        }
    }

	/// <summary>
	/// Prices finishing the stored skill's cooldown from its total remaining time and writes the
	/// title, question and cost into the given box.
	/// </summary>
	void RefreshSkillReduceCdMsg(MessageBoxCost messageBox)
    {
		int _heroSkillIndex = -1;
		for (int i = 0; i < _skillInfos.Count; ++i)
		{
			if (_skillInfos[i].heroSkillType == _heroSkillType)
			{
				_heroSkillIndex = i;
				break;
			}
		}
		var timeLeft = _hero.GetSkillCollDownTotalLeftTimes(_heroSkillIndex);
        var needCrystal = ResourceManager.NeedCostCrystal2Speed(timeLeft);
        messageBox.Refresh(Localization.instance.Get("FINISH_RECHARGE_NOW"),
			Localization.instance.Get("ARE_YOU_SURE_RECHARGE"), needCrystal + "");
    }

    /// <summary>
    /// Only EnergyWave and Command slots get tip events. Other known and unknown types register
    /// nothing.
    /// </summary>
    void RegiestTipEvent(ItemHeroSkillSlot btn, int skillType)
    {
        var heroSkill = (HeroSkill)skillType;
        EventButton evtBtn = null;
        switch (heroSkill)
        {
            case HeroSkill.Empty:
                break;
            case HeroSkill.EnergyWave:
                evtBtn = GetBtnComponent(btn);
                evtBtn.RegiestTipEvent(TipButtonType.BtnHeroSkillItem1);
                break;
            case HeroSkill.Command:
                evtBtn = GetBtnComponent(btn);
                evtBtn.RegiestTipEvent(TipButtonType.BtnHeroSkillItem2);
                break;
            case HeroSkill.Guardian:
                break;
            case HeroSkill.Teleport:
                break;
            case HeroSkill.Frost:
                break;
            case HeroSkill.Blizzard:
                break;
            case HeroSkill.Warp:
                break;
            case HeroSkill.Refraction:
                break;
        }
    }

    /// <summary>
    /// An existing EventButton is reused, so repeated refreshes do not stack components on the same
    /// slot.
    /// </summary>
    protected EventButton GetBtnComponent(ItemHeroSkillSlot btn)
    {
        var evtBtn = btn.GetComponent<EventButton>();
        if (null == evtBtn)
        {
            evtBtn = btn.gameObject.AddComponent<EventButton>();
        }
        return evtBtn;
    }
}
