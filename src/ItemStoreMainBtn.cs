using UnityEngine;

[AddComponentMenu("UI/Items/ItemStoreMainBtn")]
class ItemStoreMainBtn:ItemBase
{
    public UILabel labelName;
    public UISprite icon;
    public ItemButton btnSel;
    /// <summary>
    /// Badge on the treasure button, shown while the player has not bought gems yet.
    /// </summary>
    public GameObject firstBuyTip;

    [HideInInspector]
    public int storeButtonType;

    /// <summary>
    /// The button index is storeType, so delSel learns which store was picked.
    /// </summary>
    public void FillData(ItemStoreMainBtnData data)
    {
        storeButtonType = data.storeType;
        labelName.text = data.name;
        icon.spriteName = data.icon;
        btnSel.SetBtnCallback(data.storeType, data.delSel);
        Refresh();
    }

    /// <summary>
    /// Runs again whenever the number of purchases changes.
    /// </summary>
    public void Refresh()
    {
        if (firstBuyTip != null)
        {
            firstBuyTip.SetActive(storeButtonType == (int)ViewStore.StoreType.Treasure && MapDataCollection.IsUserFirstBuy);
        }
    }

    public override void SetBtnEnable(bool bEnable)
    {
        btnSel.SetClickEnable(bEnable);
    }
}
