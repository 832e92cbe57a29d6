/*
 * Shows one hero's skill list under a title made by putting the hero's localized name in place of
 * the &b& marker in the skills title text. OpenView stores the hero and plays the show animation.
 * RefreshView fills the title and the list, and with no hero it does only the base refresh.
 */
using UnityEngine;

/// <summary>
/// 英雄技能信息界面
/// </summary>
[AddComponentMenu("UI/Views/ViewHeroSkillInfo")]
class ViewHeroSkillInfo : ViewBase
{
    public UILabel viewTitle;
    public PanelHeroSkillInfoList skillInfoList;

    private HeroBase _selHero;

    public override float ZPos
    {
        get
        {
            return -100.0f;
        }
    }

    protected override void Init()
    {
        base.Init();
    }

    public void OpenView(HeroBase hero)
    {
        _selHero = hero;
        ActiveAnim(true);
    }

    public override bool IsShowBackground()
    {
        return !ItemAdjusterBase.Is3and2Resolution();
    }

    public override void RefreshView()
    {
        base.RefreshView();

        if (_selHero == null)
        {
            return;
        }
        viewTitle.text = UtilityEx.TranTextBySymbol(Localization.instance.Get("HERO_SKILLS_TITLE"), "&b&", Localization.instance.Get("HERO_NAME_" + _selHero.HeroName));
        skillInfoList.RefreshItemsByData(_selHero);
    }
}
