/*
 * Clan view with two tabs: the player's own clan and the invite list. The invite tab button shows
 * only when ClanManager reports the player as a manager. OnTab refuses to leave a tab whose panel
 * is still waiting for data and re-checks that tab's checkbox. While enabled it listens for clan
 * messages: join results return or show a failure text, firing refreshes the clan, appointment
 * hides the invite button, and leaving the clan returns.
 */
using AutoGenerate;
using UnityEngine;

[AddComponentMenu("UI/Views/ViewClanDetails")]
class ViewClanDetails : ViewBase
{
	public ItemButton ButtonClan;
	public ItemButton ButtonInvite;
    public PanelClanDetails panelClanDetails;
	public PanelClanInviteList PanelClanInviteList;

	public enum TabType
	{
		MyClan,
		Invite,
	}

    private TabType _tabType;
    /// <summary>
    /// True until the first OnTab after each enable; passed to the invite list's Refresh. It is
    /// cleared even when the tab does not change.
    /// </summary>
    private bool _isFirstTab = true;

	public TabType GetCurrentTab()
	{
		return _tabType;
	}

	public override void Active(bool bSwitchView = true)
	{
		base.Active(bSwitchView);
	}

    public void OpenView()
    {
		ActiveAnim();
	}
    
    public override void RefreshView()
    {
        base.RefreshView();

        panelClanDetails.gameObject.SetActive(false);

        btnClose.SetBtnCallback(0, ReturnView);
		// Callback indices are cast to TabType: 0 is MyClan and 1 is Invite.
		ButtonInvite.SetBtnCallback(1, OnTab);
		ButtonClan.SetBtnCallback(0, OnTab);

		ButtonInvite.gameObject.SetActive (Level.Instance.PlayerRole.ClanManager.IsPlayerBeManager());
		
        switch (_tabType)
        {
			case TabType.MyClan:
				panelClanDetails.RefreshMyClan();
			ButtonInvite.gameObject.SetActive (Level.Instance.PlayerRole.ClanManager.IsPlayerBeManager());
			PanelClanInviteList.gameObject.SetActive (false);
				break;
				
			case TabType.Invite:
				panelClanDetails.gameObject.SetActive(false);
				PanelClanInviteList.Refresh(_isFirstTab);
	
				break;
        }
    }

    private void OnTab(int idx)
    {
        TabType tabType = (TabType)idx;
		// For example, picking Invite while the clan details still wait for data re-checks the
		// Clan checkbox and leaves the tab unchanged.
		if ((tabType != TabType.MyClan) && (_tabType == TabType.MyClan) && panelClanDetails.IsWaitForData)
		{
            ButtonClan.gameObject.GetComponent<UICheckbox>().isChecked = true;
			return;
		}

		if (tabType!=TabType.Invite && _tabType == TabType.Invite && PanelClanInviteList.IsWaitForData) {
			ButtonInvite.gameObject.GetComponent<UICheckbox>().isChecked = true;
			return;
		}
		if (_tabType != tabType)
        {
			_tabType = tabType;
            RefreshView();
        }
		_isFirstTab = false;
    }
	
	private void OnEnable()
	{
		// Each enable asks for a heartbeat-driven refresh and restarts the first-tab state.
		PlayerNetStateManager.ForceRefreshByHeartbeat();
		_isFirstTab = true;
		MsgCenter.GUICenter.AddListener(OnMsg, MsgInternalDefine.UIClan);
    }
	
	private void OnDisable()
	{
		_isFirstTab = true;
		MsgCenter.GUICenter.RemoveListener(OnMsg, MsgInternalDefine.UIClan);
	}
	
	private void OnMsg(MsgBase msg)
	{
		if (this == null)
		{
			return;
		}

		UIClanMsg uimsg = msg as UIClanMsg;
		if (uimsg != null)
		{
			switch (uimsg.msgType)
			{
				case MsgUIClanDefine.OperationResult:
					UIClanMsg.OperationResult opRes = (UIClanMsg.OperationResult)uimsg.msgBody;
					switch (opRes.Operation)
					{
						case ClanMailMessageType.JoinIn:
						case ClanMailMessageType.JoinInBeinvited:
							if (opRes.Result)
							{
								UIManager.Instance.ReturnView();
							}
							else
							{
								LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_ALLIANCE_JOIN_FAILED"), Color.white);
							}
						break;
						case ClanMailMessageType.Fire:
							panelClanDetails.RefreshMyClan();
							break;
						case ClanMailMessageType.Appoint:
							Debug.Log(ClanMailMessageType.Appoint);
							ButtonInvite.gameObject.SetActive(false);
							break;
							
					}
					break;
				case MsgUIClanDefine.LeaveClan:
					UIManager.Instance.ReturnView();
					break;
			}
		}
		  
   }
}
