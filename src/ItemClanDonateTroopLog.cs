/*
 * Shows one donated troop entry as its icon, named from the troop type plus "Icon", and its count;
 * null data leaves the item unchanged.
 */
using AutoGenerate.Type;
using Message;
using UnityEngine;

[AddComponentMenu("UI/Items/ItemClanDonateTroopBtn")]
internal class ItemClanDonateTroopLog : ItemBase
{
    public UISprite icon;
    public UISprite bg;
    public UILabel troopLeftNumber;
    

    public void FillData(AllianceTroopMacro data)
    {
        if (data != null)
        {
            icon.spriteName = ((TroopName)data.Type).ToString() + "Icon";
            troopLeftNumber.text = data.Num.ToString();
        }
    }
}
