/*
 * Shows a clan's icon, name, member count and total fame in a list, and on click asks for that
 * clan's detail view using the stored info.
 */
using Message;
using UnityEngine;

[AddComponentMenu("UI/Items/ItemClanInfo")]
internal class ItemClanInfo : ItemBase
{
    public UISprite clanIcon;
    public UILabel clanName;
    public UILabel clanMemberNum;
    public UILabel clanTotalFame;

    private ClanInfoMacro _data;

    public void FillData(ItemClanInfoData data)
    {
        _data = data.info;
        clanIcon.spriteName = ClanManager.GetClanIconNameByType(data.info.ClanIconType);
        clanName.text = data.info.ClanName;
        // The member count is shown against a fixed 50, for example "label:12/50".
        clanMemberNum.text = string.Format("{0}:{1}/50", Localization.instance.Get("ALLIANCE_INFO_MEMBERS"), data.info.PlayerCount);
        clanTotalFame.text = data.info.TotalFame.ToString();
        NGUITools.AddWidgetCollider(base.gameObject);
    }

    private void OnClick()
    {
        UIClanMsg.SendViewClanDetail(_data);
    }
}
