/*
 * Builds the rows of a hero skill detail grid and its header. RefreshItemsByData first stores the
 * skill info and looks up the hero's equipped item. It then builds rows in a fixed order: damage,
 * quantity, recharge time, rows chosen by skill type, and battle cooldown last. It passes that
 * list to the base grid's RefreshItemsByData. FillDataByItemData then puts each row into its
 * matching button and fills the header from the stored skill info, so RefreshItemsByData must have
 * run first.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelHeroSkillPropertyList")]
class PanelHeroSkillPropertyList : PanelGrid
{
	/// <summary>
	/// Its value label receives the skill description in FillDataByItemData.
	/// </summary>
	public ItemHeroSkillProperty itemDescription;
	public UISprite skillIcon;
	public UILabel labelSkillName;
	public UILabel labelRequire;
	/// <summary>
	/// Set at the start of RefreshItemsByData and read by FillDataByItemData for the description,
	/// icon, name and requirement header.
	/// </summary>
	ItemHeroSkillInfoData _skillInfoData;
	HeroBase _hero;

	/// <summary>
	/// Each row carries a base value and an optional equipment bonus in addedValue, with
	/// bAddedPositive giving the bonus sign. A skill type that matches no case throws before the
	/// list reaches the grid, so the grid is not refreshed.
	/// </summary>
	public void RefreshItemsByData(HeroBase hero, ItemHeroSkillInfoData skillInfoData)
	{
		_skillInfoData = skillInfoData;
		_hero = hero;
		var list = new List<ItemDataBase>();
		var obj = new ItemHeroSkillPropertyData();
		EquipmentInfo equipmentInfo = null;
		// A negative index leaves equipmentInfo null, and every bonus check tests for null first,
		// so a hero with no equipment sees base values only.
		if (hero.EquipmentPackage.EquipmentIndex >= 0)
		{
			equipmentInfo = hero.Role.InvetoryManager.GetEquipmentInfo(hero.EquipmentPackage.EquipmentIndex);
		}

		obj.title = Localization.instance.Get("DAMAGE");
		obj.value = skillInfoData.skillInfo.damage + "";
		// Zero damage also counts as positive.
		obj.bPositive = skillInfoData.skillInfo.damage >= 0;
		obj.addedValue = string.Empty;
		// The bonus applies only when the equipment targets this skill type and its Damage factor
		// is above a 0.001 tolerance in size, which keeps near-zero floating values from showing a
		// bonus.
		if (equipmentInfo != null && equipmentInfo.EquipAffectHeroSkill == _skillInfoData.skillInfo.heroSkillType &&
		    Math.Abs(equipmentInfo.Damage) > 0.001)
		{
			// Damage is a multiplier on the base: with damage 200 and Damage 0.15, Convert.ToInt32
			// turns 30.0 into 30. Convert.ToInt32 rounds to the nearest integer and sends halves
			// to the even neighbour, so 2.5 becomes 2.
			var value = Convert.ToInt32(skillInfoData.skillInfo.damage*equipmentInfo.Damage);
			obj.addedValue = value.ToString();
			obj.bAddedPositive = equipmentInfo.Damage >= 0;
		}

		list.Add(obj);

		// A fresh object is needed for each row because the list keeps a reference; reusing the
		// old one would overwrite the row already added.
		obj = new ItemHeroSkillPropertyData();
		obj.title = Localization.instance.Get("QUANTITY");
		obj.value = skillInfoData.skillInfo.skillMaxCount + "";
		obj.addedValue = string.Empty;
		// The shown bonus is the equipment's own Number, not a value from the matching SkillPlus
		// entry. The loop only confirms that some entry targets this skill, and several matches
		// write the same value.
		if (equipmentInfo != null && equipmentInfo.EquipAffectHeroSkill == _skillInfoData.skillInfo.heroSkillType &&
			equipmentInfo.Number != 0 && equipmentInfo.SkillPlusList != null)
		{
			foreach (EquipSkillPlus skillPlus in equipmentInfo.SkillPlusList)
			{
				if (skillPlus.EquipAffectHeroSkill == (AutoGenerate.Type.HeroSkill)skillInfoData.skillInfo.heroSkillType)
				{
					obj.addedValue = equipmentInfo.Number + "";
					obj.bAddedPositive = equipmentInfo.Number >= 0;
				}
			}
		}

		list.Add(obj);

		obj = new ItemHeroSkillPropertyData();
		obj.title = Localization.instance.Get("RECHARGE_TIME");
		// Recharge time comes from the hero by skill index rather than from the skill info, and
		// this row never shows an equipment bonus.
		var skillReduceCDTime = hero.GetSkillRechargeTime(skillInfoData.skillIdx);
		obj.value = TimerManager.SecondFormatToString(skillReduceCDTime);
		list.Add(obj);

		// Each case reads a property table keyed by hero level. Empty and Teleport add no extra
		// rows.
		switch ((HeroSkill)skillInfoData.skillInfo.heroSkillType)
		{
			case HeroSkill.Empty:
				break;
			case HeroSkill.EnergyWave:
				var energyWaveProperty = CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.GetPropertyByKeyName(hero.HeroLevel);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("RADIUS");
				obj.value = energyWaveProperty.AttackDistance.ToString();
				list.Add(obj);
				break;
			case HeroSkill.Command:
				var commandProperty = CharacterDefineData.Instance.Manager.SwordmanSkillCommandPropertyData.GetPropertyByKeyName(hero.HeroLevel);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("RADIUS");
				obj.value = commandProperty.CastDistance.ToString();
				// The radius bonus is the raw CastDistance, and its sign goes to bAddedPositive.
				if (equipmentInfo != null && 2 == equipmentInfo.EquipAffectHeroSkill &&
					 equipmentInfo.CastDistance != 0)
				{
					obj.addedValue = equipmentInfo.CastDistance + "";
					obj.bAddedPositive = equipmentInfo.CastDistance >= 0;
				}
				list.Add(obj);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("TROOPS_HP");
				// "P0" formats a fraction as a whole percent, so 0.25 becomes 25 with the current
				// culture's percent sign.
				obj.value = commandProperty.AddTroopHP.ToString("P0");
				list.Add(obj);
				break;
			case HeroSkill.Guardian:
				var protectProperty = CharacterDefineData.Instance.Manager.PriestSkillGuardianPropertyData.GetPropertyByKeyName(hero.HeroLevel);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("RADIUS");
				obj.value = protectProperty.GuardianRadius + "";
				obj.addedValue = string.Empty;
				if (equipmentInfo != null && 3 == equipmentInfo.EquipAffectHeroSkill &&
					 equipmentInfo.CastDistance != 0)
				{
					obj.addedValue = equipmentInfo.CastDistance + "";
					obj.bAddedPositive = equipmentInfo.CastDistance >= 0;
				}
				list.Add(obj);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("DURATION");
				obj.value = TimerManager.SecondFormatToString(protectProperty.LastTime);
				obj.addedValue = string.Empty;
				if (equipmentInfo != null && 3 == equipmentInfo.EquipAffectHeroSkill &&
					 equipmentInfo.Duration != 0)
				{
					// A negative duration is written as "-" plus the formatted positive value, so
					// SecondFormatToString only ever receives a non-negative second count. For
					// example, Duration -5 shows as "-" followed by the formatting of 5.
					if (equipmentInfo.Duration > 0)
					{
						obj.addedValue = TimerManager.SecondFormatToString(equipmentInfo.Duration);
					}
					else
					{
						obj.addedValue = "-" + TimerManager.SecondFormatToString(-equipmentInfo.Duration);
					}
					obj.bAddedPositive = equipmentInfo.Duration >= 0;
				}
				list.Add(obj);
				break;
			case HeroSkill.Teleport:
				break;
			case HeroSkill.Frost:
				var frostProperty = CharacterDefineData.Instance.Manager.MageSkillFrostPropertyData.GetPropertyByKeyName(hero.HeroLevel);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("RADIUS");
				obj.value = frostProperty.CastDistance + "";
				obj.addedValue = string.Empty;
				if (equipmentInfo != null && 5 == equipmentInfo.EquipAffectHeroSkill &&
					 equipmentInfo.CastDistance != 0)
				{
					obj.addedValue = equipmentInfo.CastDistance + "";
					obj.bAddedPositive = equipmentInfo.CastDistance >= 0;
				}
				list.Add(obj);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("DURATION");
				obj.value = TimerManager.SecondFormatToString(frostProperty.FrostTime);
				obj.addedValue = string.Empty;
				if (equipmentInfo != null && 5 == equipmentInfo.EquipAffectHeroSkill &&
					 equipmentInfo.Duration != 0)
				{
					if (equipmentInfo.Duration > 0)
					{
						obj.addedValue = TimerManager.SecondFormatToString(equipmentInfo.Duration);
					}
					else
					{
						obj.addedValue = "-" + TimerManager.SecondFormatToString(-equipmentInfo.Duration);
					}
					obj.bAddedPositive = equipmentInfo.Duration >= 0;
				}
				list.Add(obj);
				break;
			case HeroSkill.Blizzard:
				var blizzardProperty = CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(hero.HeroLevel);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("RADIUS");
				obj.value = blizzardProperty.CastDistance + "";
				obj.addedValue = string.Empty;
				if (equipmentInfo != null && 6 == equipmentInfo.EquipAffectHeroSkill &&
					 equipmentInfo.CastDistance != 0)
				{
					obj.addedValue = equipmentInfo.CastDistance + "";
					obj.bAddedPositive = equipmentInfo.CastDistance >= 0;
				}
				list.Add(obj);
				break;
			case HeroSkill.Warp:
				var warpProperty = CharacterDefineData.Instance.Manager.NinjaSkillWarpPropertyData.GetPropertyByKeyName(hero.HeroLevel);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("WARP_DISTANCE");
				obj.value = warpProperty.WarpDistance + "";
				obj.addedValue = string.Empty;
				if (equipmentInfo != null && 7 == equipmentInfo.EquipAffectHeroSkill &&
					 equipmentInfo.CastDistance != 0)
				{
					obj.addedValue = equipmentInfo.CastDistance + "";
					obj.bAddedPositive = equipmentInfo.CastDistance >= 0;
				}
				list.Add(obj);
				break;
			case HeroSkill.Refraction:
				var refractionProperty = CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.GetPropertyByKeyName(hero.HeroLevel);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("AMOUNT");
				obj.value = refractionProperty.ShieldNumber + "";
				obj.addedValue = string.Empty;
				// Unlike the other bonuses, this one requires Amount above zero, so a negative
				// Amount never shows.
				if (equipmentInfo != null && 8 == equipmentInfo.EquipAffectHeroSkill &&
					 equipmentInfo.Amount > 0)
				{
					obj.addedValue = equipmentInfo.Amount + "";
					obj.bAddedPositive = equipmentInfo.Amount > 0;
				}
				list.Add(obj);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("DPS_BONUS");
				obj.value = refractionProperty.AddDps.ToString("P0");
				list.Add(obj);
				obj = new ItemHeroSkillPropertyData();
				obj.title = Localization.instance.Get("DURATION");
				obj.value = TimerManager.SecondFormatToString(refractionProperty.LastTime);
				obj.addedValue = string.Empty;
				if (equipmentInfo != null && 8 == equipmentInfo.EquipAffectHeroSkill &&
					 equipmentInfo.Duration != 0)
				{
					if (equipmentInfo.Duration > 0)
					{
						obj.addedValue = TimerManager.SecondFormatToString(equipmentInfo.Duration);
					}
					else
					{
						obj.addedValue = "-" + TimerManager.SecondFormatToString(-equipmentInfo.Duration);
					}
					obj.bAddedPositive = equipmentInfo.Duration >= 0;
				}
				list.Add(obj);
				break;
			// Any skill type not listed ends the refresh here, and the grid keeps its previous
			// rows.
			default:
				throw new ArgumentOutOfRangeException();
		}

		// Battle cooldown is always the last row, whatever the skill type.
		obj = new ItemHeroSkillPropertyData();
		obj.title = Localization.instance.Get("BATTLE_CD");
		obj.value = TimerManager.SecondFormatToString(skillInfoData.skillInfo.battleCD);
		list.Add(obj);

		RefreshItemsByData(list, false);
	}

	/// <summary>
	/// Button i receives row i, so _buttons must hold at least data.Count entries. Buttons that are
	/// not ItemHeroSkillProperty are skipped.
	/// </summary>
	protected override void FillDataByItemData(List<ItemDataBase> data)
	{
		for (var i = 0; i < data.Count; i++)
		{
			var item = _buttons[i] as ItemHeroSkillProperty;
			if (item == null)
			{
				continue;
			}
			item.FillData(data[i] as ItemHeroSkillPropertyData);
			// The header is rewritten on every matched iteration with the same values. It is not
			// set at all when no button matches or the list is empty.
			itemDescription.value.text = _skillInfoData.description;
			var heroSkillName = ((HeroSkill) _skillInfoData.skillInfo.heroSkillType).ToString();
			// Names come from the enum text: Frost gives sprite "FrostIcon" and localization key
			// "HERO_SKILLS_Frost".
			skillIcon.spriteName = heroSkillName + "Icon";
			labelSkillName.text = Localization.instance.Get("HERO_SKILLS_" + heroSkillName);
			labelRequire.text = _skillInfoData.requireInfo;
		}
	}
}
