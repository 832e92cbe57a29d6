using UnityEngine;

/// <summary>
/// Store row that sells one hero the experience it still needs for its next level. A hero at max
/// level shows no experience and no price.
/// </summary>
[AddComponentMenu("UI/Items/ItemAddExpButton")]
class ItemAddExpButton : ItemBase
{
    public UILabel title;

    public UISprite heroIcon;

    public UILabel exp;

    public UILabel cost;

    public UISprite costIcon;

    public ItemButton btnSelect;

    /// <summary>
    /// The button index is data.idx, the hero's place in the store's list.
    /// </summary>
    public void FillData(ItemAddExpData data)
    {
        title.text = data.title;
        heroIcon.spriteName = data.heroIcon;
        bool canBuy = data.exp > 0;
        exp.text = canBuy ? "+" + data.exp : string.Empty;
        cost.text = canBuy ? data.cost + string.Empty : string.Empty;
        costIcon.gameObject.SetActive(canBuy);
        btnSelect.SetBtnCallback(data.idx, data.delSelect);
    }

    public override void SetBtnEnable(bool bEnable)
    {
        btnSelect.SetClickEnable(bEnable);
    }
}
