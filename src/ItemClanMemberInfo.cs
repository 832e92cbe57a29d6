/*
 * Shows one clan member: name with title, level, current rank, leader tag, fame, contribution and
 * the rank change since the last ranking. Clicking opens the clan-member popup menu at the row's
 * height, and UnSelect sends the hide request for it.
 */
using Message;
using UnityEngine;

[AddComponentMenu("UI/Items/ItemClanMemberInfo")]
internal class ItemClanMemberInfo : ItemBase
{
    public UILabel playerName;
    public UILabel playerLv;
    public UILabel playerRank;
    public UILabel LabelLeader;
    public UILabel fame;
    public UILabel LabelContribution;

    public UISprite SpriteEquel;
    public UISprite SpriteChanged;
    public UILabel LabelChange;

    private ItemDataBase _objectData;
    public void FillData(ItemDataBase data)
    {
        _objectData= data;
        var playerData = data.objectData as PlayerInfoMacro;
        playerName.text = TitleManager.FillPlayerNameWithTitle(playerData.Name, playerData.CurrentTitle, TitleManager.FillStyle.OneLineWithAngleBrackets);
        playerLv.text = playerData.Level.ToString();
        playerRank.text = playerData.CurrentRank.ToString();
        // IsManager is compared with 1; any other value hides the leader tag.
        LabelLeader.gameObject.SetActive(playerData.IsManager== 1);
        LabelLeader.text = Localization.instance.Get("ALLIANCE_LEADER");

        // A positive offset means the rank number fell and is shown as up: last 5 and current 3
        // give "Up", "2" in green, while 3 and 5 give "Down", "2" in red. Equal ranks show only
        // the equal marker.
        int offset = playerData.LastRank - playerData.CurrentRank;
        bool bEquel = offset == 0;

        NGUITools.SetActive(SpriteEquel.gameObject, bEquel);
        NGUITools.SetActive(SpriteChanged.gameObject, !bEquel);
        NGUITools.SetActive(LabelChange.gameObject, !bEquel);

        if (!bEquel)
        {
            bool bUp = offset > 0;

            SpriteChanged.spriteName = bUp ? "Up" : "Down";
            LabelChange.text = Mathf.Abs(offset).ToString();
            LabelChange.color = bUp ? Color.green : Color.red;
        }

        fame.text = playerData.Fame + string.Empty;
        // Contribution is rounded up, so 12.1 shows as 13.
        LabelContribution.text = Localization.instance.Get("ALLIANCE_CONTRIBUTION") + ":" + Mathf.CeilToInt( playerData.Contribution);
        NGUITools.AddWidgetCollider(base.gameObject);
    }


    private void OnClick()
    {
        UIRankMsg.SendUIRankMsg(MsgUIRankDefine.PopupMenu,
                                new UIRankMsg.PopupMenu()
                                {
                                    MenuType = PanelRankPlayerPopupMenu.PopupMenuType.RankClanMember,
                                    PlayerData = _objectData.objectData as PlayerInfoMacro,
                                    PositionY = transform.position.y
                                });
    }
    private void UnSelect()
    {
        UIRankMsg.SendUIRankMsg(MsgUIRankDefine.HideMenu,
                                new UIRankMsg.PopupMenu()
                                {
                                    MenuType = PanelRankPlayerPopupMenu.PopupMenuType.RankClanMember,
                                    PlayerData = _objectData.objectData as PlayerInfoMacro,
                                });
    }
}
