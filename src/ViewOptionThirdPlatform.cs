/*
 * Options screen variant that shows platform-dependent forum and account-manager buttons and
 * places the support label by which of them are visible. It hooks RefreshByConfig, so every
 * settings redraw, including a music or SFX toggle, reruns RefreshSprite and rebinds both button
 * callbacks.
 */
using UnityEngine;


internal class ViewOptionThirdPlatform : ViewOptionBase
{
	private const string PPSprite = "BtnBlue";

	public ItemButton ButtonThirdPlatform;
    public ItemButton ButtonBBS;

    public Transform NoButtonSupportRoot;

	protected override void RefreshByConfig()
	{
		base.RefreshByConfig();
		RefreshSprite();
	}

	private void RefreshSprite()
	{
	    var platform = PlatformManager.Instance.GetCurrentPlatform();

        var bRequireBBS = platform.ShowBBS();
        if (ButtonBBS)
        {
            ButtonBBS.gameObject.SetActive( bRequireBBS );
            ButtonBBS.SetBtnCallback( 0, OnEnterBBS );
            // The platform's forum text replaces the label only when it is non-null; otherwise the
            // button keeps its existing text.
            if ( bRequireBBS && platform.GetBBSButtonText() != null)
            {
                ButtonBBS.SetLabelText( platform.GetBBSButtonText() );
            }
        }
        var bRequireAccount = platform.ShowManageAccount();
		if (ButtonThirdPlatform != null)
		{

		    ButtonThirdPlatform.gameObject.SetActive( bRequireAccount );
            ButtonThirdPlatform.SetBtnCallback( 0, OnPlatform );
            // Falls back to the localized account-manager text when the platform supplies none.
            ButtonThirdPlatform.SetLabelText(platform.GetPlatformButtonText() ?? Localization.instance.Get("ACCOUNT_MANAGER" )); 
		}

        // With neither button visible, the support label moves under NoButtonSupportRoot at its
        // local origin, one unit back in z, and shows the long text; otherwise it stays in place
        // with the short text.
        if ( !bRequireAccount && !bRequireBBS)
        {
            LabelSupport.transform.parent = NoButtonSupportRoot;
            LabelSupport.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
            LabelSupport.text = LeLocalization.Dynamic.Get("UI_SETTING_SUPPORT_LONG");
        }
        else
        {
            LabelSupport.text = LeLocalization.Dynamic.Get("UI_SETTING_SUPPORT_SHORT");
        }
	}

    private void OnEnterBBS( int idx )
    {
        PlatformManager.Instance.GetCurrentPlatform().EnterBBS();
    }

	private void OnPlatform(int idx)
	{
		// Opens the platform center only when a current platform is set.
		if (PlatformManager.CurrentPlatform != AllPlatforms.None)
		{
			PlatformManager.Instance.ShowCenter();
		}
	}

}
