/*
 * Shows a skill's icon, name, damage and maximum quantity, each next to its added amount in dark
 * green. The unlock requirement label is visible only while the skill is locked.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemHeroLevelUpSkillSlot")]
class ItemHeroLevelUpSkillSlot:ItemBase
{
    public UISprite skillIcon;
    public UILabel skillName;
    public UILabel skillDamage;
    public UILabel skillDamageAdd;
    public UILabel skillMaxQuantity;
    public UILabel skillMaxQuantityAdd;
    public UILabel unlockLevel;

    ItemHeroSkillSlotData _data;
    public void FillData(ItemHeroSkillSlotData data)
    {
        _data = data;
        skillIcon.spriteName = data.icon;
        skillName.text = data.skillName;
        // Numbers become text by concatenation with an empty string, and the added amounts get no
        // sign prefix.
        skillDamage.text = data.damage + string.Empty;
        skillDamageAdd.text = data.damageAdd + string.Empty;
        skillDamageAdd.color = ItemDataBase.darkGreen;
        skillMaxQuantity.text = data.maxQuantity + string.Empty;
        skillMaxQuantityAdd.text = data.maxQuantityAdd + string.Empty;
        skillMaxQuantityAdd.color = ItemDataBase.darkGreen;

        // An unlocked skill hides the requirement label; a locked one shows data.requireInfo in
        // it.
        if (data.bUnLock)
        {
            NGUITools.SetActive(unlockLevel.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(unlockLevel.gameObject, true);
            unlockLevel.text = data.requireInfo;
        }
    }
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
}
