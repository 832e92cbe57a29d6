/*
 * Shows one hero skill with its damage, quantity and recharge state, and wires its two buttons.
 * FillData stores the data and derives the damage bonus from damage times damageAdd, the quantity
 * as current over the maximum plus its bonus, and the bar as rechargeTime over rechargeTotalTime.
 * The skill button calls delRecharge while the quantity is below that capped maximum, and
 * OnLimitRecharge otherwise, which throws a red screen hint explaining why.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemHeroSkillSlot")]
class ItemHeroSkillSlot:ItemBase
{
    public ItemButton skillBtn;
    public ItemButton skillInfoBtn;
    public UISprite skillIcon;
    public UILabel skillName;
    public UILabel skillRequire;
    public UILabel skillDamage;
    public UILabel skillDamageAdd;
    public UILabel skillMaxQuantity;
    public UILabel skillMaxQuantityAdd;
    public UILabel skillQuantity;
    public UILabel rechargeTime;
    public UILabel rechargeCount;
    public UISlider rechargeProgress;

    ItemHeroSkillSlotData _data;

    public void FillData(ItemHeroSkillSlotData data)
    {
        _data = data;
        skillIcon.spriteName = data.icon;

        if (data.bUnLock)
        {
            NGUITools.SetActive(skillRequire.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(skillRequire.gameObject, true);
            skillRequire.text = data.requireInfo;
        }

        skillName.text = data.skillName;
        skillDamage.text = data.damage + string.Empty;
        // damageAdd acts as a multiplier on damage. Zero gives no text, positive gives "+" with
        // the rounded product, and negative gives the product with its own minus sign. Example:
        // damage 200 and damageAdd 0.15 give "+30".
        skillDamageAdd.text = data.damageAdd == 0 ? string.Empty : data.damageAdd > 0 ? "+" + System.Convert.ToInt32(data.damage * data.damageAdd) : string.Empty + System.Convert.ToInt32(data.damage * data.damageAdd);
        skillDamageAdd.color = data.damageAdd >= 0 ? ItemDataBase.darkGreen : Color.red;
        // Example: quantity 2, maxQuantity 3 and maxQuantityAdd 1 show "2/4", and recharge stays
        // available since 4 is above 2.
        skillQuantity.text = data.quantity + "/" + (data.maxQuantity + data.maxQuantityAdd);
        skillMaxQuantity.text = data.maxQuantity + string.Empty;
        skillMaxQuantityAdd.text = data.maxQuantityAdd == 0 ? string.Empty : data.maxQuantityAdd > 0 ? "+" + data.maxQuantityAdd : string.Empty + data.maxQuantityAdd;
        skillMaxQuantityAdd.color = data.maxQuantityAdd >= 0 ? ItemDataBase.darkGreen : Color.red;
        rechargeTime.text = TimerManager.SecondFormatToString(data.rechargeLeftTotalTime, 2, false);

        bool bShowRecharge = data.maxQuantity + data.maxQuantityAdd > data.quantity;
        if (data.rechargeTime > 0)
        {
            rechargeCount.text = data.rechargeTime + string.Empty;
        }
        else
        {
            rechargeCount.text = string.Empty;
        }
        // A zero total time gives an empty bar instead of dividing by zero.
        if (data.rechargeTotalTime == 0)
        {
            rechargeProgress.sliderValue = 0.0f;
        }
        else
        {
            rechargeProgress.sliderValue = (float)data.rechargeTime / (float)data.rechargeTotalTime;
        }

        if (bShowRecharge)
        {
            skillBtn.SetBtnCallback(data.skillType, data.delRecharge);
        }
        else
        {
            skillBtn.SetBtnCallback(data.skillType, OnLimitRecharge);
        }
        skillInfoBtn.SetBtnCallback(data.skillType, data.delInfo);
    }

    /// <summary>
    /// Reached when the quantity is at or above its capped maximum. A locked skill gets its
    /// requirement text with line breaks turned to spaces; an unlocked one gets the localized
    /// max-quantity hint.
    /// </summary>
    void OnLimitRecharge(int idx)
    {
        if (_data != null && !_data.bUnLock)
        {
            string whiteHint = _data.requireInfo;
            whiteHint = whiteHint.Replace('\n', ' ');
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", whiteHint, LeTextAnimatorManager.Red, false, 0f);
        }
        else
        {
            //already unlock,but can not recharge, must be reval count limited
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_SKILL_MAXQUANTITY"), LeTextAnimatorManager.Red, false, 0f);
        }
    }

    /// <summary>
    /// Either button may be unassigned, so each is checked before toggling.
    /// </summary>
    public override void SetBtnEnable(bool bEnable)
    {
        if (skillBtn != null)
        {
            skillBtn.SetClickEnable(bEnable);
        }
        if (skillInfoBtn != null)
        {
            skillInfoBtn.SetClickEnable(bEnable);
        }
    }
}
