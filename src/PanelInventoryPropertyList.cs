/*
 * Turns one EquipmentInfo into rows of stat lines for a property grid, each row holding a
 * localized title and a colour-tagged value. Stats appear in a fixed order: hero HP, hero DPS,
 * troop HP, troop DPS, luck, the hero-skill modifiers and finally the required level. Rows are
 * added only when the stat applies to the item. Positive and zero values get a leading "+" and the
 * green tag, and negative ones keep their minus sign and get the red tag. The finished list goes
 * to the base grid, whose buttons are filled one per row.
 */
using AutoGenerate.Type;
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelInventoryPropertyList")]

class PanelInventoryPropertyList : PanelGrid
{
    /// <summary>
    /// Wraps text in a colour tag and a closing "[-]" tag. SetGreen and SetYellow work the same way
    /// with other colours.
    /// </summary>
    private string SetRed(string origin)
    {
        return "[ff2325]" + origin + "[-]";
    }

    private string SetGreen(string orgin)
    {
        return "[aaff30]" + orgin + "[-]";
    }

    private string SetYellow(string origin)
    {
        return "[ffff0f]" + origin + "[-]";
    }

    public void RefreshItemsByData(EquipmentInfo info, HeroInfo heroInfo)
    {
        List<ItemDataBase> data = new List<ItemDataBase>();

        // The HP and DPS rows depend on filter membership, not on the value being non-zero.
        if (info.IsBelongFilter(InventoryFilterType.HeroHp))
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("HEROS_HP");
            prop.bPositive = info.HeroLife >= 0;
            // Convert.ToInt32 rounds to the nearest integer, with ties going to the even number. A
            // HeroLife of 12.6 shows as "+13", 12.5 shows as "+12", and -3 shows as "-3" because
            // the minus sign comes from the number itself.
            prop.value = (prop.bPositive ? "+" : string.Empty) + Convert.ToInt32(info.HeroLife);
            prop.value = prop.bPositive ? SetGreen(prop.value) : SetRed(prop.value);
            data.Add(prop);
        }

