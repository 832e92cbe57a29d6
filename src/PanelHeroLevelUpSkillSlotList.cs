/*
 * Shows one slot per skill type of a hero, comparing each unlocked skill at a previous level with
 * the hero's current level. Two parallel SkillInfo lists are filled per skill index, one at the
 * current level and one at lastLevel, and both feed the slot data. Locked skills get a requirement
 * text and zeroed numbers. The base grid refresh then fills each pooled slot from the entry at the
 * same index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelHeroSkillSlotList")]
internal class PanelHeroLevelUpSkillSlotList : PanelGrid
{
    private HeroBase _hero;
    private readonly List<SkillInfo> _skillInfos = new List<SkillInfo>();
    private readonly List<SkillInfo> _lastSkillInfos = new List<SkillInfo>();
    public void RefreshItemsByData(HeroBase hero, int lastLevel)
    {
        _hero = hero;
        List<ItemDataBase> data = new List<ItemDataBase>();

        _skillInfos.Clear();
        _lastSkillInfos.Clear();
        // Both lists are indexed by skill index i, so slot data for i reads entry i from each.
        int skillTypeTotalCount = _hero.TotalSkillTypeCount;
        for (int i = 0; i < skillTypeTotalCount; i++)
        {
            SkillInfo info = new SkillInfo();
            info.fill((int)hero.HeroName, i, hero.HeroLevel);
            _skillInfos.Add(info);
            SkillInfo lastInfo = new SkillInfo();
            lastInfo.fill((int)hero.HeroName, i, lastLevel);
            _lastSkillInfos.Add(lastInfo);
        }
        for (int i = 0; i < skillTypeTotalCount; i++)
        {
            ItemHeroSkillSlotData sb = new ItemHeroSkillSlotData();
            int unlockLevel = _hero.GetSkillUnlockLevel(i);
            sb.skillType = _skillInfos[i].heroSkillType;
            sb.skillName = Localization.instance.Get("HERO_SKILLS_" + ((AutoGenerate.Type.HeroSkill)sb.skillType));
            if (unlockLevel <= _hero.HeroLevel)
            {
                sb.bUnLock = true;
                // Base values come from lastLevel and the Add values from the current level.
                sb.damage = _lastSkillInfos[i].damage;
                sb.damageAdd = _skillInfos[i].damage;
                sb.maxQuantity = _lastSkillInfos[i].skillMaxCount;
                sb.maxQuantityAdd = _skillInfos[i].skillMaxCount;
            }
            else
            {
                sb.bUnLock = false;
                // The skill's unlock level replaces the "&n&" marker in the requirement text.
                sb.requireInfo = UtilityEx.TranTextBySymbol(Localization.instance.Get("HERO_SKILLS_REQUIRE2"), "&n&", unlockLevel.ToString());
                sb.damage = 0;
                sb.damageAdd = 0;
                sb.maxQuantity = 0;
                sb.maxQuantityAdd = 0;
            }
            sb.icon = ((AutoGenerate.Type.HeroSkill)sb.skillType) + "Icon";
            data.Add(sb);
        }
        Debug.LogWarning("the items size " + data.Count);
        // Passes false, so each refresh starts from the home scroll position.
        RefreshItemsByData(data, false);
    }

    /// <summary>
    /// Items that are not level-up slots are logged and skipped; the rest get their matching entry.
    /// </summary>
    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            ItemHeroLevelUpSkillSlot sb = _buttons[i] as ItemHeroLevelUpSkillSlot;
            if (sb == null)
            {
                Debug.LogError("the levelup skill slot is null");
                continue;
            }

            sb.FillData(data[i] as ItemHeroSkillSlotData);
        }
    }
}
