/*
 * Options screen variant that adds account controls: it shows the bound account name, switches the
 * login button between login and change-login text, and hides the create-account button once an
 * account is bound.
 */
using UnityEngine;


internal class ViewOptionMyPlaytform : ViewOptionBase
{
	public ItemButton ButtonLogin;

	public ItemButton ButtonNew;
	public ItemButton ButtonCredit;
	public ItemButton ButtonToHelp;
	public UILabel LabelAccount;

	protected override void Init()
	{
		base.Init();
		// Both buttons pass index 0 to separate handlers, so OnNew and OnLogin ignore the index.
		ButtonNew.SetBtnCallback(0, OnNew);
		ButtonLogin.SetBtnCallback(0, OnLogin);
	}

	public override void RefreshView()
	{
		base.RefreshView();
		Refresh();
	}

	private void Refresh()
	{
		LabelAccount.text = MapDataCollection.HasBinded ? LocalDataMap.recordAccount.AccountName : Localization.instance.Get("ACCOUNT_NONE");

		ButtonLogin.SetLabelText(MapDataCollection.HasBinded ? Localization.instance.Get("PLAYER_CHANGELOG") : Localization.instance.Get("PLAYER_LOGIN"));
		if (MapDataCollection.HasBinded)
		{
			ButtonNew.DeActive();
		}
		else
		{
			ButtonNew.Active();
		}

	    // When config disallows account switching, both account buttons are greyed and made
	    // unclickable whatever the binding state.
	    if (!ConfigManager.CanSwitchLeAccount)
	    {
            ButtonNew.useDisableSprite = true;
            ButtonLogin.useDisableSprite = true;
            ButtonNew.SetButtonEnable(false);
            ButtonNew.SetClickEnable(false);
            ButtonLogin.SetButtonEnable(false);
            ButtonLogin.SetClickEnable(false);
	    }
	}

	

	private void OnNew(int idx)
	{
		// This view closes before the login manager opens its create-account view.
		CloseView(0);
		LoginManager.Instance.OpenCreateIDView();
	}

	private void OnLogin(int idx)
	{
		CloseView(0);
		LoginManager.Instance.OpenLoginView();
	}
}
