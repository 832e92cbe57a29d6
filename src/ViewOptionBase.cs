/*
 * Options screen that shows the player's name with title, level and experience, and toggles music
 * and sound settings. Init binds each button to OnButtonPressede with an integer that is cast back
 * to ButtonType. OpenView animates the view in, then draws settings and player info. A GUI message
 * listener redraws player info when a player-info change is announced while it is registered.
 * Subclasses extend the virtual RefreshByConfig to add platform-specific controls.
 */
using System;
using UnityEngine;


internal class ViewOptionBase : ViewBase
{
	private const string SpriteMusicOn = "BtnBlue";
	private const string SpriteMusicOff = "BtnOrange";
	private const string SpriteSfxOn = "BtnBlue";
	private const string SpriteSfxcOff = "BtnOrange";
	private const string SpriteMusicOnIcon = "bgm_on";
	private const string SpriteMusicOffIcon = "bgm_off";
	private const string SpriteSfxOnIcon = "sound_on";
	private const string SpriteSfxOffIcon = "sound_off";
	public ItemButton ButtonMusic;
	public ItemButton ButtonSFX;
	public ItemButton ButtonLanguage;
	public ItemButton ButtonCredits;
	public ItemButton ButtonHelp;
	public ItemButton ButtonPlayerTitle;
	
	public UISprite musicIcon;
	
	public UISprite sfxIcon;

	public override float ZPos
	{
		get
		{
			return -50f;
		}
	}

	public UILabel LabelLevel;

	public UILabel LabelExp;

	public UISlider SliderExp;

	public UILabel LabelName;

	public UILabel LabelSupport;

	protected override void Init()
	{
		base.Init();
		// The literal indices 0 to 4 must match the ButtonType order (Music 0 through Help 4),
		// since OnButtonPressede casts the index back to the enum; reordering the enum would route
		// presses to the wrong case.
		ButtonMusic.SetBtnCallback(0, OnButtonPressede);
		ButtonSFX.SetBtnCallback(1, OnButtonPressede);
		ButtonLanguage.SetBtnCallback(2, OnButtonPressede);
		ButtonCredits.SetBtnCallback(3, OnButtonPressede);
		ButtonHelp.SetBtnCallback(4, OnButtonPressede);
        ButtonPlayerTitle.SetBtnCallback((int) ViewOptionBase.ButtonType.PlayerTitle, OnButtonPressede);
	}

	public void OpenView()
	{
		ActiveAnim(true, false, false);
		// Both refreshes read live values from Level, so each reopen shows the current settings
		// and player stats.
		RefreshByConfig();
		RefreshPlayerInfo();
	}

	private void RefreshPlayerInfo()
	{
		LabelName.text = TitleManager.FillPlayerNameWithTitle(Level.Instance.PlayerRole.NickName,
			TitleManager.Instance.CurrentPlayerTitleId, TitleManager.FillStyle.OneLineWithAngleBrackets);
		LabelLevel.text = Level.Instance.PlayerRole.PlayerLevel.ToString();
		LabelExp.text = string.Format("{0}/{1}", Level.Instance.PlayerRole.PlayerExp, Level.Instance.PlayerRole.PlayerCurMaxExp);
		// Ratio of current to max experience, clamped to the slider's 0 to 1 range; for example,
		// 150 of 100 gives 1.5 and is shown as a full bar.
		SliderExp.sliderValue = Mathf.Clamp(Level.Instance.PlayerRole.PlayerExp/(float) Level.Instance.PlayerRole.PlayerCurMaxExp,0f,1f);
	}
	