        if (info.IsBelongFilter(InventoryFilterType.HeroDps))
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("HEROS_DPS");
            prop.bPositive = info.HeroDps >= 0;
            prop.value = (prop.bPositive ? "+" : string.Empty) + Convert.ToInt32(info.HeroDps);
            prop.value = prop.bPositive ? SetGreen(prop.value) : SetRed(prop.value);
            data.Add(prop);
        }

        if (info.IsBelongFilter(InventoryFilterType.TroopHp))
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("TROOPS_HP");
            prop.bPositive = info.TroopLifePercent >= 0;
            // Percent fields are fractions scaled by 100. A TroopLifePercent of 0.15 gives "+15%",
            // and -0.1 gives "-10%".
            prop.value = (prop.bPositive ? "+" : string.Empty) + Convert.ToInt32(info.TroopLifePercent * 100) + "%";
            prop.value = prop.bPositive ? SetGreen(prop.value) : SetRed(prop.value);
            data.Add(prop);
        }

        if (info.IsBelongFilter(InventoryFilterType.TroopDps))
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("TROOPS_DPS");
            prop.bPositive = info.TroopDpsPercent >= 0;
            prop.value = (prop.bPositive ? "+" : string.Empty) + Convert.ToInt32(info.TroopDpsPercent * 100) + "%";
            prop.value = prop.bPositive ? SetGreen(prop.value) : SetRed(prop.value);
            data.Add(prop);
        }

        // The 0.001 threshold keeps float noise from showing as a "+0" row. An AddLuck of 0.0004
        // is hidden, while 0.4 is shown as "+0".
        if (Math.Abs(info.AddLuck) > 0.001f)
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("YOUR_LUCK");
            prop.bPositive = info.AddLuck >= 0;
            prop.value = (prop.bPositive ? "+" : string.Empty) + Convert.ToInt32(info.AddLuck);
            prop.value = prop.bPositive ? SetGreen(prop.value) : SetRed(prop.value);
            data.Add(prop);
        }

        // The enum name becomes part of the localization key, so every skill-modifier row below
        // uses "EQUIP_AFFECT_HERO_SKILL_" plus that name. If the number is not a named HeroSkill
        // member, ToString returns the digits instead.
        HeroSkill tmpSkillType = (HeroSkill)info.EquipAffectHeroSkill;
        string heroSkillTypeString = tmpSkillType.ToString();

        if (Math.Abs(info.Damage) > 0.001f)
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("EQUIP_AFFECT_HERO_SKILL_" + heroSkillTypeString) + " " + Localization.instance.Get("DAMAGE");
            prop.bPositive = info.Damage >= 0;
            // Damage is a fraction shown as a percent, the same way as the troop stats. The
            // Number, Duration, CastDistance and Amount rows below print their raw value instead.
            prop.value = (prop.bPositive ? "+" : string.Empty) + Convert.ToInt32(info.Damage * 100) + "%";
            prop.value = prop.bPositive ? SetGreen(prop.value) : SetRed(prop.value);
            data.Add(prop);
        }

        if (info.Number != 0)
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("EQUIP_AFFECT_HERO_SKILL_" + heroSkillTypeString) + " " + Localization.instance.Get("QUANTITY");
            prop.bPositive = info.Number >= 0;
            prop.value = (prop.bPositive ? "+" : string.Empty) + info.Number;
            prop.value = prop.bPositive ? SetGreen(prop.value) : SetRed(prop.value);
            data.Add(prop);
        }

        if (info.Duration != 0)
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("EQUIP_AFFECT_HERO_SKILL_" + heroSkillTypeString) + " " + Localization.instance.Get("DURATION");
            prop.bPositive = info.Duration >= 0;
            prop.value = (prop.bPositive ? "+" : string.Empty) + info.Duration;
            prop.value = prop.bPositive ? SetGreen(prop.value) : SetRed(prop.value);
            data.Add(prop);
        }

        if (info.CastDistance != 0)
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("EQUIP_AFFECT_HERO_SKILL_" + heroSkillTypeString) + " " + Localization.instance.Get("RADIUS");
            prop.bPositive = info.CastDistance >= 0;
            prop.value = (prop.bPositive ? "+" : string.Empty) + info.CastDistance;
            prop.value = prop.bPositive ? SetGreen(prop.value) : SetRed(prop.value);
            data.Add(prop);
        }

        if (info.Amount != 0)
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("EQUIP_AFFECT_HERO_SKILL_" + heroSkillTypeString) + " " + Localization.instance.Get("AMOUNT");
            prop.bPositive = info.Amount >= 0;
            prop.value = (prop.bPositive ? "+" : string.Empty) + info.Amount;
            prop.value = prop.bPositive ? SetGreen(prop.value) : SetRed(prop.value);
            data.Add(prop);
        }

        // A required level of 0 or less adds no row. Otherwise the title and value turn yellow
        // when the hero's level meets it and red when it does not. With no hero given they are
        // yellow and bPositive is set true; the hero branches leave bPositive untouched.
        if (info.RquiredLevel > 0)
        {
            ItemHeroSkillPropertyData prop = new ItemHeroSkillPropertyData();
            prop.title = Localization.instance.Get("EQUIP_REQUIRE_HERO_LEVEL");
            prop.value = info.RquiredLevel.ToString();

            if (heroInfo != null)
            {
                if (heroInfo.Level >= info.RquiredLevel) // yellow
                {
                    prop.title = SetYellow(prop.title);
                    prop.value = SetYellow(prop.value);
                }
                else
                {
                    prop.title = SetRed(prop.title);
                    prop.value = SetRed(prop.value);
                }
            }
            else
            {
                prop.title = SetYellow(prop.title);
                prop.value = SetYellow(prop.value);
                prop.bPositive = true;
            }

            data.Add(prop);
        }

        RefreshItemsByData(data, false);
    }
    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Rows map to buttons by index. Buttons of any other type are skipped.
            ItemHeroSkillProperty btn = _buttons[i] as ItemHeroSkillProperty;
            if (btn == null) continue;
            btn.FillData(data[i] as ItemHeroSkillPropertyData);
        }
    }
}
