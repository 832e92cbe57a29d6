/*
 * The main in-game heads-up view. It shows player level, name, title, experience, fame, luck,
 * gold, mana, crystals, workers, shield time, the active hero's HP, and buttons that open other
 * views. Init wires the button callbacks, builds the HP flash tweener and registers tip events.
 * Active then fills every field from the player role and managers, and OnUpdate keeps polling the
 * shield countdown, hero panel and activity button. Building, UI and quest messages update only
 * the parts each message names. _selActor stores the selected building, shared between
 * OnBuildingMsg and the building toolbar.
 */
using UnityEngine;
using System.Globalization;
using System.Linq;

/// <summary>
/// 界面类
/// </summary>
[AddComponentMenu("UI/Views/ViewInterface")]
class ViewInterface : ViewBase
{
	/// <summary>
	/// Fraction of max HP below which RefreshHeroInfo starts the HP bar's colour ping-pong and
	/// switches its sprite. For example, 20 of 100 HP gives a slider value of 0.2, which is below
	/// 0.25, so the bar flashes.
	/// </summary>
	public const float HpFlashValue = 0.25f;
	/// <summary>
	/// Sprite names that RefreshHeroInfo assigns to the HP foreground sprite: HpBarNormal at or
	/// above HpFlashValue, HpBarLess below it.
	/// </summary>
	public const string HpBarNormal = "HpColor";
	public const string HpBarLess = "HpColor";
	public const string HpBarBuilding = "HeroHpBarInterface_b";

    /// <summary>
    /// Hidden in Init, activated by Active and by building Select messages, and hidden again
    /// through ShowBuildingFuncToolBar(null) when the selection is cleared.
    /// </summary>
    public PanelBuildingFuncToolBar buildingFuncToolBar;

	public UILabel playerLv;
	public UILabel playerName;
	public UILabel playerTitle;
	public UISlider playerExpProgress;
	public UILabel playerLuck;
	public ItemButton btnFameInfo;
	public UILabel playerFame;
	public ItemButton btnStore;
	public ItemProgressBar goldResource;
	public ItemProgressBar manaResource;
	public UILabel crystalLabel;
	public UILabel workerLabel;
	public UILabel shieldLabel;
	public ItemButton btnAttack;
	public ItemButton btnAddWorker;
	public ItemButton btnAddShield;
	public ItemButton btnAddCrystal;
	public ItemButton btnSettings;
	public ItemButton btnMessages;
	/// <summary>
	/// Unread-message badge, refreshed by Active and whenever a clan message or battle log
	/// notification arrives.
	/// </summary>
	public ItemInfoCount newMessage;
	public ItemButton btnInventory;
	public ItemButton btnHeros;
	public ItemButton btnLuck;
	public ItemButton btnNotice;

	public UISlider heroHp;
	public UISprite heroIcon;
    public UISprite goldIcon;
    public UISprite manaIcon;
    public UISprite crystalIcon;
	public Transform expIconRoot;

	public ItemButton btnQuest;

	public ItemButton btnAddHeroHp;

    public ItemButton btnVip;
    
    public Transform QuestIndicator;

    public AutoStretchLabel QuestCompletedStretch;
    public AutoStretchLabel NoticeCompletedStretch;

	/// <summary>
	/// Foreground sprite of heroHp, cached in Init so RefreshHeroInfo can swap its sprite name
	/// between the normal and low-HP states.
	/// </summary>
	protected UISprite heroHpSprite;
	/// <summary>
	/// Colour tweener on the HP slider object, created in Init and enabled only while the hero's HP
	/// fraction is below HpFlashValue.
	/// </summary>
	protected TweenColor _heroHpBarTweener;
	/// <summary>
	/// Building from the last Select message. Later building messages compare their body to it by
	/// reference, so only changes to this building refresh the toolbar. Dismantle and PutingDown
	/// clear it.
	/// </summary>
	private ActorBase _selActor;

	protected override bool EnableShowHideAnimation
	{
		get { return false; }
	}

	public override float ZPos
    {
        get
        {
            return -10;
        }
    }

