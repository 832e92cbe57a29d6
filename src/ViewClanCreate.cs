/*
 * Clan screen with three tabs: join list, create form and search, chosen by buttons whose callback
 * index is cast to StateType. RefreshView shows the current tab's panel and hides the others and
 * the details panel. The join and search panels force a reload only on their first refresh after
 * each enable or disable. While enabled, clan messages open clan details or, after a successful
 * join, go to the main interface.
 */
using UnityEngine;

[AddComponentMenu("UI/Views/ViewClanCreate")]
class ViewClanCreate : ViewBase
{
    public ItemButton btnClanJoin;
    public ItemButton btnClanCreate;
    public ItemButton btnClanSearch;

    public PanelClanList panelClanJoin;
    public PanelClanCreate panelClanCreate;
    public PanelClanSearch panelClanSearch;
	public PanelClanDetails panelClanDetails;

	private enum StateType
	{
		ClanJoin,
		ClanCreate,
		ClanSearch
	}

    private StateType _state;
	/// <summary>
	/// One flag per StateType, in enum order; true means the next refresh of that tab forces a
	/// reload.
	/// </summary>
	private bool[] _forceRefresh = new bool[] { true, true, true };

	/// <summary>
	/// Returns the flag and clears it, so it reads true once after ResetForce and false after that.
	/// </summary>
	private bool GetRefreshForceAndSetToFalse(StateType type)
	{
		int index = (int)type;
		DebugLog.Assert(index < _forceRefresh.Length);

		bool ret = _forceRefresh[index];

		_forceRefresh[index] = false;

		return ret;
	}

	private void ResetForce()
	{
		for (int i = _forceRefresh.Length - 1; i >= 0; i--)
		{
			_forceRefresh[i] = true;
		}
	}

    protected override void Init()
    {
        base.Init();

        // Indices 0, 1 and 2 match the StateType order that OnTab casts them to.
        btnClanJoin.SetBtnCallback(0, OnTab);
        btnClanCreate.SetBtnCallback(1, OnTab);
        btnClanSearch.SetBtnCallback(2, OnTab);
    }
	
    public void OpenView()
    {
		ActiveAnim();
	}	
	
	private void OnEnable()
	{
		ResetForce();
		MsgCenter.GUICenter.AddListener(OnMsg, MsgInternalDefine.UIClan);
	}
	
	private void OnDisable()
	{
		ResetForce();
		MsgCenter.GUICenter.RemoveListener(OnMsg, MsgInternalDefine.UIClan);
	}
	
	private void OnMsg(MsgBase msg)
	{
		// Unity's overloaded equality makes this true for a destroyed component, which can still
		// receive a message it was registered for.
		if (this == null)
		{
			return;
		}
		
		UIClanMsg uimsg = msg as UIClanMsg;
		if (uimsg == null)
		{
			return;
		}
		switch (uimsg.msgType)
        {
            case MsgUIClanDefine.ViewClanDetail:
            {
                Message.ClanInfoMacro cim = uimsg.msgBody as Message.ClanInfoMacro;
                if (cim != null)
                {
                    // The return button is shown so that ReturnView can close the details panel
                    // instead of leaving the view.
                    btnReturn.gameObject.SetActive(true);

					panelClanSearch.gameObject.SetActive(false);
					panelClanJoin.gameObject.SetActive(false);

	                panelClanDetails.RefreshClan(cim);

                }
                break;
            }
            case MsgUIClanDefine.OperationResult:
            {
                // A direct cast is used here, so this message type must carry an OperationResult
                // body.
                UIClanMsg.OperationResult res = (UIClanMsg.OperationResult)uimsg.msgBody;
                if (res.Result)
                {
					if (res.Operation == ClanMailMessageType.JoinIn ||
						res.Operation == ClanMailMessageType.JoinInBeinvited)
                    {
						UIManager.Instance.GotoView(typeof(ViewInterface), true);
                    }
                }
            }
                break;
        }
    }

    private void OnTab(int idx)
    {
        StateType state = (StateType)idx;
        // Clicking the tab that is already current does not refresh.
        if (_state == state)
        {
            return;
        }

        _state = state;

        RefreshView();
    }

    public override void RefreshView()
    {
        base.RefreshView();

        // Return is rebound on every refresh and hidden until clan details are opened.
        btnReturn.SetBtnCallback(0, ReturnView);
        btnReturn.gameObject.SetActive(false);

		NGUITools.SetActive(panelClanDetails.gameObject, false);

        switch (_state)
        {
            case StateType.ClanJoin:
                panelClanJoin.Refresh(GetRefreshForceAndSetToFalse(_state));
                panelClanCreate.Hide();
                panelClanSearch.gameObject.SetActive(false);
                break;

            case StateType.ClanCreate:
                panelClanJoin.gameObject.SetActive(false);
                panelClanCreate.Refresh();
                panelClanSearch.gameObject.SetActive(false);
                break;

            case StateType.ClanSearch:
                panelClanJoin.gameObject.SetActive(false);
                panelClanCreate.Hide();
                panelClanSearch.Refresh(GetRefreshForceAndSetToFalse(_state));
                break;
        }
    }

    protected override void ReturnView(int idx)
    {
		// When the details panel is open, Return closes it by refreshing the current tab, and the
		// view stays open.
		if(panelClanDetails.gameObject.activeSelf)
		{
			RefreshView();
			return;
		}

        base.ReturnView(idx);
    }
}
