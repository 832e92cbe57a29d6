/// <summary>
/// Fills one clan ranking row from ItemClanTopInfoData: rank, tendency string, icon, name and
/// member count come from the data, while the join type and total fame labels get constant text.
/// </summary>
[UnityEngine.AddComponentMenu("UI/Items/ItemClanTopInfo")]
class ItemClanTopInfo : ItemBase
{
    public UILabel clanRank;
    public UILabel clanRankTendency;
    public UISprite clanIcon;
    public UILabel clanName;
    public UILabel clanMemberNum;
    public UILabel clanType;
    public UILabel clanTotalFame;

    public ItemButton btnEye;
    long _clanId;

    public void FillData(ItemClanTopInfoData data)
    {
        clanRank.text = data.rank + "";
        // The tendency string goes on its own label, beside the rank text set on the line above.
        clanRankTendency.text = "tendencyIcon_" + data.rankTendency;
        clanIcon.spriteName = ClanManager.GetClanIconNameByType(data.info.ClanIconType);
        clanName.text = data.info.ClanName;
        // The member count is shown against a constant 50, so 12 members reads as "12 / 50".
        clanMemberNum.text = data.info.PlayerCount + " / 50";
        clanType.text = "Anyone can join";
        clanTotalFame.text = 10000 + "";

        btnEye.SetBtnCallback(0, OnEye);
    }

    private void OnEye(int idx)
    {
    }
}
