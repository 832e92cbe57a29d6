using UnityEngine;

/// <summary>
/// Announces a hero's new level: the hero, its old and new level and what its life and damage per
/// second grew to. OK hides the box and then answers the delegate given to Open, if any.
/// </summary>
[AddComponentMenu("UI/MessageBox/MessageBoxHeroLevelUpNew")]
internal class MessageBoxHeroLevelUpNew : MessageBoxBase
{
    public UILabel heroName;

    public UISprite heroIcon;

    public UILabel lastLevel;

    public UILabel newLevel;

    public UILabel life;

    public UILabel dps;

    public ItemButton btnOk;

    public override float ZPos
    {
        get
        {
            return -200f;
        }
    }

    protected override bool EnableShowHideAnimation
    {
        get
        {
            return true;
        }
    }

    public void Open(HeroBase hero, ItemButton.OnButtonIdxPressedDelegate onClose, int fromLevel)
    {
        ActiveAnim(false, false, false);
        // HeroBase.LevelUp names no level (-1): the one before the hero's new level.
        if (fromLevel < 1)
        {
            fromLevel = hero.HeroLevel - 1;
        }
        heroName.text = Localization.instance.Get("HERO_NAME_" + hero.HeroName);
        heroIcon.spriteName = hero.HeroName.ToString();
        lastLevel.text = fromLevel.ToString();
        newLevel.text = hero.HeroLevel.ToString();
        life.text = GrowthText(hero.GetLife(fromLevel), hero.GetLife(hero.HeroLevel));
        dps.text = GrowthText(hero.GetDps(fromLevel), hero.GetDps(hero.HeroLevel));
        _submitDel = onClose;
        btnOk.SetBtnCallback(0, OnSubmit);
        AudioManager.Instance.PlayClip("sfx_inform_music", AudioManager.AudioType.sfx, false, false);
    }

    /// <summary>
    /// The new value with the gain in green, e.g. "540[aaff30]+40[-]".
    /// </summary>
    private static string GrowthText(int oldValue, int newValue)
    {
        if (newValue > oldValue)
        {
            return newValue + "[aaff30]+" + (newValue - oldValue) + "[-]";
        }
        return newValue.ToString();
    }

    public override MessageBoxManager.MessageBoxType BoxType
    {
        get
        {
            return MessageBoxManager.MessageBoxType.HeroLevelUpNew;
        }
    }
}
