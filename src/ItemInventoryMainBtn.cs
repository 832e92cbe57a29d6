/*
 * Inventory category button showing the localized quantity prefix with the count, the name and the
 * icon; a click calls delSel with inventoryType.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemInventoryMainBtn")]
class ItemInventoryMainBtn:ItemBase
{
    public UILabel labelQuantity;
    public UILabel labelName;
    public UISprite icon;
    public ItemButton btnSel;

    public void FillData(ItemInventoryMainBtnData data)
    {
        labelQuantity.text = Localization.instance.Get("ITEM_QUANTITY") + data.quantity;
        labelName.text = data.name;
        icon.spriteName = data.icon;
        btnSel.SetBtnCallback(data.inventoryType, data.delSel);
    }

    public override void SetBtnEnable(bool bEnable)
    {
        btnSel.SetClickEnable(bEnable);
    }
}