	protected virtual void RefreshByConfig()
	{
		ButtonMusic.SetBackgoundSprite(Level.SettingData.MusicOn ? "BtnBlue" : "BtnOrange");
		// With an icon sprite wired up, the icon shows the state and the label is emptied; without
		// one, the button text reads the localized on or off string.
		if (musicIcon != null)
		{
			ButtonMusic.SetLabelText(string.Empty);
			musicIcon.spriteName = Level.SettingData.MusicOn ? SpriteMusicOnIcon : SpriteMusicOffIcon;
		}
		else
		{
	        ButtonMusic.SetLabelText(Level.SettingData.MusicOn ? Localization.instance.Get("SETTINGS_ON") : Localization.instance.Get("SETTINGS_OFF"));
		}
	    ButtonSFX.SetBackgoundSprite(Level.SettingData.SfxOn ? "BtnBlue" : "BtnOrange");
		if (sfxIcon != null)
		{
			ButtonSFX.SetLabelText(string.Empty);
			sfxIcon.spriteName = Level.SettingData.SfxOn ? SpriteSfxOnIcon : SpriteSfxOffIcon;
		}
		else
		{
	        ButtonSFX.SetLabelText(Level.SettingData.SfxOn ? Localization.instance.Get("SETTINGS_ON") : Localization.instance.Get("SETTINGS_OFF"));
		}
        Debug.Log(LeLocalization.Dynamic.Get("UI_SETTING_SUPPORT_SHORT"));
        Debug.Log(LeLocalization.Dynamic.Get("UI_SETTING_SUPPORT_LONG"));
	}

	protected void OnButtonPressede(int idx)
	{
		ButtonType btn = (ButtonType) idx;
		switch (btn)
		{
			case ButtonType.Music:
				// Flips the stored setting, then redraws so the sprite, icon or label match the
				// new value at once.
				var MusicOn = !Level.SettingData.MusicOn;
				Level.SettingData.MusicOn = MusicOn;
				RefreshByConfig();
				break;
			case ButtonType.SFX:
				var SFXOn = !Level.SettingData.SfxOn;
				Level.SettingData.SfxOn = SFXOn;
				RefreshByConfig();
				break;
			case ButtonType.Language:
				break;
			case ButtonType.Credits:
			    // Credits and Help close this view first, then fetch the target view from
			    // UIManager and open it.
			    this.CloseView(0);
                var creditView = UIManager.Instance.GetViewByType(typeof(ViewCredit)) as ViewCredit;
                creditView.OpenView();
			    break;
            case ButtonType.Help:
                this.CloseView(0);
                var helpView = UIManager.Instance.GetViewByType(typeof(ViewHelp)) as ViewHelp;
                helpView.OpenView();
			    break;
            case ButtonType.Vip:
		        this.CloseView(0);
                var vipView = UIManager.Instance.GetViewByType( typeof(ViewVipDetail ) ) as ViewVipDetail;
                if (vipView != null)
                {
                    vipView.OpenView( false );
                }
			    break;
            case ButtonType.PlayerTitle:
                // The title picker opens on top without closing this view, and only if it exists
                // and is not already active, so repeated presses do not reopen it.
                var titleView = UIManager.Instance.GetViewByType( typeof(ViewTitleSelection ) ) as ViewTitleSelection;
                if ( titleView != null && !titleView.gameObject.activeSelf )
                {
                    titleView.OpenView();
                }
			    break;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	protected override void RegisterLister()
	{
		base.RegisterLister();
		// Paired with RemoveListener in UnRegisterLister; both must pass the same handler and
		// channel for removal to match.
		MsgCenter.GUICenter.AddListener(OnUIMsg, MsgInternalDefine.UI);
	}

	private void OnUIMsg(MsgBase msg)
	{
		// Only MsgUI messages of type onChangePlayerInfo are acted on; others on the UI channel
		// are ignored.
		MsgUI msgU = msg as MsgUI;
		if (msgU != null)
		{
			var type = msgU.msgType;
			if (type == MsgUIDefine.onChangePlayerInfo)
			{
				RefreshPlayerInfo();
			}
		}
	}

	protected override void UnRegisterLister()
	{
		base.UnRegisterLister();
		MsgCenter.GUICenter.RemoveListener(OnUIMsg, MsgInternalDefine.UI);
	}

	protected enum ButtonType
	{
		Music,
		SFX,
		Language,
		Credits,
        Help,
		Vip,
        PlayerTitle
	}
}