	protected override void Init()
	{
		base.Init();
		// The badge starts hidden; Active sets its count and visibility once the view is shown.
		newMessage.gameObject.SetActive(false);
        buildingFuncToolBar.DeActive();

        // Every callback is registered on slot 0, and none of the handlers reads the index
        // argument it receives.
        btnFameInfo.SetBtnCallback(0, OnFameInfo);
        btnStore.SetBtnCallback(0, OnStore);
        btnAttack.SetBtnCallback(0, OnAttack);
        btnAddWorker.SetBtnCallback(0, OnAddWorker);
		btnAddShield.SetBtnCallback(0,OnAddShield);
		btnAddCrystal.SetBtnCallback(0,OnAddCrystal);
        btnSettings.SetBtnCallback(0, OnSettings);
        btnMessages.SetBtnCallback(0, OnMessages);
        btnInventory.SetBtnCallback(0, OnInventory);
        btnHeros.SetBtnCallback(0, OnHeros);
        btnAddHeroHp.SetBtnCallback(0, OnAddHeroHpClick);

        // btnNotice is optional, so its callback and its "new" mark are both guarded. The mark
        // shows while the notice button's read status is false.
        if (null != btnNotice)
        {
            btnNotice.SetBtnCallback(0, OnNotice);
            btnNotice.GetComponent<NoticeNewButton>().SetNewVisible(NoticeDataManager.Instance.NoticeReadStatus.NoticeButtonReadStatus == false);
        }

		btnQuest.SetBtnCallback(0,OnQuestClick);
        btnLuck.SetBtnCallback(0, OnLuckClicked);

		// The tweener runs 0.5 s between white and gray in ping-pong style and stays disabled
		// until RefreshHeroInfo sees low HP. It must exist before the first RefreshHeroInfo call,
		// which writes to it.
		_heroHpBarTweener = UITweener.Begin<TweenColor>(heroHp.gameObject, 0.5f);
		_heroHpBarTweener.style = UITweener.Style.PingPong;
		_heroHpBarTweener.from = Color.white;
		_heroHpBarTweener.to = Color.gray;
		_heroHpBarTweener.enabled = false;
		// heroHpSprite must be set before RefreshHeroInfo runs, because that method writes
		// spriteName on it without a null check.
		heroHpSprite = heroHp.foreground.GetComponent<UISprite>();

        btnVip.SetBtnCallback(0,OnVipClick);

        BtnActivity.SetBtnCallback(0, OnSpecialActivityClick);

        // Tip events are attached after the callbacks; InitTipEvents reuses any EventButton
        // already on a button instead of adding a second one.
        InitTipEvents();
    }

    /// <summary>
    /// Shown or hidden by RefreshActivityButton on each update; its particle effect is parented
    /// under it.
    /// </summary>
    public ItemButton BtnActivity;
    protected GameObject fxBtnActivity;

    /// <summary>
    /// Called when [special activity click].
    /// </summary>
    /// <param name="idx">The idx.</param>
    public void OnSpecialActivityClick(int idx)
    {
        // The activity view is created from PrefabViewActivity on the first click and placed under
        // this view's parent at the local origin. Later clicks reuse the same instance through
        // viewActivity.
        if (viewActivity == null)
        {
            var newOb = Instantiate(PrefabViewActivity) as GameObject;
            viewActivity = newOb.GetComponent<ViewSpecialActivity>();
            viewActivity.transform.parent = transform.parent;
            viewActivity.transform.localPosition = Vector3.zero;
        }
        viewActivity.OpenView();
    }
    protected ViewSpecialActivity viewActivity;

	private void OnVipClick(int idx)
	{
		// The result is cast with "as", so a missing or differently typed view gives null and
		// nothing opens.
		ViewVipDetail view = UIManager.Instance.GetViewByType(typeof(ViewVipDetail)) as ViewVipDetail;

		if (view != null) 
		{
			view.OpenView(false);
		}
	}

	private void OnQuestClick(int idx)
	{
		ViewQuest viewQuest = UIManager.Instance.GetViewByType(typeof(ViewQuest)) as ViewQuest;

		// Opens the quest view on its GrownQuest tab.
		viewQuest.OpenView(ViewQuest.OpenType.GrownQuest);
	}

	private void OnNotice(int idx)
	{
		// show ViewNotice
		ViewNotice viewNotice = UIManager.Instance.GetViewByType(typeof(ViewNotice)) as ViewNotice;
		viewNotice.OpenView(false);
	}

	private void OnCloseNotice(string str)
    {
        // stop the animation of loading
        LoadManager.Instance.StopLoadingAnim();
    }

