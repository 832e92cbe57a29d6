/*
 * Lists one entry per skill type of a hero at its current level. Each pooled item is a nested
 * PanelHeroSkillPropertyList grid. FillDataByItemData links each nested grid to this one as its
 * parent and refreshes it, so it registers itself and the base refresh then lays it out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelHeroSkillInfoList")]
internal class PanelHeroSkillInfoList : PanelGrid
{
    private HeroBase _hero;
    private readonly List<SkillInfo> _skillInfos = new List<SkillInfo>(); 
   
    public void RefreshItemsByData(HeroBase hero)
    {
        _hero = hero;
        List<ItemDataBase> data = new List<ItemDataBase>();

        _skillInfos.Clear();
        int skillTypeTotalCount = _hero.TotalSkillTypeCount;
        for (int i = 0; i < skillTypeTotalCount; i++)
        {
            SkillInfo info = new SkillInfo();
            info.fill((int)hero.HeroName, i, hero.HeroLevel);
            _skillInfos.Add(info);

        }
        for (int i = 0; i < skillTypeTotalCount; i++)
        {
            ItemHeroSkillInfoData sb = new ItemHeroSkillInfoData();
            int unlockLevel = _hero.GetSkillUnlockLevel(i);
            sb.requireInfo = string.Empty;

            // The requirement text stays empty unless the unlock level is above the hero's current
            // level.
            if (unlockLevel > _hero.HeroLevel)
            {
                sb.requireInfo = UtilityEx.TranTextBySymbol(Localization.instance.Get("HERO_SKILLS_REQUIRE"), "&n&", unlockLevel.ToString()); ;
            }
            sb.skillInfo = _skillInfos[i];
            sb.skillIdx = i;
            sb.description = Localization.instance.Get("DESCRIPTION_SKILL_" + ((AutoGenerate.Type.HeroSkill)sb.skillInfo.heroSkillType));
            data.Add(sb);
        }
        RefreshItemsByData(data, false);
    }

    protected override  void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            PanelHeroSkillPropertyList  sb = _buttons[i] as PanelHeroSkillPropertyList;
            if (sb == null)
            {
                continue;
            }

            // Each sub-grid's reset position is set to this grid's own local position before it
            // registers.
            sb.subGridOriginalPos = transform.localPosition;
            sb.parentGrid = this;
            sb.RefreshItemsByData(_hero, data[i] as ItemHeroSkillInfoData);
        }
    }
}
