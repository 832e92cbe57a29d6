/*
 * Fills one row of the clan ranking list and one row of the player ranking list, and turns clicks
 * on them into UI rank messages. Each FillData takes the ranking message out of
 * ItemDataBase.objectData and writes it to the labels and sprites. It shows a place background for
 * the top three and an up, down or equal marker built from the previous place, then adds a widget
 * collider so the row can be clicked. A clan row asks for the clan detail view, and a player row
 * asks for a popup menu placed at its own height.
 */
using UnityEngine;

class ItemRankClan : ItemBase
{
	public UILabel LabelRank;
	public UISprite ClanIcon;
	public UILabel ClanName;
	public UILabel ClanTotalFame;
	public UISprite SpriteEquel;
	public UISprite SpriteChanged;
	public UILabel LabelChange;
    public UISprite SpriteRankBg;
	public UILabel LabelMember;
	

	/// <summary>
	/// Kept from FillData so OnClick sends the same message object that the row shows.
	/// </summary>
	private Message.AllianceRankingsMacro _data;

	public void FillData(ItemDataBase data)
	{
		this._data = data.objectData as Message.AllianceRankingsMacro;
		DebugLog.Assert(_data!= null);

        ClanIcon.spriteName = ClanManager.GetClanIconNameByType(_data.IconType);
		ClanName.text = _data.AllianceName;
		ClanTotalFame.text = _data.Fame.ToString();
		LabelRank.text = _data.Ranking.ToString();
        LabelMember.text = string.Format("{0}:{1}/50", Localization.instance.Get("ALLIANCE_INFO_MEMBERS"), _data.PlayerCount);
		// Places 1 to 3 get a background sprite named from the place, so Ranking 2 gives "Rank2";
		// any other place hides it.
		if (_data.Ranking<=3)
		{
			NGUITools.SetActive(SpriteRankBg.gameObject, true);
			SpriteRankBg.spriteName = "Rank" + _data.Ranking;
		}
		else
		{
			NGUITools.SetActive(SpriteRankBg.gameObject, false);
		}

		// A positive diff means a climb: LastRanking 7 and Ranking 4 give 3, shown as a green "Up"
		// with "3". LastRanking 2 and Ranking 5 give -3, shown as a red "Down" with "3". A zero
		// diff shows only the equal sprite.
		int diff = _data.LastRanking - _data.Ranking;
		bool rank = diff == 0;
		NGUITools.SetActive(SpriteEquel.gameObject, rank);
		NGUITools.SetActive(SpriteChanged.gameObject, !rank);
		NGUITools.SetActive(LabelChange.gameObject, !rank);
		
		if (!rank)
		{
			bool isChanged = diff > 0;
			SpriteChanged.spriteName = isChanged ? "Up" : "Down";
			LabelChange.text = Mathf.Abs(diff).ToString();
			LabelChange.color = isChanged ? Color.green : Color.red;
		}
        // Without a collider the row would get no OnClick.
        NGUITools.AddWidgetCollider(gameObject);
	}

	void OnClick()
	{
		UIRankMsg.SendUIRankMsg(MsgUIRankDefine.ViewClanDetail, _data);
	}
}

class ItemRankPlayer : ItemBase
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
    public UILabel LabelWinRato;

	private Message.PlayerRankingsMacro _data;

    private static readonly Color MyRankColor = new Color(190f / 255f, 243f / 255f, 247f / 255f);

	public void FillData(ItemDataBase baseData)
	{
		this._data = baseData.objectData as Message.PlayerRankingsMacro;
        PlayerName.text = TitleManager.FillPlayerNameWithTitle(_data.Name,_data.CurrentTitle,TitleManager.FillStyle.OneLineWithAngleBrackets);
		PlayerLv.text = _data.Level + string.Empty;
		PlayerRank.text = _data.Ranking + string.Empty;
        // Only the local player's own row gets the tint; every other row is set back to white.
        Background.color = _data.PlayerId == MapDataCollection.PlayerId ? MyRankColor : Color.white;
		if (_data.Ranking<=3)
		{
			NGUITools.SetActive(SpriteRankBg.gameObject, true);
			SpriteRankBg.spriteName = "Rank" + _data.Ranking;
		}
		else
		{
			NGUITools.SetActive(SpriteRankBg.gameObject, false);
		}

		// A player with no alliance name hides both the clan name and the clan icon, and neither
		// one is written.
		bool hasClan = !string.IsNullOrEmpty(_data.AllianceName);
		NGUITools.SetActive(ClanName.gameObject, hasClan);
		NGUITools.SetActive(SpriteClan.gameObject, hasClan);

		if (hasClan)
		{
			ClanName.text = _data.AllianceName;
            SpriteClan.spriteName = ClanManager.GetClanIconNameByType(_data.IconType);
		}

		int diff = _data.LastRanking - _data.Ranking;
		bool rank = diff == 0;
		NGUITools.SetActive(SpriteEquel.gameObject, rank);
		NGUITools.SetActive(SpriteChanged.gameObject, !rank);
		NGUITools.SetActive(LabelChange.gameObject, !rank);
		
		if (!rank)
		{
			bool isChanged = diff > 0;
			SpriteChanged.spriteName = isChanged ? "Up" : "Down";
			LabelChange.text = Mathf.Abs(diff).ToString();
			LabelChange.color = isChanged ? Color.green : Color.red;
		}

		Fame.text = _data.Fame + string.Empty;
        // WinRate is a fraction, so 0.6257 becomes 62.57 and prints as "62.6" with one decimal.
        LabelWinRato.text = string.Format("{0}:{1}%", Localization.instance.Get("INFO_WINRATE"), (_data.WinRate * 100).ToString("0.0"));
        NGUITools.AddWidgetCollider(gameObject);
	}

	void OnClick()
	{
		// PositionY carries this row's world height, and PanelRankPlayerPopupMenu.Popup uses it to
		// place the menu beside the row.
		UIRankMsg.SendUIRankMsg(MsgUIRankDefine.PopupMenu, new UIRankMsg.PopupMenu {PlayerData = _data,PositionY = transform.position.y});
	}

    private void UnSelect()
    {
        // Sends only the player. The listening panel waits 0.2 seconds and then closes the menu
        // only if it still shows this player.
        UIRankMsg.SendUIRankMsg(MsgUIRankDefine.HideMenu, new UIRankMsg.PopupMenu { PlayerData = _data});
    }
}
