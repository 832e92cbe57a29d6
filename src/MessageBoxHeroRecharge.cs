using UnityEngine;

/// <summary>
/// Offers to recharge a hero skill with crystals: one charge, or every missing charge. The chosen
/// button answers the delegate with the number of charges; GetHeroRechargeTimeLeft turns that
/// number into the cooldown time skipped, which sets the price. The prices follow the cooldown
/// while the box is open, and the box closes once the skill is full again.
/// </summary>
[AddComponentMenu("UI/MessageBox/MessageBoxHeroRecharge")]
internal class MessageBoxHeroRecharge : MessageBoxBase
{
    public UILabel title;

    public UILabel message;

    public UISprite skillIcon;

    public UILabel costOne;

    public UILabel costAll;

    public ItemButton btnOne;

    public ItemButton btnAll;

    public ItemButton btnClose;

    private HeroBase _hero;

    private int _skillIdx;

    protected override void Init()
    {
        base.Init();
        btnClose.SetBtnCallback(0, OnClose);
    }

    public override float ZPos
    {
        get
        {
            return -200f;
        }
    }

    private void OnClose(int idx)
    {
        Close();
    }

    /// <summary>
    /// Seconds of cooldown to skip for count charges: the rest of the charge in progress plus a
    /// full recharge period for each further one. count is held between one and the charges
    /// missing.
    /// </summary>
    public static long GetHeroRechargeTimeLeft(HeroBase hero, int skillIdx, int count)
    {
        int missing = MissingCount(hero, skillIdx);
        if (missing <= 0)
        {
            return 0L;
        }
        count = Mathf.Clamp(count, 1, missing);
        long left = hero.GetSkillCollDownLeftTimes(skillIdx);
        if (left < 0L)
        {
            left = 0L;
        }
        return left + (long)(count - 1) * hero.GetSkillRechargeTime(skillIdx);
    }

    private static int MissingCount(HeroBase hero, int skillIdx)
    {
        if (hero == null || skillIdx < 0 || skillIdx >= hero.TotalSkillTypeCount)
        {
            return 0;
        }
        return hero.GetBufferedSkillMaxvAilableCount(skillIdx) - hero.GetSkillAvailableCount(skillIdx);
    }

    public void Open(HeroBase hero, int skillIdx, ItemButton.OnButtonIdxPressedDelegate del)
    {
        _hero = hero;
        _skillIdx = skillIdx;
        _submitDel = del;
        ActiveAnim(false, true, false);
        title.text = Localization.instance.Get("FINISH_RECHARGE_NOW");
        message.text = Localization.instance.Get("ARE_YOU_SURE_RECHARGE");
        skillIcon.spriteName = ((AutoGenerate.Type.HeroSkill)hero.SkillIndexToType(skillIdx)).ToString();
        Refresh();
    }

    private void Refresh()
    {
        int missing = MissingCount(_hero, _skillIdx);
        if (missing <= 0)
        {
            Close();
            return;
        }
        costOne.text = ResourceManager.NeedCostCrystal2Speed(GetHeroRechargeTimeLeft(_hero, _skillIdx, 1)).ToString();
        costAll.text = ResourceManager.NeedCostCrystal2Speed(GetHeroRechargeTimeLeft(_hero, _skillIdx, missing)).ToString();
        btnOne.SetBtnCallback(1, OnSubmit);
        // With a single charge missing both buttons buy the same thing, so only one is shown.
        btnAll.gameObject.SetActive(missing > 1);
        btnAll.SetBtnCallback(missing, OnSubmit);
    }

    private void Update()
    {
        if (IsActive() && _hero != null)
        {
            Refresh();
        }
    }

    public override MessageBoxManager.MessageBoxType BoxType
    {
        get
        {
            return MessageBoxManager.MessageBoxType.HeroRecharge;
        }
    }
}
