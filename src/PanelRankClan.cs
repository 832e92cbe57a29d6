/*
 * Shows the clan ranking as a grid. Refresh shows the panel and sends a clan ranking query, and
 * the rows are rebuilt from RankManager.ClanRankings when a RankClanRefresh message arrives while
 * the panel is active.
 */
using System.Collections.Generic;
using UnityEngine;

class PanelRankClan : PanelGrid
{
	public UILabel LabelLoading;
    public UILabel LabelNoClan;

    public bool IsWaitForData
    {
        get; set;
    }

    public void Refresh(bool force)
    {
		// The loading label shows only for a forced query, and RefreshDatas hides it again.
		LabelLoading.gameObject.SetActive(force);
        this.gameObject.SetActive(true);
        LabelNoClan.gameObject.SetActive(false);
        IsWaitForData = force;
		RankManager.Instance.SendQueryRankClan(force);
	}

	void RefreshDatas()
	{
		LabelLoading.gameObject.SetActive(false);
        var datas = new List<ItemDataBase>();
		foreach (Message.AllianceRankingsMacro clan in RankManager.Instance.ClanRankings)
		{
            var itemData = new ItemDataBase()
            {
                objectData = clan,
            };
            datas.Add(itemData);
		}

        // The flag is passed inverted and then cleared, so only the first rebuild after a forced
        // Refresh passes false.
        this.RefreshItemsByData(datas, !IsWaitForData);
        IsWaitForData = false;
        // An empty ranking list shows the no-clan label in place of rows.
        LabelNoClan.gameObject.SetActive(datas.Count == 0);
	}

    protected override void FillDataByItemData(List<ItemDataBase> datas)
	{
		for (int i = 0; i < datas.Count; i++)
		{
			var item = this._buttons[i] as ItemRankClan;
			if (item != null)
			{
				item.FillData(datas[i]);
			}
		}
	}

	void OnEnable()
	{
		MsgCenter.GUICenter.AddListener(OnRankMsg, MsgInternalDefine.UIRank);
	}
	void OnDisable()
	{
		MsgCenter.GUICenter.RemoveListener(OnRankMsg, MsgInternalDefine.UIRank);
	}

	private void OnRankMsg(MsgBase msg)
	{
		if (this == null)
		{
			return;
		}
		if (!this.gameObject.activeSelf)
		{
			return;
		}
		var msgBase = msg as UIRankMsg;
		if (msgBase != null)
		{
			switch (msgBase.msgType)
			{
				case MsgUIRankDefine.RankClanRefresh:
					this.RefreshDatas();
					break;
			}
		}
	}
}
