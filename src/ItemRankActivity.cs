/*
 * Renders one row of an activity ranking list from the record passed to FillData, and sends rank
 * popup messages when the row is clicked or unselected. FillData must run before either handler,
 * because both read the record it stores in _data. FillData also adds the widget collider that
 * lets the row receive clicks. The row shows the player's rank, level, alliance and fame, plus the
 * change since the last ranking.
 */
using UnityEngine;
using Message;

class ItemRankActivity : ItemBase
{
    public UILabel PlayerName;
    public UILabel PlayerLv;
    public UILabel ClanName;
    public UILabel PlayerRank;
    public UILabel Fame;
    public UISprite SpriteEquel;
    public UISprite SpriteChanged;
    public UILabel LabelChange;
    public UISprite SpriteClan;
    public UISprite SpriteRankBg;
    public UISprite Background;

    /// <summary>
    /// Light cyan tint that marks the local player's own row; every other row is reset to white, so
    /// a reused row never keeps the highlight.
    /// </summary>
    static readonly Color MyRankColor = new Color(190 / 255f, 243 / 255f, 247 / 255f);

    ActivityPlayerRankingsMacro _data;

    public void FillData(ItemDataBase baseData)
    {
        _data = baseData.objectData as ActivityPlayerRankingsMacro;

        PlayerName.text = TitleManager.FillPlayerNameWithTitle(_data.Name, _data.CurrentTitle, TitleManager.FillStyle.OneLineWithAngleBrackets);
        PlayerLv.text = _data.Level.ToString();
        PlayerRank.text = _data.Ranking.ToString();

        Background.color = (_data.PlayerId == MapDataCollection.PlayerId) ? MyRankColor : Color.white;

        // Only ranks 1 to 3 get a medal background, named by concatenation: rank 2 uses the sprite
        // "Rank2".
        if (_data.Ranking <= 3)
        {
            NGUITools.SetActive(SpriteRankBg.gameObject, true);
            SpriteRankBg.spriteName = "Rank" + _data.Ranking;
        }
        else
        {
            NGUITools.SetActive(SpriteRankBg.gameObject, false);
        }

        // The alliance label and icon are shown or hidden together, and are filled only when the
        // name is non-empty.
        bool hasClan = !string.IsNullOrEmpty(_data.AllianceName);
        NGUITools.SetActive(ClanName.gameObject, hasClan);
        NGUITools.SetActive(SpriteClan.gameObject, hasClan);
        if (hasClan)
        {
            ClanName.text = _data.AllianceName;
            SpriteClan.spriteName = ClanManager.GetClanIconNameByType(_data.IconType);
        }

        // A positive delta means the player moved up. LastRanking 7 and Ranking 4 give delta 3,
        // which shows the "Up" sprite and a green "3". A delta of zero shows only the equal
        // sprite.
        int delta = _data.LastRanking - _data.Ranking;
        bool isEquel = delta == 0;
        NGUITools.SetActive(SpriteEquel.gameObject, isEquel);
        NGUITools.SetActive(SpriteChanged.gameObject, !isEquel);
        NGUITools.SetActive(LabelChange.gameObject, !isEquel);
        if (!isEquel)
        {
            bool isUp = delta > 0;
            SpriteChanged.spriteName = isUp ? "Up" : "Down";
            LabelChange.text = Mathf.Abs(delta).ToString();
            LabelChange.color = isUp ? Color.green : Color.red;
        }

        Fame.text = _data.Value;
        NGUITools.AddWidgetCollider(gameObject);
    }

    void OnClick()
    {
        // The row's world Y position is sent along with the record and the menu type.
        UIRankMsg.SendUIRankMsg(MsgUIRankDefine.PopupMenu, new UIRankMsg.PopupMenu()
        {
            MenuType = PanelRankPlayerPopupMenu.PopupMenuType.RankActivity,
            PlayerData = _data,
            PositionY = transform.position.y,
        });
    }

    void UnSelect()
    {
        // Sends the hide message with the same menu type and record as OnClick, but without a
        // position.
        UIRankMsg.SendUIRankMsg(MsgUIRankDefine.HideMenu, new UIRankMsg.PopupMenu()
        {
            MenuType = PanelRankPlayerPopupMenu.PopupMenuType.RankActivity,
            PlayerData = _data,
        });
    }
}
