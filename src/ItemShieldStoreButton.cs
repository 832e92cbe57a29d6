using AutoGenerate.Data;
using UnityEngine;

/// <summary>
/// One shield offer of the store: its name, icon and crystal price. data.objectData is the
/// ShieldShopConfig, data.type its ID, which is handed to data.callback on a tap. While the shield
/// purchase cooldown runs the price is shown greyed.
/// </summary>
[AddComponentMenu("UI/Items/ItemShieldStoreButton")]
internal class ItemShieldStoreButton : ItemBase
{
    public UILabel shieldName;

    public UISprite shieldIcon;

    public UILabel cost;

    public UISprite costIcon;

    public ItemButton btnSelect;

    public void FillData(ItemDataBase data)
    {
        ShieldShopConfig config = data.objectData as ShieldShopConfig;
        if (config == null)
        {
            return;
        }
        shieldName.text = Localization.instance.Get("STORE_SHIELD_" + config.ID);
        if (shieldIcon != null)
        {
            shieldIcon.spriteName = "Shield_" + config.ID;
        }
        cost.text = config.Cost.ToString();
        cost.color = MapDataCollection.CanBuyShield ? Color.white : Color.gray;
        costIcon.spriteName = "Crystal";
        btnSelect.SetBtnCallback(data.type, data.callback);
    }

    public override void SetBtnEnable(bool bEnable)
    {
        btnSelect.SetClickEnable(bEnable);
    }
}