    private void OnLuckClicked(int idx)
    {
        // Shows the localized luck description as a white floating screen text rather than opening
        // a view.
        LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("DESC_LUCK"), Color.white, true);
	}

    public override bool IsMain()
    {
        return true;
    }

    /// <summary>
    /// Called when [fame information].
    /// </summary>
    /// <param name="idx">The idx.</param>
    private void OnFameInfo(int idx) 
	{
		ViewRank viewRank = UIManager.Instance.GetViewByType(typeof(ViewRank)) as ViewRank;
		viewRank.OpenView();
	}

	/// <summary>
	/// Called when [heros].
	/// </summary>
	/// <param name="idx">The idx.</param>
	private void OnHeros(int idx)
	{
		// Hero management opens only when there is an active hero and the view resolves; otherwise
		// the click does nothing.
		HeroBase heroBase = Level.Instance.PlayerRole.CurActiveHero;

		ViewHeroManage viewHero = UIManager.Instance.GetViewByType(typeof(ViewHeroManage)) as ViewHeroManage;
		if (viewHero != null && heroBase != null) 
		{ 
			viewHero.OpenView(heroBase);
		}
	}

	/// <summary>
	/// Called when [inventory].
	/// </summary>
	/// <param name="idx">The idx.</param>
	private void OnInventory(int idx)
	{
		ViewInventoryMain viewInventory = UIManager.Instance.GetViewByType(typeof(ViewInventoryMain)) as ViewInventoryMain;
        viewInventory.OpenView(null);
	}

	/// <summary>
	/// Called when [messages].
	/// </summary>
	/// <param name="idx">The idx.</param>
	private void OnMessages(int idx)
	{
		ViewMsgCenter viewMsg = UIManager.Instance.GetViewByType(typeof(ViewMsgCenter)) as ViewMsgCenter;
		viewMsg.OpenView(-1);
	}

	/// <summary>
	/// Called when [settings].
	/// </summary>
	/// <param name="idx">The idx.</param>
	private void OnSettings(int idx)
	{
		GotoSetting();
	}

	/// <summary>
	/// Gotoes the setting.
	/// </summary>
	public static void GotoSetting()
	{
		// Static, so it needs no instance of this view. PlatformManager.ShowThirdPlatformOption
		// decides which of the two option views opens.
		if (PlatformManager.ShowThirdPlatformOption)
		{
			ViewOptionThirdPlatform viewOption = UIManager.Instance.GetViewByType(typeof(ViewOptionThirdPlatform)) as ViewOptionThirdPlatform;
			viewOption.OpenView();
		}
		else
		{
			ViewOptionMyPlaytform viewOption = UIManager.Instance.GetViewByType(typeof(ViewOptionMyPlaytform)) as ViewOptionMyPlaytform;
			viewOption.OpenView();
		}
	}

	/// <summary>
	/// Called when [add crystal].
	/// </summary>
	/// <param name="idx">The idx.</param>
	private void OnAddCrystal(int idx)
	{
		ViewStoreBuilding viewStore = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
		if (viewStore != null)
		{
			// The crystal button opens the store building view on the Treasure store type, sets
			// its jump target to 2, then plays its activation animation.
			viewStore.SetStoreType(ViewStore.StoreType.Treasure);
			viewStore.SetJumpTo(2);
			viewStore.ActiveAnim(true, false, false);
		}
	}

	/// <summary>
	/// Called when [add shield].
	/// </summary>
	/// <param name="idx">The idx.</param>
	private void OnAddShield(int idx)
	{
		ViewStoreBuilding viewStore = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
		if (viewStore != null)
		{
			// Same store view as the crystal button, but on the Shield type and without a jump
			// target.
			viewStore.SetStoreType(ViewStore.StoreType.Shield);
			viewStore.ActiveAnim(true, false, false);
		}
	}

	/// <summary>
	/// Called when [add worker].
	/// </summary>
	/// <param name="idx">The idx.</param>
	private void OnAddWorker(int idx)
	{
        ViewStoreBuilding viewStore = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
        if (viewStore != null)
        {
            // The worker button does not open a store page; it calls SetBuildSort with the
            // Resource category and the WorkerShack building type.
            viewStore.SetBuildSort(AutoGenerate.Type.BuildingSort.Resource, (int)AutoGenerate.Type.BuildingType.WorkerShack);
        }
	}

	/// <summary>
	/// Called when [replay].
	/// </summary>
	/// <param name="idx">The idx.</param>
	private void OnReplay(int idx)
	{
		Level.OnReplay();
	}

	public override bool IsShowBackground()
    {
        return false;
    }

    protected override bool NeedAnchorUpdate()
    {
        return true;
    }

    /// <summary>
    /// Actives the specified b switch view.
    /// </summary>
    /// <param name="bSwitchView">if set to <c>true</c> [b switch view].</param>
	public override void Active(bool bSwitchView = true)
	{
		// Active is the full refresh: it runs the base activation first, then rewrites every HUD
		// field from current state. OnUIMsg, by contrast, updates only the pieces each message
		// names.
		base.Active(bSwitchView);
		newMessage.SetInfo(ViewMsgCenter.GetTotalNewMessageCount(), true);
	
		playerLv.text = Level.Instance.PlayerRole.PlayerLevel + string.Empty;
		playerName.text = Level.Instance.PlayerRole.NickName;
		playerTitle.text = TitleManager.FillPlayerNameWithTitle(string.Empty, TitleManager.Instance.CurrentPlayerTitleId, TitleManager.FillStyle.OnlyTitle);
		// Experience fraction: 300 of 1200 gives 0.25. When the current maximum is 0 or less, the
		// bar shows full instead of dividing by zero.
		playerExpProgress.sliderValue = (Level.Instance.PlayerRole.PlayerCurMaxExp > 0) ? Level.Instance.PlayerRole.PlayerExp / (float)Level.Instance.PlayerRole.PlayerCurMaxExp : 1.0f;
		playerFame.text = Level.Instance.PlayerRole.PlayerFame + string.Empty; ;

		// Convert.ToInt32 rounds a fractional luck value to the nearest integer before display.
		int addLuck = System.Convert.ToInt32(Level.Instance.PlayerRole.InvetoryManager.AddationLuck);

		// With an active LuckyEnhance buff, the buff's total effect on the same AddationLuck is
		// appended in NGUI colour markup. Base 12 with bonus 5 gives "12 [66FF00]+5[-]", where [-]
		// ends the colour.
		GameBuff buff = GameBuffManager.Instance.GetBuff(AutoGenerate.Type.BufType.LuckyEnhance);

		if(buff == null)
		{
			playerLuck.text = addLuck.ToString() + string.Empty;
		}
		else
		{
			playerLuck.text = addLuck.ToString() + " " + "[66FF00]" + "+" + System.Convert.ToInt32(buff.GetTotalEffectValue(Level.Instance.PlayerRole.InvetoryManager.AddationLuck)).ToString("D") + "[-]";
		}

		// Gold and mana bars receive capacity and current amount. OnUIMsg later parses these bars'
		// description texts back as the old values for its count animation.
		goldResource.FillData(string.Empty, null, Level.Instance.PlayerRole.ResourceManager.GoldCapacity, Level.Instance.PlayerRole.ResourceManager.Gold, ItemProgressBar.ProgressType.Money, ItemProgressBar.TextSuffixFormat.Current, true);
		manaResource.FillData(string.Empty, null, Level.Instance.PlayerRole.ResourceManager.ManaCapacity, Level.Instance.PlayerRole.ResourceManager.Mana, ItemProgressBar.ProgressType.Money, ItemProgressBar.TextSuffixFormat.Current, true);
		crystalLabel.text = Level.Instance.PlayerRole.Crystal + string.Empty;
		// Workers are shown as idle over total; 2 idle of 5 gives "2/5".
		workerLabel.text = WorkerManage.Instance.GetLeisureWorker + "/" + WorkerManage.Instance.GetWorkerTotal;

        RefreshHeroInfo();

		//refresh QuestIndicator
		buildingFuncToolBar.Active();
		// Shows the toolbar and refreshes it with no building argument, unlike a Select message,
		// which passes the chosen building.
		buildingFuncToolBar.RefreshItemsByData();

        RefreshQuestInfo();

		// The add-HP button is hidden after RefreshHeroInfo may have shown it. The next OnUpdate
		// call recomputes its visibility through RefreshHeroInfo.
		btnAddHeroHp.gameObject.SetActive(false);
    }

	void RefreshHeroInfo()
	{
		// During an event dialog, all hero HUD updates are skipped, so the panel keeps its last
		// state until the dialog ends.
		if (EventState.Instance.GetIsEventDialoging)
		{
			return;
		}

		if (Level.Instance == null)
		{
            return;
		}

		HeroBase heroBase = Level.Instance.PlayerRole.CurActiveHero;
		// The hero button is visible only while an active hero exists.
		btnHeros.gameObject.SetActive(heroBase != null);

		if (heroBase != null)
		{
			// The crystal speed-up button appears only when the hero reports it can speed up its
			// cure.
			btnAddHeroHp.gameObject.SetActive(heroBase.CanSpeedUpCured());
			heroIcon.gameObject.SetActive(true);
			// The icon sprite name is the hero's name with "Icon" appended.
			heroIcon.spriteName = heroBase.HeroName + "Icon";
			// Multiplying by 1.0f forces floating-point division, so 45 HP of 60 gives 0.75.
			heroHp.sliderValue = heroBase.HP / (heroBase.CurrentMaxHP*1.0f);
		    // Below the threshold the bar flashes and uses the low-HP sprite. Otherwise the tween
		    // is disabled and its colour reset to white, so a tween stopped mid-cycle does not
		    // leave the bar gray.
		    if (heroHp.sliderValue < HpFlashValue)
		    {
				_heroHpBarTweener.enabled = true;
				heroHpSprite.spriteName=HpBarLess;
		    }
			else
			{
				_heroHpBarTweener.color = Color.white;
				_heroHpBarTweener.enabled = false;
				heroHpSprite.spriteName=HpBarNormal;
			}
		}
		else
		{
			// With no active hero, the speed-up button is hidden and the HP bar is emptied.
			btnAddHeroHp.gameObject.SetActive(false);
			heroHp.sliderValue=0;
		}
	}

    /// <summary>
    /// Shows the building func tool bar.
    /// </summary>
    /// <param name="building">The building.</param>
    private void ShowBuildingFuncToolBar(ActorBase building)
    {
        // A null building clears the toolbar's selection and hides it. A non-null building shows
        // the toolbar with that building's items.
        if (building == null)
        {
            buildingFuncToolBar.ClearSelBuilding();
            buildingFuncToolBar.DeActive();
            return;
        }

        buildingFuncToolBar.Active();
        buildingFuncToolBar.RefreshItemsByData(building);
    }

	/// <summary>
	/// Called when [store].
	/// </summary>
	/// <param name="idx">The idx.</param>
	private void OnStore(int idx)
    {
        // The store is entered through UIManager.EnterView rather than by opening a view instance,
        // as the other buttons do.
        UIManager.Instance.EnterView(typeof(ViewStore));
    }

	/// <summary>
	/// Called when [attack].
	/// </summary>
	/// <param name="idx">The idx.</param>
	private void OnAttack(int idx)
    {
		// Attacking needs an army. Without one, a red localized warning is shown and the stage
		// menu does not open.
		if (!Level.Instance.PlayerRole.HasArmy())
		{
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("MESSAGE_TRAIN_UNIT_FIRST"),
				LeTextAnimatorManager.Red, false);
			return;
		}
        UIManager.Instance.EnterView(typeof(ViewStageMenu));
    }

	/// <summary>
	/// Registers the lister.
	/// </summary>
	protected override void RegisterLister()
	{
        // UnRegisterLister removes the same three handler and channel pairs, so the two lists must
        // change together.
        MsgCenter.GUICenter.AddListener(OnBuildingMsg, MsgInternalDefine.Building);
        MsgCenter.GUICenter.AddListener(OnUIMsg, MsgInternalDefine.UI);
        MsgCenter.GUICenter.AddListener(OnQuestMsg, MsgInternalDefine.Quest);
	}

	/// <summary>
	/// Uns the regist lister.
	/// </summary>
	protected override void UnRegisterLister()
	{
		MsgCenter.GUICenter.RemoveListener(OnBuildingMsg, MsgInternalDefine.Building);
        MsgCenter.GUICenter.RemoveListener(OnUIMsg, MsgInternalDefine.UI);
        MsgCenter.GUICenter.RemoveListener(OnQuestMsg, MsgInternalDefine.Quest);
	}

    private void OnQuestMsg(MsgBase note)
    {
        // Any quest message refreshes the indicator, but only MissionComplete can also show a
        // banner. The banner appears only for a completed quest while the stretch label is idle
        // (state None), so a banner already showing is not replaced. CommonQuest gets the grow
        // text; other quests get the time text.
        MsgQuest msg = note as MsgQuest;
        if (msg != null)
        {
            switch (msg.msgType)
            {
                case MsgQuestDefine.MissionComplete:
                    {
                        Quest quest = msg.msgBody as Quest;
                        if (quest != null)
                        {
                            if (quest.missionComplete && QuestCompletedStretch.GetState() == AutoStretchLabel.StretchState.None)
                            {
                                if (quest is CommonQuest)
                                {
                                    QuestCompletedStretch.StretchOut(Localization.instance.Get("QUEST_GROW_COMPLETE"));
                                }
                                else
                                {
                                    QuestCompletedStretch.StretchOut(Localization.instance.Get("QUEST_TIME_COMPLETE"));
                                }
                            }
                        }
                    }
                    break;
            }
            RefreshQuestInfo();
        }
    }

	protected override void OnUpdate()
	{
		// Shield countdown: a positive number of seconds left is formatted by TimerManager; zero
		// or less shows the localized "no shield" text.
		long left =  MapDataCollection.TimerShieldLeft.RealTimeLeft;
		shieldLabel.text = left>0 ? TimerManager.GetTimeLeftBySecond(left,2) : Localization.instance.Get("SHIELD_NONE");

        // Hero info and the activity button are polled on every update, so they follow state
        // changes even when no message announces them.
        RefreshHeroInfo();
        RefreshActivityButton();
	}

    private void RefreshActivityButton()
    {
        // The activity button shows only while the activity is available and no event is running.
        if (SpecialActivity.Instance.IsAvalible && (!EventManage.Instance.GetEventRun))
        {
            BtnActivity.gameObject.SetActive(true);

            // The effect is created once from PrefabFxActivity and parented under the button. Its
            // particle child is then toggled by CanClaim on each update.
            if (fxBtnActivity == null)
            {
                fxBtnActivity = Instantiate(PrefabFxActivity) as GameObject;
                fxBtnActivity.transform.parent = BtnActivity.transform;
                fxBtnActivity.transform.localPosition = new Vector3(0, -17, 64);
                fxBtnActivity.transform.localScale = new Vector3(320, 320, 320);
                particleBtnActivity = fxBtnActivity.GetComponentInChildren<ParticleSystem>();
            }

            if (particleBtnActivity != null)
            {
                particleBtnActivity.gameObject.SetActive(SpecialActivity.Instance.CanClaim);
            }
        }
        else
        {
            BtnActivity.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Prefabs for the activity button's effect and for the activity view, both instantiated on
    /// first use.
    /// </summary>
    public GameObject PrefabFxActivity;
    public GameObject PrefabViewActivity;
    protected ParticleSystem particleBtnActivity;

    /// <summary>
    /// Called when [building MSG].
    /// </summary>
    /// <param name="msg">The MSG.</param>
    private void OnBuildingMsg(MsgBase msg)
    {
        // Unity overloads == so that a destroyed component compares equal to null. This returns
        // early if a message arrives after the view has been destroyed.
        if (this == null)
        {
            return;
        }

        MsgBuilding msgBuilding = msg as MsgBuilding;
        if (msgBuilding != null)
        {
            ActorBase building = msgBuilding.msgBody as ActorBase;
            switch (msgBuilding.msgType)
            {
                // Dismantling or putting down any building, not only the selected one, clears the
                // selection, hides the toolbar and calls CloseOnCancelUpgrading.
                case MsgBuildingDefine.Dismantle:
                case MsgBuildingDefine.PutingDown:
                    _selActor = null;
                    ShowBuildingFuncToolBar(null);
                    buildingFuncToolBar.CloseOnCancelUpgrading();
                    break;
                // Upgrading, cancelling an upgrade and wall blocking refresh the toolbar only when
                // the message concerns the selected building. Only the upgrading case also calls
                // CloseOnCancelUpgrading.
                case MsgBuildingDefine.Upgrating:
                    if (_selActor == building)
                    {
                        buildingFuncToolBar.RefreshItemsByData();
                        ShowBuildingFuncToolBar(_selActor);
                        buildingFuncToolBar.CloseOnCancelUpgrading();
                    }
                    break;
                case MsgBuildingDefine.CancelUpgrating:
                case MsgBuildingDefine.LineWallBlocking:
                    if (_selActor == building)
                    {
                        buildingFuncToolBar.RefreshItemsByData();
                        ShowBuildingFuncToolBar(_selActor);
                    }
                    break;
                // Select stores the building and shows the toolbar for it. A null body takes the
                // hide path in ShowBuildingFuncToolBar.
                case MsgBuildingDefine.Select:
                    _selActor = building;
                    ShowBuildingFuncToolBar(msgBuilding.msgBody as ActorBase);
                    break;
                // Moving the selected building hides the toolbar but keeps _selActor, so later
                // messages for that building can show the toolbar again.
                case MsgBuildingDefine.Moving:
                    if (_selActor == building)
                    {
                        buildingFuncToolBar.DeActive();
                    }
                    break;

                // Summoning a hero or assigning a new one refreshes the hero panel at once instead
                // of waiting for the next update.
                case MsgBuildingDefine.SummonSuccess:
                case MsgBuildingDefine.AssignNewHero:
                    RefreshHeroInfo();
                    break;
            }
        }
    }

    /// <summary>
    /// Called when [UI MSG].
    /// </summary>
    /// <param name="msg">The MSG.</param>
    private void OnUIMsg(MsgBase msg)
    {
        if (this == null)
        {
            return;
        }

        MsgUI msgUI = msg as MsgUI;
        if (msgUI != null)
        {

            switch (msgUI.msgType)
            {
                // Luck is recomputed as in Active, but here the space sits inside the colour tag:
                // base 12 with bonus 5 gives "12[66FF00] +5[-]".
                case MsgUIDefine.onUpdateBuff:

                    int addLuck = System.Convert.ToInt32(Level.Instance.PlayerRole.InvetoryManager.AddationLuck);

					GameBuff buff = GameBuffManager.Instance.GetBuff(AutoGenerate.Type.BufType.LuckyEnhance);
					
					if(buff == null)
					{
						playerLuck.text = addLuck.ToString() + string.Empty;
					}
					else
					{
						playerLuck.text = addLuck.ToString() + "[66FF00] " + "+" + System.Convert.ToInt32(buff.GetTotalEffectValue(Level.Instance.PlayerRole.InvetoryManager.AddationLuck)).ToString("D") + "[-]";
					}

                    break;
                case MsgUIDefine.onChangePlayerInfo:
                    {
                        // Level and fame are formatted with InvariantCulture here, while Active
                        // uses string concatenation.
                        playerLv.text = Level.Instance.PlayerRole.PlayerLevel.ToString(CultureInfo.InvariantCulture);
                        playerName.text = Level.Instance.PlayerRole.NickName;
                        playerTitle.text = TitleManager.FillPlayerNameWithTitle(string.Empty, TitleManager.Instance.CurrentPlayerTitleId, TitleManager.FillStyle.OnlyTitle);
                        playerExpProgress.sliderValue = (Level.Instance.PlayerRole.PlayerCurMaxExp > 0) ? Level.Instance.PlayerRole.PlayerExp / (float)Level.Instance.PlayerRole.PlayerCurMaxExp : 1.0f;
                        playerFame.text = Level.Instance.PlayerRole.PlayerFame.ToString(CultureInfo.InvariantCulture);

                        int value = System.Convert.ToInt32(Level.Instance.PlayerRole.InvetoryManager.AddationLuck);

						GameBuff bf = GameBuffManager.Instance.GetBuff(AutoGenerate.Type.BufType.LuckyEnhance);
						
						if(bf == null)
						{
							playerLuck.text = value.ToString() + string.Empty;
						}
						else
						{
							playerLuck.text = value.ToString() + "[66FF00] " + "+" + System.Convert.ToInt32(bf.GetTotalEffectValue(Level.Instance.PlayerRole.InvetoryManager.AddationLuck)).ToString("D") + "[-]";
						}
                    }
                    break;
                case MsgUIDefine.onChangeResourceInfo:
                    {
                        // The old gold value is parsed from the bar's label before FillData
                        // overwrites it, so the label must hold plain integer text or
                        // Convert.ToInt32 throws. If the value changed, a LableNumAnim (added on
                        // first use) counts from old to new, for example 500 to 800, and the gold
                        // icon's scale tween restarts.
                        int oldV = System.Convert.ToInt32(goldResource.description.text);
                        goldResource.FillData(string.Empty, null, Level.Instance.PlayerRole.ResourceManager.GoldCapacity, Level.Instance.PlayerRole.ResourceManager.Gold, ItemProgressBar.ProgressType.Common);
                        if (oldV != Level.Instance.PlayerRole.ResourceManager.Gold)
                        {
                            var anim = goldResource.description.gameObject.GetComponent<LableNumAnim>()
                                       ?? goldResource.description.gameObject.AddComponent<LableNumAnim>();
                            anim.SetAnimation(oldV, Level.Instance.PlayerRole.ResourceManager.Gold);

                            var tweenScale = goldIcon.GetComponent<TweenScale>();
                            tweenScale.Reset();
                            tweenScale.Play(true);
                        }
                        else
                        {
                            goldResource.FillData(string.Empty, null, Level.Instance.PlayerRole.ResourceManager.GoldCapacity, Level.Instance.PlayerRole.ResourceManager.Gold, ItemProgressBar.ProgressType.Common);
                        }

                        // Mana goes through the same steps as gold: parse the old label value,
                        // refill the bar, then animate the count and the icon when the value
                        // changed.
                        oldV = System.Convert.ToInt32(manaResource.description.text);
                        manaResource.FillData(string.Empty, null, Level.Instance.PlayerRole.ResourceManager.ManaCapacity, Level.Instance.PlayerRole.ResourceManager.Mana, ItemProgressBar.ProgressType.Common);
                        if (oldV != Level.Instance.PlayerRole.ResourceManager.Mana)
                        {
                            var anim = manaResource.description.gameObject.GetComponent<LableNumAnim>()
                                       ?? manaResource.description.gameObject.AddComponent<LableNumAnim>();
                            anim.SetAnimation(oldV, Level.Instance.PlayerRole.ResourceManager.Mana);

                            var tweenScale = manaIcon.GetComponent<TweenScale>();
                            tweenScale.Reset();
                            tweenScale.Play(true);
                        }
                        else
                        {
                            manaResource.FillData(string.Empty, null, Level.Instance.PlayerRole.ResourceManager.ManaCapacity, Level.Instance.PlayerRole.ResourceManager.Mana, ItemProgressBar.ProgressType.Common);
                        }

						// Crystals have no progress bar, so this path only runs the count
						// animation and icon tween when the parsed old value differs. Equal values
						// leave the label unchanged here.
						oldV = int.Parse(crystalLabel.text);
						if(oldV != Level.Instance.PlayerRole.Crystal)
						{
							var anim = crystalLabel.gameObject.GetComponent<LableNumAnim>()
								?? crystalLabel.gameObject.AddComponent<LableNumAnim>();
							anim.SetAnimation(oldV,Level.Instance.PlayerRole.Crystal);
							
							var tweenScale = crystalIcon.GetComponent<TweenScale>();
							tweenScale.Reset();
							tweenScale.Play(true);
						}
                    }
                    break;
                case MsgUIDefine.onChangeWorker:
                    // Same idle-over-total format as in Active.
                    workerLabel.text = WorkerManage.Instance.GetLeisureWorker + "/" + WorkerManage.Instance.GetWorkerTotal;
                    break;
                case MsgUIDefine.onReceivedNewClanMessage:
                case MsgUIDefine.onNewBattleLog:
                    // New clan messages and battle logs both recompute the total unread count for
                    // the badge.
                    newMessage.SetInfo(ViewMsgCenter.GetTotalNewMessageCount(), true);
                    break;
                case MsgUIDefine.onClaimAchievement:
                    RefreshQuestInfo();
                    break;
                case MsgUIDefine.onUnlockAchievement:
                    RefreshQuestInfo();
                    // Unlocking an achievement refreshes the indicator and shows its banner
                    // without checking the stretch label's state.
                    QuestCompletedStretch.StretchOut(Localization.instance.Get("QUEST_ACHIEVEMENT_COMPLETE"));
                    break;
                case MsgUIDefine.onClanStatusChanges:
                    buildingFuncToolBar.RefreshItemsByData();
                    break;
				case MsgUIDefine.onHasNewNotice:
				{
					// The notice banner shows only while its stretch label is idle. Notice types
					// 1, 2 and 3 map to three localized texts, and any other value shows nothing.
					if (NoticeCompletedStretch.GetState() == AutoStretchLabel.StretchState.None)
					{
						switch (NoticeDataManager.Instance.NoticeMessageType) 
						{
						case 1:
							NoticeCompletedStretch.StretchOut(Localization.instance.Get("NEW_ACTIVITY"));
							break;
						case 2:
							NoticeCompletedStretch.StretchOut(Localization.instance.Get("NEW_NOTIFICATION"));
							break;
						case 3:
							NoticeCompletedStretch.StretchOut(Localization.instance.Get("NEW_REWARD"));
							break;
						}
					}
					break;
				}
            }
        }
    }

	/// <summary>
	/// True as soon as any of three counts is positive, checked in order: completed common quests,
	/// completed time quests, then unclaimed achievements. For example, no completed quests but one
	/// unclaimed achievement gives true.
	/// </summary>
	public bool IsShowQuestIndicator
	{
		get
		{
			bool result = false;

			result = QuestManager.Instance.CommonQuestCompletCount > 0;
			if(result)
			{
				return true;
			}

			result = QuestManager.Instance.TimeQuestCompletCount > 0;
			if(result)
			{
				return true;
			}

			result = AchievementManager.Instance.NoClaimedAchievement > 0;
			if(result)
			{
				return true;
			}
			return false;
		}
	}

	private void RefreshQuestInfo()
	{
		// Called from Active, from quest messages and from achievement messages, so the indicator
		// follows all three counts.
		QuestIndicator.gameObject.SetActive(IsShowQuestIndicator);
	}

	private void OnAddHeroHpClick(int idx)
	{
		// The crystal cost comes from the hero's remaining cure time via NeedCostCrystal2Speed. A
		// cost box shows it in Crystal, with OnAddHeroHpConfirm as the submit handler and
		// AddHpMsgBoxRefreshFunc as the refresh callback.
		HeroBase heroBase = Level.Instance.PlayerRole.CurActiveHero;

		if (heroBase != null && heroBase.CanSpeedUpCured())
		{
			var needTime = heroBase.GetRestCureTime();
			var cost = ResourceManager.NeedCostCrystal2Speed(needTime);
			MessageBoxManager.Instance.OpenMessageBoxCost(
				Localization.instance.Get("SPEED_UP_REGENERATION"),
				string.Format(Localization.instance.Get("SPEED_UP_REGENERATION_CONFIRM"),
				              TimerManager.SecondFormatToString(System.Convert.ToInt64(needTime), 2, false)),
				cost.ToString(), "Crystal", OnAddHeroHpConfirm, 0, AddHpMsgBoxRefreshFunc);
		}
	}

	private void InitTipEvents ()
	{
		EventButton eventButton;

		// Each button reuses an EventButton already on it or adds one, then registers its tip
		// type. btnNotice is guarded because it may be unassigned.
		eventButton = btnAttack.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnAttack.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnAtk);


		eventButton = btnAddHeroHp.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnAddHeroHp.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnAddHP);


		eventButton = btnAddWorker.GetComponent<EventButton>();
		if (null == eventButton) 
		{
			eventButton = btnAddWorker.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnAddWorker);


		eventButton = btnAddShield.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnAddShield.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnAddShield);


		eventButton = btnSettings.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnSettings.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnSettings);


		eventButton = btnMessages.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnMessages.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnMessages);


		eventButton = btnInventory.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnInventory.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnInventory);


		eventButton = btnHeros.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnHeros.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnHero);


		eventButton = btnStore.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnStore.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnShop);


		eventButton = btnFameInfo.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnFameInfo.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnFame);


		if (null != btnNotice)
		{
			eventButton = btnNotice.GetComponent<EventButton>();
			if (null == eventButton)
			{
				eventButton = btnNotice.gameObject.AddComponent<EventButton>();
			}

			eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnNotice);
		}


		// The tip for the crystal add button is attached to a child named "BtnAdd" under the
		// crystal label's parent, not to the btnAddCrystal field.
		GameObject btnAddCrystalBehindResources = crystalLabel.transform.parent.FindChild("BtnAdd").gameObject;
		if (null != btnAddCrystalBehindResources)
		{
			eventButton = btnAddCrystalBehindResources.GetComponent<EventButton>();
			if (null == eventButton)
			{
				eventButton = btnAddCrystalBehindResources.gameObject.AddComponent<EventButton>();
			}

			eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnAddCrystal);
		}


		eventButton = btnQuest.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnQuest.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnQuest);



		eventButton = btnVip.GetComponent<EventButton>();
		if (null == eventButton)
		{
			eventButton = btnVip.gameObject.AddComponent<EventButton>();
		}

		eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnVIP);
	}

	/// <summary>
	/// Refresh callback for the cost box: it recomputes the cost and message from the current
	/// remaining cure time. Once the hero can no longer be sped up, it closes the box.
	/// </summary>
	private void AddHpMsgBoxRefreshFunc(MessageBoxCost msgbox)
	{
		HeroBase heroBase = Level.Instance.PlayerRole.CurActiveHero;
		if (heroBase != null && heroBase.CanSpeedUpCured())
		{
			var needTime = heroBase.GetRestCureTime();
			var cost = ResourceManager.NeedCostCrystal2Speed(needTime);
			msgbox.submitMsg.text = cost.ToString();
			msgbox.message.text = string.Format(Localization.instance.Get("SPEED_UP_REGENERATION_CONFIRM"), TimerManager.SecondFormatToString(System.Convert.ToInt64(needTime), 2, false));
		}
		else
		{
			msgbox.Close();
		}
	}

	/// <summary>
	/// On confirm, the cost is recomputed and CanSpeedUpCured rechecked, so the charge matches the
	/// remaining time at that moment rather than the value shown when the box opened.
	/// </summary>
	private void OnAddHeroHpConfirm(int idx)
	{
		HeroBase heroBase = Level.Instance.PlayerRole.CurActiveHero;
		if (heroBase != null && heroBase.CanSpeedUpCured())
		{
			var needTime = heroBase.GetRestCureTime();
			var cost = ResourceManager.NeedCostCrystal2Speed(needTime);
			heroBase.SpeedUpCure(cost);
		}
	}
}
