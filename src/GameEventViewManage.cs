/*
 * Runs the on-screen side of a scripted event flow: dialog boxes, speaker portraits that slide in
 * from the screen edges, tip text, and arrows that point at the one button the player must press
 * while nearby buttons are locked. Callers reach the single scene instance through Instance.
 * SetTipStoreButton locks the UI around a target button and stores its TipButtonType in
 * _tipButtonType, which RecoveryStoreButton later reads to undo those locks, so the two are called
 * as a pair in that order. DialogHeadActivation fills the left and right portrait slots and their
 * queued next heads; Update then drives DialogUpdata each frame to animate them, and MoveFinish
 * can jump to the end.
 */
using UnityEngine; //for GameObject, Resources, Vector3, Mathf, Time, Debug, Color, Vector2
using System.Collections.Generic; //for List
using AutoGenerate.Type; //for DialogHeadType, AnchorPoint, TipButtonType, ArrowType

/// <summary>
/// 对话界面管理
/// </summary>
public partial class GameEventViewManage : MonoBehaviour
{
    /// <summary>
    /// Variant switch read by DialogHeadActivation: under braleria_ME, AngryMT is folded into MT,
    /// and portrait slot 1 is kept visible while MT is on screen.
    /// </summary>
    public enum EventMenuVersion
    {
        melvotix_MT,
        braleria_ME,
    }

    /// <summary>
    /// Defaults to melvotix_MT, which leaves portrait handling without the braleria_ME special
    /// cases.
    /// </summary>
    public EventMenuVersion EventMenuVersionTag = EventMenuVersion.melvotix_MT;

    /// <summary>
    /// 描述界面icon
    /// 0 盾 1 工人 2 人口 3 邮箱 4 金币 5 法力
    /// </summary>
    const int interfaceIconsShield = 0;
    /// <summary>
    /// Indexes into ViewInterfaceIcons. SetHideViewInterFace uses the worker index to keep that
    /// icon visible when the tip targets BtnAddWorker, even while the rest are hidden.
    /// </summary>
    const int interfaceIconsWorker = 1;
    const int interfaceIconsPanelPlayInfo = 2;
    const int interfaceIconsPanelCrystal = 3;
    const int interfaceIconsGoldResource = 4;
    const int interfaceIconsManaResource = 5;

    public const int TextBox1 = 0;

    /// <summary>
    /// 处理后的文本
    /// </summary>
    public string processedText = "";

    /// <summary>
    /// 描述界面使用的icon
    /// </summary>
    public GameObject[] ViewInterfaceIcons;

    /// <summary>
    /// 图片键
    /// 0 伟大的魔法师 1 骷髅兵 2 人物(难民老头) 3 人物(受伤的难民) 4 人物(受伤的难民2) 5 人物(多角色游戏里的敌人) 6 人物(红头发女性) 7 人物(黄头发女性) 8 人物(有胡子老头)
    /// </summary>
    public GameObject[] DialogHeads;

    /// <summary>
    /// 文本框键
    /// 0 左 1 右
    /// </summary>
    public GameObject[] DialogTextBoxs;

    /// <summary>
    /// 中间的内容文本
    /// </summary>
    public ItemEventDialog[] DialogTextLabels;

    /// <summary>
    /// 两端的名称文本
    /// </summary>
    public ItemEventDialog[] DialogTextNames;

    /// <summary>
    /// 下一段文本提示
    /// </summary>
    public GameObject NextDialogTip;

    /// <summary>
    /// 屏幕上的说明
    /// </summary>
    public GameObject TipTextBox;
    /// <summary>
    /// SetTipText writes here, and it only acts when both this label and TipTextBox are assigned.
    /// </summary>
    public UILabel TipTextLabel;

    /// <summary>
    /// 箭头显示
    /// </summary>
    public GameObject[] ArrowViewTypes;

    /// <summary>
    /// 对应的场景箭头
    /// </summary>
    public GameObject[] ArrowSceneTypes;

    /// <summary>
    /// Written by SetTipStoreButton on every call and read back by RecoveryStoreButton, so recovery
    /// always undoes the most recently targeted type; it is also passed to ViewQuest for
    /// BtnQuestMenuClose.
    /// </summary>
    private TipButtonType _tipButtonType;
    /// <summary>
    /// 文本提示的位置 -40
    /// </summary>
    private float TipTextPosY = -40;


    /// <summary>
    /// Indexes into ArrowSceneTypes; the scene-arrow branch of SetTipButtonArrow always uses the
    /// building index.
    /// </summary>
    const int ArrowSceneBuildingType = 0;
    const int ArrowSceneHandType = 1;

    /// <summary>
    /// Cached by the Instance getter after the first successful scene search.
    /// </summary>
    private static volatile GameEventViewManage _instance;
    private static object _lock = new object();

    /// <summary>
    /// 按钮
    /// 跳过 开始
    /// </summary>
    public ItemButton BtnSkip;
    public ItemButton StartEventButton;

    /// <summary>
    /// DialogHeadActivation compares these two lists element by element to tell whether the visible
    /// set of portraits changed. SetLastShowHeads copies the list reference from Current to Last.
    /// </summary>
    private List<DialogHeadType> LastShowHeads = new List<DialogHeadType>();
    private List<DialogHeadType> CurrentShowHeads = new List<DialogHeadType>();
    /// <summary>
    /// Compared with the speaker's side when a single portrait stays on screen, to decide which
    /// slot gets the new head.
    /// </summary>
    private AnchorPoint LastPoint = AnchorPoint.Mid;
    private DialogHeadType LastHead = DialogHeadType.Nobady;
    private DialogHeadType CurrentHead = DialogHeadType.Nobady;
    public CardEvent CardEventObj;

    /// <summary>
    /// While true, the next DialogHeadActivation in show mode clears every slot and may use instant
    /// colour changes; that call then sets it back to false.
    /// </summary>
    public bool IsNewDialog = true;

    /// <summary>
    /// Instances come from the scene, and Instance finds them with FindObjectOfType rather than
    /// constructing them.
    /// </summary>
    private GameEventViewManage() { } //for Singleton pattern 

    //read only properties
    public static GameEventViewManage Instance
    {
        get
        {
            // Searches the scene only while nothing is cached. If no instance exists, this returns
            // null and searches again on the next access.
            if (_instance == null)
            {
                _instance = (GameEventViewManage)FindObjectOfType(typeof(GameEventViewManage));
                if (_instance != null)
                {
                    // On first discovery the root is zeroed locally, and every UIAnchor below it,
                    // inactive ones included, is refreshed against UIManager's camera so anchored
                    // widgets take their places once.
                    _instance.transform.localPosition = Vector3.zero;
                    UIAnchor[] anchors = _instance.GetComponentsInChildren<UIAnchor>(true);
                    foreach (UIAnchor uiAnchor in anchors)
                    {
                        uiAnchor.Refresh(UIManager.Instance.uiCamera);
                    }
                }
            }

            return _instance;
        }  
    }

    /// <summary>
    /// 开始卡牌事件
    /// </summary>
    public void StartCardEvent()
    {
        // The card event object is created lazily from the Resources prefab on first use and
        // reused on later calls.
        if (CardEventObj == null)
        {
            GameObject cardEvent = Instantiate(Resources.Load("ui/CardEvent/CardEvent")) as GameObject;
            if (cardEvent != null)
            {
                CardEventObj = cardEvent.GetComponent<CardEvent>();
            }

            // Parents the new object under the DialogAction/Anchor_center child of this object and
            // resets local position and scale so it sits at that anchor at its prefab size; that
            // path must exist under this object.
            CardEventObj.transform.parent = gameObject.transform.Find("DialogAction/Anchor_center").transform;
            CardEventObj.transform.localPosition = Vector3.zero;
            CardEventObj.transform.localScale = Vector3.one;
        }
        // Sets the start flag on the CardEvent component and switches the background audio to a
        // looping clip.
        CardEventObj.SetCardEventStart = true;
        AudioManager.Instance.PlayClip("bg_pre_fight", AudioManager.AudioType.bg, true);
    }

    /// <summary>
    /// Starts with every dialog element hidden, and has EventButtonManage hide its buttons as well.
    /// </summary>
    private void Start()
    {
        AllHide();
        EventButtonManage.Instance.AllHide(true, true);
    }

    // Update is called once per frame
    private void Update()
    {
        // Nothing runs while EventManage reports no event in progress.
        if (!EventManage.Instance.GetEventRun)
        {
            return;
        }


        // In store events the arrow is re-aimed every frame at whatever button OperationAction
        // currently exposes.
        if (EventState.Instance.GetIsEventStore)
        {
            if (OperationAction.GetItemButton != null)
            {
                // isActive comes from the first non-null view arrow's local x as read before this
                // call repositions it. For example, x = 500 hides the arrows this frame and x =
                // -300 shows them, so arrows pushed 460 units or more off centre stay hidden.
                SetTipButtonArrow(EventState.Instance.TipArrowType, OperationAction.GetItemButton, EventState.Instance.ArrowPostion, TipButtonType.nullButton, Mathf.Abs(GetArrowViewTypePos.x) < 460);
            }
        }
        else
        {
            // Outside store events, each frame advances the portrait slide animation.
            DialogUpdata();
            SetDialogAngle();
        }
    }

    #region 方法


    /// <summary>
    /// 设置头部移动和显示
    /// </summary>
    public void SetHeadMoveAndShow(DialogHeadType head, bool come, bool isShow)
    {
        switch (head)
        {
            case DialogHeadType.MT:
                break;
            case DialogHeadType.AngryMT:
                break;
            case DialogHeadType.Bad:
                break;
            case DialogHeadType.VillagerCry:
                break;
            case DialogHeadType.Villager:
                break;
            case DialogHeadType.Mage:
                break;
            case DialogHeadType.None:
                break;
        }
    }

    /// <summary>
    /// 清空对话框
    /// </summary>
    public void HideDialogBox()
    {
        // Walks DialogTextBoxs and uses the same index into DialogTextLabels and DialogTextNames,
        // so those two arrays must be at least as long.
        for (int i = 0; i < DialogTextBoxs.Length; i++)
        {
            NGUITools.SetActive(DialogTextBoxs[i], false);
            NGUITools.SetActive(DialogTextLabels[i].gameObject, false);
            NGUITools.SetActive(DialogTextNames[i].gameObject, false);
        }
    }



    /// <summary>
    /// 启用某个对话框
    /// </summary>
    /// <param name="box">对话框</param>
    /// <param name="text">文本</param>
    /// <param name="name">角色名</param>
    public string DialogTextBoxActivartion(int box, string text, string name, bool isShow = true)
    {
        // With isShow false, this only measures text. It pushes the text through label 0 to fill
        // processedText, hides that label, and returns what did not fit for display. The box
        // argument is ignored on this path.
        if (!isShow)
        {
            DialogTextLabels[0].text = text;
            processedText = DialogTextLabels[0].processedText;
            DialogTextLabels[0].gameObject.SetActive(false);
            return DialogTextLabels[0].processedNotDisplay;
        }

        //for level 2. if (box == 3), then there's only the head without talking(the narrator)
        if (box == 3)
        {
            //close the talking area
            NGUITools.SetActive(DialogTextBoxs[1], false);
            NGUITools.SetActive(DialogTextLabels[1].gameObject, false);
            NGUITools.SetActive(DialogTextNames[1].gameObject, false);

            //open the narrator area
            int i = 0;
            // Narrator mode: the right box and its label and name are closed, and box 0 shows its
            // label without a name.
            NGUITools.SetActive(DialogTextBoxs[i], true);
            NGUITools.SetActive(DialogTextLabels[i].gameObject, true);
            NGUITools.SetActive(DialogTextNames[i].gameObject, false);

            // The child named "Sprite (DialogAngle)" is hidden in narrator mode and shown for a
            // speaking box.
            GameObject AngleSprite = DialogTextBoxs[i].transform.FindChild("Sprite (DialogAngle)").gameObject;
            if (AngleSprite != null)
            {
                NGUITools.SetActive(AngleSprite, false);
            }

            DialogTextLabels[i].gameObject.SetActive(true);
            DialogTextLabels[i].text = text;
            // Keeps x and y and pins z to -50, the same depth the speaking branch gives labels and
            // names.
            DialogTextLabels[i].transform.localPosition = new Vector3(DialogTextLabels[i].transform.localPosition.x, DialogTextLabels[i].transform.localPosition.y, -50);
            processedText = DialogTextLabels[i].processedText;
            return DialogTextLabels[i].processedNotDisplay;
        }
        else
        {
            // box is one-based here: 1 opens index 0 and 2 opens index 1, and every other box is
            // closed. Any other value (0, or more than the number of boxes) matches nothing, so
            // all boxes close and the method returns an empty string.
            int shownBox = -1;
            for (int i = 0; i < DialogTextBoxs.Length; i++)
            {
                if (i == box - 1)
                {
                    NGUITools.SetActive(DialogTextBoxs[i], true);
                    NGUITools.SetActive(DialogTextLabels[i].gameObject, true);
                    NGUITools.SetActive(DialogTextNames[i].gameObject, true);

                    GameObject AngleSprite = DialogTextBoxs[i].transform.FindChild("Sprite (DialogAngle)").gameObject;
                    if (AngleSprite != null)
                    {
                        NGUITools.SetActive(AngleSprite, true);
                    }

                    DialogTextLabels[i].gameObject.SetActive(true);
                    DialogTextLabels[i].text = text;
                    // The speaker name is used as a localisation key after upper-casing: "mage"
                    // becomes the key "MAGE".
                    DialogTextNames[i].text=Localization.instance.Get(name.ToUpper());
                    // Clears any text effect on the label before the text is measured.
                    DialogTextLabels[i].effectStyle = ItemEventDialog.Effect.None;
                    DialogTextNames[i].transform.localPosition = new Vector3(DialogTextNames[i].transform.localPosition.x, DialogTextNames[i].transform.localPosition.y, -50);
                    DialogTextLabels[i].transform.localPosition = new Vector3(DialogTextLabels[i].transform.localPosition.x, DialogTextLabels[i].transform.localPosition.y, -50);
                    processedText = DialogTextLabels[i].processedText;
                    shownBox = i;
                }
                else
                {
                    NGUITools.SetActive(DialogTextBoxs[i], false);
                    NGUITools.SetActive(DialogTextLabels[i].gameObject, false);
                    NGUITools.SetActive(DialogTextNames[i].gameObject, false);
                }
            }

            // Returns the part of the text the shown label could not display, which callers can
            // use to continue on a later page.
            if (shownBox >= 0)
            {
                return DialogTextLabels[shownBox].processedNotDisplay;
            }

            // With no box shown, processedText is reset so it doesn't keep the text of an earlier
            // call.
            processedText = "";
            return "";
        }
    }

    /// <summary>
    /// 动态切换对话箭头状态
    /// </summary>
    void SetDialogAngle()
    {
    }



    /// <summary>
    /// 设置说明
    /// </summary>
    /// <param name="text"></param>
    public void SetTipText(string text)
    {
        // Both tip objects must be assigned, or the call does nothing.
        if (TipTextBox != null && TipTextLabel != null)
        {
            NGUITools.SetActive(TipTextBox, true);
            NGUITools.SetActive(TipTextLabel.gameObject, true);
            TipTextLabel.text = text;
            // The tip's parent moves by game mode: Develope puts it at (0, -40, -110) and Attack
            // at (0, 160, 0). Other modes leave it where it was.
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Develope)
            {
                TipTextBox.transform.parent.transform.localPosition = new Vector3(0, TipTextPosY, -110);
            }
            else if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
            {
                TipTextBox.transform.parent.transform.localPosition = new Vector3(0, 160, 0);
            }
            // The label's z is set one below the box's local z, with x and y zeroed.
            TipTextLabel.transform.localPosition = new Vector3(0, 0, TipTextBox.transform.localPosition.z - 1);
        }
    }

    /// <summary>
    /// 隐藏说明
    /// </summary>
    public void HideTipText()
    {
        // Each part is deactivated only if it is currently active; a missing reference is skipped.
        if (TipTextBox != null && TipTextBox.gameObject.active)
        {
            NGUITools.SetActive(TipTextBox.gameObject, false);
        }

        if (TipTextLabel != null && TipTextLabel.gameObject.active)
        {
            NGUITools.SetActive(TipTextLabel.gameObject, false);
        }
    }

    /// <summary>
    /// Write-only switch for the next-page hint; with no hint object assigned it does nothing.
    /// </summary>
    public bool SetNextDialogTip
    {
        set
        {
            if (NextDialogTip != null)
            {
                NextDialogTip.SetActive(value);
            }
        }
    }


    /// <summary>
    /// 全部隐藏
    /// </summary>
    public void AllHide(bool SetDialogOk = true)
    {
        // DialogHeads, DialogTextBoxs, DialogTextLabels and DialogTextNames must be non-null
        // arrays with non-null entries. Arrow arrays are null-checked per entry.
        for (int i = 0; i < DialogHeads.Length; i++)
        {
            NGUITools.SetActive(DialogHeads[i], false);
        }
        for (int i = 0; i < DialogTextBoxs.Length; i++)
        {
            NGUITools.SetActive(DialogTextBoxs[i], false);
        }
        for (int i = 0; i < DialogTextLabels.Length; i++)
        {
            NGUITools.SetActive(DialogTextLabels[i].gameObject, false);
        }
        for (int i = 0; i < DialogTextNames.Length; i++)
        {
            NGUITools.SetActive(DialogTextNames[i].gameObject, false);
        }

        // Hides the next-page hint through its setter, which tolerates a missing object.
        SetNextDialogTip = false;

        for (int i = 0; i < ArrowViewTypes.Length; i++)
        {
            if (ArrowViewTypes[i] != null)
            {
                NGUITools.SetActive(ArrowViewTypes[i].gameObject, false);
            }
        }

        for (int i = 0; i < ArrowSceneTypes.Length; i++)
        {
            if (ArrowSceneTypes[i] != null)
            {
                NGUITools.SetActive(ArrowSceneTypes[i].gameObject, false);
            }
        }

        if (TipTextBox != null)
        {
            NGUITools.SetActive(TipTextBox, false);
        }

        if (TipTextLabel != null)
        {
            NGUITools.SetActive(TipTextLabel.gameObject, false);
        }

        if (BtnSkip != null)
        {
            NGUITools.SetActive(BtnSkip.gameObject, false);
        }

        // Passing SetDialogOk = false keeps EventButtonManage's dialog button visible. Otherwise
        // it and all its children are deactivated.
        if (EventButtonManage.Instance.GetDialogButton != null && SetDialogOk)
        {
            EventButtonManage.Instance.GetDialogButton.gameObject.SetActiveRecursively(false);
        }

        if (StartEventButton != null)
        {
            NGUITools.SetActive(StartEventButton.gameObject, false);
        }
    }


    /// <summary>
    /// 隐藏所有箭头
    /// </summary>
    public void ArrowViewTypesHide()
    {
        // Unlike AllHide, this doesn't skip null entries, so every ArrowViewTypes slot must be
        // assigned.
        for (int i = 0; i < ArrowViewTypes.Length; i++)
        {
            NGUITools.SetActive(ArrowViewTypes[i].gameObject, false);
        }
    }

    /// <summary>
    /// 设置显示描述界面
    /// </summary>
    /// <param name="hide"></param>
    public void SetHideViewInterFace(bool hide, TipButtonType tipButtonType = TipButtonType.nullButton)
    {
        // hide = true hides every icon and hide = false shows them all. For BtnAddWorker the
        // worker icon at index 1 is forced on either way: hide = true with BtnAddWorker leaves
        // only index 1 visible.
        if (ViewInterfaceIcons != null)
        {
            for (int i = 0; i < ViewInterfaceIcons.Length; i++)
            {
                if (tipButtonType == TipButtonType.BtnAddWorker)
                {
                    if (i == interfaceIconsWorker)
                    {
                        NGUITools.SetActive(ViewInterfaceIcons[i], true);
                        continue;
                    }
                }
                NGUITools.SetActive(ViewInterfaceIcons[i], !hide);
            }
        }
    }

    /// <summary>
    /// 描述界面是否显示
    /// </summary>
    /// <returns></returns>
    public bool IsAllHide()
    {
        // Only ViewInterfaceIcons[0] decides the result, because both branches return on the first
        // pass.
        if (ViewInterfaceIcons != null)
        {
            for (int i = 0; i < ViewInterfaceIcons.Length; i++)
            {
                // true when the first icon is active, false when it isn't. A null or empty array
                // gives false.
                if (ViewInterfaceIcons[i].active)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the single button the player must press for tipButtonType, disables the buttons around
    /// it, aims the arrow at it, and returns it. It returns null when nothing was found, and then
    /// no arrow is set. The type is stored first so RecoveryStoreButton can undo these locks later.
    /// </summary>
    public ItemButton SetTipStoreButton(TipButtonType tipButtonType, ArrowType arrowType, AnchorPoint arrowPostion)
    {
        ItemButton LastSelStoreItemButton = null;
        bool bStoreNotMainBtn = false;

        DebugLog.LogWarning("tipButtonType ======= " + tipButtonType);

        _tipButtonType = tipButtonType;
        #region 主界面商店事件

        // LastSelStoreItemButton is always null here. This block handles the two targets taken
        // directly from the build menu and the cost popup instead of from EventButtonManage, and
        // it returns before the general arrow call at the end.
        if (LastSelStoreItemButton == null)
        {
            //主界面的确定按钮
            if (tipButtonType == TipButtonType.BtnOK)
            {
                // The build menu's OK button gets the arrow with isActive and scene both true,
                // which routes SetTipButtonArrow to the scene-arrow branch. Its close button is
                // also disabled.
                LastSelStoreItemButton = Level.Instance.menuBuild.btnOk;
                SetTipButtonArrow(arrowType, Level.Instance.menuBuild.btnOk, arrowPostion, tipButtonType, true, true);
                Level.Instance.menuBuild.btnClose.SetClickEnable(false);
                Level.Instance.menuBuild.SetTipButtonArrow(true, arrowType);
            }

            else if (tipButtonType == TipButtonType.BtnPopOK)
            {
                DebugLog.LogWarning("tipButtonType ======= " + tipButtonType);
                // For the cost popup, the close button is disabled and the submit button becomes
                // the target with a view arrow. The building-placement control flag is also
                // cleared.
                MessageBoxBase temp = MessageBoxManager.Instance.GetMessageBox(MessageBoxManager.MessageBoxType.Cost);
                MessageBoxCost messageBox = temp as MessageBoxCost;
                messageBox.btnClose.SetClickEnable(false);
                LastSelStoreItemButton = messageBox.btnSubmit;
                SetTipButtonArrow(arrowType, LastSelStoreItemButton, arrowPostion, tipButtonType);
                EventState.Instance.SetIsControlBuildingCreatPos = false;
            }

            if (LastSelStoreItemButton != null)
            {
                return LastSelStoreItemButton;
            }
        }

        #endregion

        // Every remaining type needs a registered EventButton, except the two quest types, which
        // ViewQuest resolves further down.
        EventButton eventButton = EventButtonManage.Instance.GetEventButton(tipButtonType);
        if (eventButton == null && tipButtonType != TipButtonType.BtnQuestMenuBaseGoTo &&
            tipButtonType != TipButtonType.BtnQuestReceive)
        {
            return null;
        }

        #region 主界面下方6个按钮


        #region 商店部队工作状态

        // Each case finds the concrete button, enables it, disables its siblings, and leaves the
        // clickable part in LastSelStoreItemButton for the shared arrow call after the switch.
        switch (tipButtonType)
        {
            case TipButtonType.BtnShop:
            case TipButtonType.BtnAtk:
            case TipButtonType.BtnAddWorker:
            case TipButtonType.BtnTrainSpeed:
            case TipButtonType.BtnHero:
            case TipButtonType.Level1:
            case TipButtonType.Level2:
            case TipButtonType.BtnEquip:
            case TipButtonType.BtnInventory:
            case TipButtonType.BtnSettings:
            case TipButtonType.BtnMessages:
            case TipButtonType.BtnAddShield:
            case TipButtonType.BtnTrainBack:
            case TipButtonType.BtnHeroBack:
            case TipButtonType.ConfirmUpgrade:
            case TipButtonType.BtnFindPlayer:
            case TipButtonType.BtnHeroInfoReturn:
            case TipButtonType.BtnHeroInfoBack:
            case TipButtonType.BtnInventoryBack:
            case TipButtonType.BtnHeroInfoMenuBack:
            case TipButtonType.BtnPlayer:
            case TipButtonType.BtnAchievement:
            case TipButtonType.BtnPlayerInfoClose:
            case TipButtonType.BtnClaim:
            case TipButtonType.BtnGetEquipment:
            case TipButtonType.BtnNotice:
            case TipButtonType.BtnHeroRechargeSubmit:
            case TipButtonType.BtnAddHP:
            case TipButtonType.BtnQuest:
            case TipButtonType.BtnQuestMenuClose:
            case TipButtonType.BtnHeroLevelUpOK:
            case TipButtonType.BtnQuestReceiveOK:
            {
                // In this group the EventButton itself carries the ItemButton to point at. Some
                // types also lock extra buttons below.
                ItemButton tempItemButton = eventButton.GetComponent<ItemButton>();
                LastSelStoreItemButton = tempItemButton;

                if (tipButtonType == TipButtonType.BtnAtk)
                {
                    // Targeting the attack button clears the attack-help and first-attack flags
                    // and asks EventManage to save on return to building.
                    EventState.Instance.SetIsShowAttackHelp = false;
                    EventState.Instance.SetIsFristAttack = false;
                    EventManage.Instance.SetisBackBuildingSaveEvent = true;
                }
                else if (tipButtonType == TipButtonType.BtnTrainSpeed)
                {
                    // Disables the fighter production button and every item in its menu.
                    // LuckOtherButton is then called with false for fighter, train-back and
                    // remove-troops, and with true for train-speed; the recovery for BtnTrainSpeed
                    // re-enables the production menu.
                    EventButton tempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnFighter);
                    ItemTroopProduceButton itemTroopProduceButton = tempEventButton.GetComponent<ItemTroopProduceButton>();
                    itemTroopProduceButton.SetBtnEnable(false);

                    if (itemTroopProduceButton.EventMenuItem != null && itemTroopProduceButton.EventMenuItem.ItemList != null)
                    {
                        foreach (ItemBase item in itemTroopProduceButton.EventMenuItem.ItemList)
                        {
                            item.SetBtnEnable(false);
                        }
                    }
                    // The EventState flags set after these calls keep troops from being removed or
                    // foot soldiers from being made while this step is active.
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnFighter, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnTrainBack, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnRemoveTroops, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnTrainSpeed, true);
                    EventState.Instance.SetNotRemoveTroops = true;
                    EventState.Instance.SetNotMakeFootMan = true;
                }
                else if (tipButtonType == TipButtonType.BtnTrainBack)
                {
                    // Same production-menu lock as BtnTrainSpeed, except train-speed is passed
                    // false as well, and the flag set marks troop making as not finishable.
                    EventButton tempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnFighter);
                    ItemTroopProduceButton itemTroopProduceButton = tempEventButton.GetComponent<ItemTroopProduceButton>();
                    itemTroopProduceButton.SetBtnEnable(false);
                    if (itemTroopProduceButton.EventMenuItem != null && itemTroopProduceButton.EventMenuItem.ItemList != null)
                    {
                        foreach (ItemBase item in itemTroopProduceButton.EventMenuItem.ItemList)
                        {
                            item.SetBtnEnable(false);
                        }
                    }
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnFighter, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnTrainSpeed, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnRemoveTroops, false);
                    EventState.Instance.SetNotFinishMakeTroops = true;
                    EventState.Instance.SetNotMakeFootMan = true;
                }
                else if (tipButtonType == TipButtonType.BtnHeroBack)
                {
                    //锁定主角菜单
                    EventButton tempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnSwordMan);
                    // The hero button is disabled only if the component exists. The three hero and
                    // inventory back/return types are then passed true.
                    ItemHeroButton ItemHeroButton = tempEventButton.GetComponent<ItemHeroButton>();
                    if (ItemHeroButton != null)
                    {
                        ItemHeroButton.SetBtnEnable(false);
                    }

                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnInventoryBack, true);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoBack, true);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoReturn, true);
                }
                else if (tipButtonType == TipButtonType.BtnEquip)
                {
                    // Locks the hero's exp, HP and info navigation buttons, then disables both
                    // skill slots. RecoveryStoreButton re-enables the same set for BtnEquip.
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAddExp, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAddHeroHP, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoBack, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoReturn, false);

                    EventButton tempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnHeroSkillItem1);
                    ItemHeroSkillSlot tempItemHeroSkillSlot = tempEventButton.GetComponent<ItemHeroSkillSlot>();
                    if (tempItemHeroSkillSlot != null)
                    {
                        tempItemHeroSkillSlot.SetBtnEnable(false);
                    }
                    tempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnHeroSkillItem2);
                    tempItemHeroSkillSlot = tempEventButton.GetComponent<ItemHeroSkillSlot>();
                    if (tempItemHeroSkillSlot != null)
                    {
                        tempItemHeroSkillSlot.SetBtnEnable(false);
                    }
                }
                else if (tipButtonType == TipButtonType.ConfirmUpgrade)
                {
                    // Only the close button of this button's own menu is disabled, and each link
                    // in the chain is null-checked.
                    if (LastSelStoreItemButton != null
                     && LastSelStoreItemButton.EventMenuItem != null
                     && LastSelStoreItemButton.EventMenuItem.EventItemClose != null)
                    {
                        LastSelStoreItemButton.EventMenuItem.EventItemClose.SetClickEnable(false);
                    }
                }
                else if (tipButtonType == TipButtonType.Level2)
                {
                    // With Level2 targeted, the Level1 button is made unclickable if it exists.
                    EventButton tempEventButton2 = EventButtonManage.Instance.GetEventButton(TipButtonType.Level1);
                    if (tempEventButton2 != null)
                    {
                        ItemButton itemButton = tempEventButton2.GetComponent<ItemButton>();
                        if (itemButton != null)
                        {
                            itemButton.SetClickEnable(false);
                        }
                    }
                }
                else if (tipButtonType == TipButtonType.BtnAchievement)
                {
                    // Locks the player-info screen's other buttons and text inputs;
                    // RecoveryStoreButton calls LockPlayerInfo(false) for the same type.
                    LockPlayerInfo(true);
                }
                else if (tipButtonType == TipButtonType.BtnClaim)
                {
                    // Besides the two buttons, dragging in the player-info view is locked if that
                    // view is open.
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnChangeName, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnPlayerInfoClose, false);
                    ViewPlayerInfo viewPlayerInfo = UIManager.Instance.GetViewByType(typeof(ViewPlayerInfo)) as ViewPlayerInfo;
                    if (viewPlayerInfo != null)
                    {
                        viewPlayerInfo.EventLockDrag(true);
                    }
                }
                else if (tipButtonType == TipButtonType.BtnPlayerInfoClose)
                {
                    // Only the change-name button is locked while the close button is the target.
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnChangeName, false);
                }
                else if (tipButtonType == TipButtonType.BtnInventoryBack)
                {
                    // Locks the inventory return and expand-purchase buttons.
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnInventoryReturn, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnBuyExpand, false);
                }
                else if (tipButtonType == TipButtonType.BtnHeroInfoBack)
                {
                    // Locks equip, return and menu navigation plus exp and HP, then disables both
                    // skill slots, the same slot handling as BtnEquip.
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnEquip, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoReturn, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoMenuReturn, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoMenuBack, false);

                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAddExp, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAddHeroHP, false);

                    EventButton tempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnHeroSkillItem1);
                    ItemHeroSkillSlot tempItemHeroSkillSlot = tempEventButton.GetComponent<ItemHeroSkillSlot>();
                    if (tempItemHeroSkillSlot != null)
                    {
                        tempItemHeroSkillSlot.SetBtnEnable(false);
                    }

                    tempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnHeroSkillItem2);
                    tempItemHeroSkillSlot = tempEventButton.GetComponent<ItemHeroSkillSlot>();
                    if (tempItemHeroSkillSlot != null)
                    {
                        tempItemHeroSkillSlot.SetBtnEnable(false);
                    }

                }
                else if (tipButtonType == TipButtonType.BtnHeroRechargeSubmit)
                {
                    // Locks the close, minus and plus controls of the recharge panel so only
                    // submit stays usable.
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroRechargeClose, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroRechargeMinus, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroRechargePluse, false);
                }
                else if (tipButtonType == TipButtonType.BtnFindPlayer)
                {
                    // Locks Level1 and the level close button while find-player is the target.
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.Level1, false);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnLevelClose, false);
                }
                else if (tipButtonType == TipButtonType.BtnQuestMenuClose)
                {
                    // Asks the open quest view to lock its buttons around the stored type;
                    // RecoveryStoreButton calls the same method with true.
                    ViewQuest tempViewQuest = UIManager.Instance.GetViewByType(typeof(ViewQuest)) as ViewQuest;
                    tempViewQuest.SetEventLockButton(false,_tipButtonType,1);
                }
            }
                break;
            case TipButtonType.BtnHeroSkillItem1:
            case TipButtonType.BtnHeroSkillItem2:
            {
                // The target is the slot's skill button, and its info button is made unclickable.
                // If the slot component is missing, nothing is targeted and no arrow is set.
                ItemHeroSkillSlot tempItemHeroSkillSlot = eventButton.GetComponent<ItemHeroSkillSlot>();
                if (tempItemHeroSkillSlot != null)
                {
                    LastSelStoreItemButton = tempItemHeroSkillSlot.skillBtn;
                    tempItemHeroSkillSlot.skillInfoBtn.SetClickEnable(false);
                }
                // The other skill slot is disabled, so only the chosen one stays usable.
                EventButton TempEventButton = null;
                if (tipButtonType == TipButtonType.BtnHeroSkillItem1)
                {
                    TempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnHeroSkillItem2);
                }
                else if (tipButtonType == TipButtonType.BtnHeroSkillItem2)
                {
                    TempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnHeroSkillItem1);
                }
                tempItemHeroSkillSlot = TempEventButton.GetComponent<ItemHeroSkillSlot>();
                if (tempItemHeroSkillSlot != null)
                {
                    tempItemHeroSkillSlot.SetBtnEnable(false);
                }

                // Locks hero navigation, exp and HP buttons; RecoveryStoreButton enables the same
                // five for both slot types.
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnEquip, false);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoBack, false);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoReturn, false);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAddExp, false);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAddHeroHP, false);
            }
                break;
            case TipButtonType.BtnAll:
            {
                // Inventory tab pattern: the menu's item that is this button stays enabled and its
                // select button becomes the target, while every other tab is disabled.
                ItemInventoryMainBtn tempItemInventoryMainBtn = eventButton.GetComponent<ItemInventoryMainBtn>();

                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnInventoryBack, false);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnInventoryReturn, false);

                // With no menu attached, nothing is targeted, so the method returns null without
                // an arrow.
                if (tempItemInventoryMainBtn.EventMenuItem != null)
                {
                    for (int i = 0; i < tempItemInventoryMainBtn.EventMenuItem.ItemList.Count; i++)
                    {
                        ItemInventoryMainBtn tempm_itemInventoryMainBtn = tempItemInventoryMainBtn.EventMenuItem.ItemList[i] as ItemInventoryMainBtn;
                        if (tempm_itemInventoryMainBtn == tempItemInventoryMainBtn)
                        {
                            tempm_itemInventoryMainBtn.SetBtnEnable(true);
                            LastSelStoreItemButton = tempm_itemInventoryMainBtn.btnSel;
                        }
                        else
                        {
                            tempm_itemInventoryMainBtn.SetBtnEnable(false);
                        }
                    }
                }
            }
                break;

            case TipButtonType.BtnDef:
            case TipButtonType.BtnRes:
            case TipButtonType.BtnArmy:
            {
                // Store tab pattern: the menu's close button is disabled, the matching tab is kept
                // with its select button as target, and every other tab is disabled.
                ItemStoreMainBtn tempItemStoreMainBtn = eventButton.GetComponent<ItemStoreMainBtn>();

                if (tempItemStoreMainBtn.EventMenuItem != null)
                {
                    tempItemStoreMainBtn.EventMenuItem.EventItemClose.SetClickEnable(false);
                    for (int i = 0; i < tempItemStoreMainBtn.EventMenuItem.ItemList.Count; i++)
                    {
                        ItemStoreMainBtn tempm_itemStoreMainBtn = tempItemStoreMainBtn.EventMenuItem.ItemList[i] as ItemStoreMainBtn;
                        if (tempm_itemStoreMainBtn == tempItemStoreMainBtn)
                        {
                            tempm_itemStoreMainBtn.SetBtnEnable(true);
                            LastSelStoreItemButton = tempm_itemStoreMainBtn.btnSel;
                        }
                        else
                        {
                            tempm_itemStoreMainBtn.SetBtnEnable(false);
                        }
                    }
                }
            }

                break;
            case TipButtonType.BtnTower1:
            case TipButtonType.BtnCamp:
            case TipButtonType.BtnGoldMine:
            case TipButtonType.BtnGoldStorage:
            case TipButtonType.BtnEnergy:
            case TipButtonType.BtnEnergyStorage:
            case TipButtonType.BtnBarracks:
            case TipButtonType.BtnShrine:
            case TipButtonType.BtnWorker:
            case TipButtonType.BtnTower4:
            {
                // Six of these building types first refresh the store view with a fixed pair of
                // arguments per type, before the matching loop below runs. This happens only when
                // the store view is open.
                if (tipButtonType == TipButtonType.BtnWorker
                    || tipButtonType == TipButtonType.BtnShrine
                    || tipButtonType == TipButtonType.BtnTower4
                    || tipButtonType == TipButtonType.BtnGoldStorage
                    || tipButtonType == TipButtonType.BtnEnergy
                    || tipButtonType == TipButtonType.BtnEnergyStorage)
                {
                    ViewStoreBuilding viewStoreBuilding = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                    if (viewStoreBuilding != null)
                    {
                        switch (tipButtonType)
                        {
                            case TipButtonType.BtnWorker:
                                viewStoreBuilding.buildingStore.RefreshItemsByData(2, 21);
                                break;
                            case TipButtonType.BtnGoldStorage:
                                viewStoreBuilding.buildingStore.RefreshItemsByData(2, 6);
                                break;
                            case TipButtonType.BtnTower4:
                                viewStoreBuilding.buildingStore.RefreshItemsByData(5, 15);
                                break;
                            case TipButtonType.BtnShrine:
                                viewStoreBuilding.buildingStore.RefreshItemsByData(4, 10);
                                break;
                            case TipButtonType.BtnEnergy:
                                viewStoreBuilding.buildingStore.RefreshItemsByData(2, 5);
                                break;
                            case TipButtonType.BtnEnergyStorage:
                                viewStoreBuilding.buildingStore.RefreshItemsByData(2, 7);
                                break;
                        }
                    }
                }
                // The menu's close and back buttons are disabled. The matching building stays
                // enabled with a white icon and its select button becomes the target; every other
                // entry is greyed and disabled, and its background sprite is updated.
                ItemBuildingButton tempItemBuildingButton = eventButton.GetComponent<ItemBuildingButton>();
                if (tempItemBuildingButton.EventMenuItem != null)
                {
                    tempItemBuildingButton.EventMenuItem.EventItemClose.SetClickEnable(false);
                    tempItemBuildingButton.EventMenuItem.EventItemBack.SetClickEnable(false);
                    for (int i = 0; i < tempItemBuildingButton.EventMenuItem.ItemList.Count; i++)
                    {
                        ItemBuildingButton tempm_itemBuildingButton = tempItemBuildingButton.EventMenuItem.ItemList[i] as ItemBuildingButton;
                        if (tempm_itemBuildingButton == tempItemBuildingButton)
                        {
                            tempm_itemBuildingButton.SetBtnEnable(true);
                            tempm_itemBuildingButton.buildingIcon.color = Color.white;
                            LastSelStoreItemButton = tempm_itemBuildingButton.btnSelect;
                        }
                        else
                        {
                            tempm_itemBuildingButton.SetBtnEnable(false);
                            tempm_itemBuildingButton.buildingIcon.color = Color.gray;
                            tempm_itemBuildingButton.EventSetBtnBgSprite();
                        }
                    }
                }

                break;
            }

            case TipButtonType.BtnSpeed:
            case TipButtonType.BtnUpgrade:
            case TipButtonType.BtnTrain:
            case TipButtonType.BtnShrineHero:
            {
                // Tool pattern: only the matching tool stays enabled, its button becomes the
                // target, and its scale is reset to one.
                ItemFuncToolBtn tempItemFuncToolBtn = eventButton.GetComponent<ItemFuncToolBtn>();

                if (tempItemFuncToolBtn.EventMenuItem != null)
                {
                    for (int i = 0; i < tempItemFuncToolBtn.EventMenuItem.ItemList.Count; i++)
                    {
                        ItemFuncToolBtn tempm_itemFuncToolBtn = tempItemFuncToolBtn.EventMenuItem.ItemList[i] as ItemFuncToolBtn;
                        if (tempm_itemFuncToolBtn == tempItemFuncToolBtn)
                        {
                            tempm_itemFuncToolBtn.SetBtnEnable(true);
                            LastSelStoreItemButton = tempm_itemFuncToolBtn.btn;
                            // With the tool's scale back at one, the arrow code's localScale check
                            // on the target button doesn't pick up an enlarged tool.
                            tempm_itemFuncToolBtn.transform.localScale = Vector3.one;
                        }
                        else
                        {
                            tempm_itemFuncToolBtn.SetBtnEnable(false);
                        }
                    }
                }

                break;
            }
            case TipButtonType.BtnFighter:
            {
                // Enables the fighter button, disables every other item in its menu, and targets
                // its training button. It then locks remove, train-back and train-speed and sets
                // the matching EventState flags.
                ItemTroopProduceButton itemTroopProduceButton = eventButton.GetComponent<ItemTroopProduceButton>();
                itemTroopProduceButton.SetBtnEnable(true);
                if (itemTroopProduceButton.EventMenuItem != null && itemTroopProduceButton.EventMenuItem.ItemList != null)
                {
                    foreach (ItemBase item in itemTroopProduceButton.EventMenuItem.ItemList)
                    {
                        if (item != itemTroopProduceButton)
                        {
                            item.SetBtnEnable(false);
                        }
                    }
                }
                LastSelStoreItemButton = itemTroopProduceButton.btnTraining;

                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnRemoveTroops, false);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnTrainBack, false);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnTrainSpeed, false);
                EventState.Instance.SetNotRemoveTroops = true;
                EventState.Instance.SetNotFinishMakeTroops = true;
            }
                break;
            case TipButtonType.BtnSwordMan:
            {
                // Targets the hero's click button and locks the hero back button until
                // RecoveryStoreButton releases it.
                ItemHeroButton tempItemHeroButton = eventButton.GetComponent<ItemHeroButton>();
                tempItemHeroButton.SetBtnEnable(true);
                LastSelStoreItemButton = tempItemHeroButton.btnOnClickHero;
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroBack, false);
            }
                break;
            case TipButtonType.BtnUnit1:
            case TipButtonType.BtnSkill1:
            case TipButtonType.BtnSkill2:
            case TipButtonType.BtnHeroAtk:
            case TipButtonType.BtnUnit2:
            {
                //锁定其他战斗过程中的按钮状态
                TipButtonType[] tipButtonTypes = new TipButtonType[] { TipButtonType.BtnHeroAtk, TipButtonType.BtnUnit1, TipButtonType.BtnUnit2, TipButtonType.BtnSkill1, TipButtonType.BtnSkill2 };

                // The target is this button's info button. Of the five combat types, only the one
                // equal to tipButtonType is enabled; missing buttons or components are skipped.
                ItemDropTroopBtn tempItemDropTroopBtn = eventButton.GetComponent<ItemDropTroopBtn>();
                LastSelStoreItemButton = tempItemDropTroopBtn.btnInfo;

                EventButton tempButton = null;
                for (int i = 0; i < tipButtonTypes.Length; i++)
                {
                    tempButton = EventButtonManage.Instance.GetEventButton(tipButtonTypes[i]);
                    if (tempButton == null)
                    {
                        continue;
                    }

                    tempItemDropTroopBtn = tempButton.GetComponent<ItemDropTroopBtn>();

                    if (tempItemDropTroopBtn != null)
                    {
                        tempItemDropTroopBtn.SetBtnEnable(tipButtonType == tipButtonTypes[i]);
                    }
                }
                // Then the ItemDropTroopBtn siblings under BtnUnit1's parent are disabled, as
                // described at LockOtherBtnUnit.
                LockOtherBtnUnit(false);
            }
                break;
            case TipButtonType.BtnEquipSlot1:
            {
                // Targets the slot's equip button but makes it unclickable, and locks inventory
                // back, return and expand.
                ItemInventoryBtn tempItemInventoryBtn = eventButton.GetComponent<ItemInventoryBtn>();
                LastSelStoreItemButton = tempItemInventoryBtn.equipButton;
                tempItemInventoryBtn.equipButton.SetClickEnable(false);

                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnInventoryBack, false);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnInventoryReturn, false);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnBuyExpand, false);
            }
                break;
            case TipButtonType.BtnQuestMenuBaseGoTo:
            case TipButtonType.BtnQuestReceive:
            {
                // The quest view supplies the target itself; when it returns null, no arrow is
                // set.
                ViewQuest tempViewQuest = UIManager.Instance.GetViewByType(typeof(ViewQuest)) as ViewQuest;
                ItemButton tempItemButton2 = tempViewQuest.SetEventLockButton(false,tipButtonType,336);
                if (tempItemButton2 != null)
                {
                    LastSelStoreItemButton = tempItemButton2;
                
                }
            }


                break;
        }



        #endregion

        #endregion
        // Shared arrow step for every switch case that found a target, using a view arrow (scene =
        // false).
        if (LastSelStoreItemButton != null)
        {
            SetTipButtonArrow(arrowType, LastSelStoreItemButton, arrowPostion, tipButtonType);
        }
        return LastSelStoreItemButton;
    }

    /// <summary>
    /// 设置场景箭头
    /// </summary>
    /// <param name="arrowType"></param>
    /// <param name="arrowPosition"></param>
    /// <param name="button"></param>
    public void SetSceneArrow(ArrowType arrowType, Vector3 tipPostion, AnchorPoint arrowPostion, ItemButton button = null, bool scene = true)
    {
        // Scene-arrow entry point: it passes nullButton so no size special case applies, and with
        // no button the arrow goes to tipPostion.
        SetTipButtonArrow(arrowType, button, arrowPostion, TipButtonType.nullButton, scene: scene, tipPostion: tipPostion);
    }

    /// <summary>
    /// The arrow's offset from the button comes from the button's size. GetButtonSize is scaled by
    /// localScale.y when scale isn't one: a (200, 80) button at scale 0.5 gives (100, 40), and
    /// anchoring at Top then offsets by (0, 20, -100). The scene branch ignores arrowPostion and
    /// places the arrow above the button instead.
    /// </summary>
    public void SetTipButtonArrow(ArrowType arrowType, ItemButton button, AnchorPoint arrowPostion, TipButtonType tipButtonType, bool isActive = true, bool scene = false,Vector3 tipPostion = new Vector3())
    {
        Vector2 NGUIColliderSize = Vector2.zero;
        Vector2 itemButtonSize = Vector2.zero;
        if (button != null)
        {
            // BtnOK, BtnQuestReceiveOK and BtnGetEquipment skip GetButtonSize. For BtnOK the size
            // stays zero and falls back to 110 × 110.
            if (tipButtonType!=TipButtonType.BtnOK
                &&tipButtonType!=TipButtonType.BtnQuestReceiveOK
                &&tipButtonType!=TipButtonType.BtnGetEquipment)
            {
                itemButtonSize = button.GetButtonSize();
            }


			// Only the y scale is applied, to both width and height.
			if (button.transform.localScale != Vector3.one)
			{
				itemButtonSize *= button.transform.localScale.y;
			}
            
            // These two types use the collider size instead, taken after the scale step and so not
            // scaled by it.
            if (tipButtonType == TipButtonType.BtnQuestReceiveOK ||tipButtonType == TipButtonType.BtnGetEquipment)
            {
                itemButtonSize = button.GetColliderSize();
            }
        }

        // Fallback only when both sides are zero. A size such as (0, 50) passes through and is
        // handled per arrow below.
        if (itemButtonSize == Vector2.zero)
        {
            itemButtonSize = new Vector2(110, 110);
        }


        // View branch: every ArrowViewTypes entry is activated, turned, and placed at the button,
        // so all entries must be assigned.
        if (!scene)
        {
            for (int i = 0; i < ArrowViewTypes.Length; i++)
            {
                NGUITools.SetActive(ArrowViewTypes[i].gameObject, true);
                // Copied from the arrow's scale, but this branch doesn't read it again.
                NGUIColliderSize = ArrowViewTypes[i].gameObject.transform.localScale;
                Vector3 tipPosition = Vector3.zero;
                if (button != null)
                {
                    // Catches a size with a single zero side, such as (0, 50), and replaces it
                    // with the button's background size.
                    if (itemButtonSize.x == 0 || itemButtonSize.y == 0)
                    {
                        itemButtonSize = button.GetBackgroundSize;
                    }
                }
                // Offset is half the button size toward the chosen edge, with the arrow turned to
                // match: Top 0°, Left 90°, Bottom 180° (at z -200) and Right 270°. Mid and the
                // four corners add no offset and keep the rotation from the previous call.
                switch (arrowPostion)
                {
                    case AnchorPoint.Mid:
                        break;
                    case AnchorPoint.Top:
                        tipPosition = new Vector3(0, itemButtonSize.y / 2, -100);
                        ArrowViewTypes[i].transform.localRotation = Quaternion.Euler(0, 0, 0);
                        break;
                    case AnchorPoint.Bottom:
                        tipPosition = new Vector3(0, -itemButtonSize.y / 2, -200);
                        ArrowViewTypes[i].transform.localRotation = Quaternion.Euler(0, 0, 180);
                        break;
                    case AnchorPoint.Left:
                        tipPosition = new Vector3(-itemButtonSize.x / 2, 0, -100);
                        ArrowViewTypes[i].transform.localRotation = Quaternion.Euler(0, 0, 90);
                        break;

                    case AnchorPoint.Right:
                        tipPosition = new Vector3(itemButtonSize.x / 2, 0, -100);
                        ArrowViewTypes[i].transform.localRotation = Quaternion.Euler(0, 0, 270);
                        break;
                    case AnchorPoint.LeftTop:
                        break;
                    case AnchorPoint.RightTop:
                        break;
                    case AnchorPoint.LeftBottom:
                        break;
                    case AnchorPoint.RightBottom:
                        break;
                }

                // Applied after activation, so isActive = false leaves the arrow hidden while it
                // is still positioned.
                ArrowViewTypes[i].SetActive(isActive);

                if (button != null)
                {
                    // The world position snaps to the button and the offset is then added in local
                    // space. With no button, the offset is added to the arrow's current position.
                    ArrowViewTypes[i].gameObject.transform.position = button.transform.position;
                }

                ArrowViewTypes[i].gameObject.transform.localPosition += tipPosition;

				// The player button's arrow is shifted a further 150 units right.
				if (tipButtonType == TipButtonType.BtnPlayer)
				{
					ArrowViewTypes[i].gameObject.transform.localPosition += new Vector3(150, 0, 0);
				}

            }
        }
        else
        {
            // Scene branch: only the building arrow at index 0 is used, and only in Develope mode.
            int sceneIndex = ArrowSceneBuildingType;

            if (ArrowSceneTypes != null && ArrowSceneTypes.Length != 0 && ArrowSceneTypes[sceneIndex] != null && Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Develope)
            {
                NGUITools.SetActive(ArrowSceneTypes[sceneIndex].gameObject, true);
                // AddWidgetCollider fits a collider to the arrow's widgets; its size gives the
                // arrow's own height for the offset below.
                NGUIColliderSize = NGUITools.AddWidgetCollider(ArrowSceneTypes[sceneIndex].gameObject).size;
                // Places the arrow above the button: half the button height, plus half the arrow
                // height, plus 80. A default 110-high button and a 60-high arrow give 55 + 30 + 80
                // = 165.
                Vector3 tipPosition = new Vector3(0, itemButtonSize.y / 2 + NGUIColliderSize.y / 2 + 80, -100);

                // With no button, the world point tipPostion is used as the base instead.
                if (button == null)
                {
                    ArrowSceneTypes[sceneIndex].gameObject.transform.position = tipPostion;
                }
                else
                {
                    ArrowSceneTypes[sceneIndex].gameObject.transform.position = button.transform.position;
                }
                ArrowSceneTypes[sceneIndex].gameObject.transform.localPosition += tipPosition;
                Level.Instance.menuBuild.SetTipButtonArrow(true, arrowType);
            }

            // ScreenArrow1 also moves the build menu's attack arrow to the world point tipPostion
            // and pulls scene arrow 0 back to (0, 0, -50) locally.
            if (arrowType == ArrowType.ScreenArrow1)
            {
                Level.Instance.menuBuild.SetTipButtonArrow(true, arrowType);
                Level.Instance.menuBuild.TipArrowAttack.transform.position = tipPostion;
                // Checks entry 0 only for null, so the array needs at least one entry.
                if (ArrowSceneTypes != null && ArrowSceneTypes[0] != null)
                {
                    ArrowSceneTypes[0].transform.localPosition = new Vector3(0, 0, -50);
                }
            }
        }
    }

    /// <summary>
    /// 获取界面箭头是否显示
    /// </summary>
    public bool GetArrowViewActive()
    {
        // Reports only the first arrow's state, since the loop returns on its first pass; a null
        // or empty array gives false.
        if (ArrowViewTypes != null)
        {
            for (int i = 0; i < ArrowViewTypes.Length; i++)
            {
                // Uses GameObject.active, the object's own flag, not whether its parents are
                // active too.
                return ArrowViewTypes[i].active;
            }
        }

        return false;
    }

    /// <summary>
    /// 设置界面箭头是否显示
    /// </summary>
    public void SetArrowViewActive(bool active)
    {
        if (ArrowViewTypes != null)
        {
            // Sets each arrow and all its children, so child objects follow the same state.
            for (int i = 0; i < ArrowViewTypes.Length; i++)
            {
                ArrowViewTypes[i].SetActiveRecursively(active);
            }
        }
    }



    /// <summary>
    /// 获取界面箭头
    /// </summary>
    public Vector3 GetArrowViewTypePos
    {
        get
        {
            // Returns the first assigned arrow's local position, or zero when none is assigned.
            // Update reads it to decide whether store-event arrows show.
            if (ArrowViewTypes != null)
            {
                foreach (var arrowView in ArrowViewTypes)
                {
                    if (arrowView != null)
                    {
                        return arrowView.transform.localPosition;
                    }
                }
            
            }
            return Vector3.zero;        
        }
    }

    

    public void RecoveryStoreButton()
    {
        // The lookup runs for every stored type, but several cases (BtnPopOK, the quest types,
        // BtnClaim) don't use the result, so a null there is harmless.
        EventButton eventButton = EventButtonManage.Instance.GetEventButton(_tipButtonType);
        // Each case reverses the locks that SetTipStoreButton applied for the same type. Types
        // with no case here, such as BtnOK or BtnAtk, only get the arrow hiding at the end.
        switch (_tipButtonType)
        {
            case TipButtonType.BtnHeroRechargeSubmit:
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroRechargeClose, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroRechargeMinus, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroRechargePluse, true);
                break;
            case TipButtonType.BtnDef:
            case TipButtonType.BtnRes:
            case TipButtonType.BtnArmy:
                // Re-enables the store menu's close button and every tab, not just the ones that
                // were disabled.
                ItemStoreMainBtn tempItemStoreMainBtn = eventButton.GetComponent<ItemStoreMainBtn>();
                if (tempItemStoreMainBtn.EventMenuItem != null)
                {
                    tempItemStoreMainBtn.EventMenuItem.EventItemClose.SetClickEnable(true);
                    for (int i = 0; i < tempItemStoreMainBtn.EventMenuItem.ItemList.Count; i++)
                    {
                        ItemStoreMainBtn tempm_itemStoreMainBtn = tempItemStoreMainBtn.EventMenuItem.ItemList[i] as ItemStoreMainBtn;
                        tempm_itemStoreMainBtn.SetBtnEnable(true);
                    }
                }

                break;
            case TipButtonType.BtnTower1:
            case TipButtonType.BtnCamp:
            case TipButtonType.BtnGoldMine:
            case TipButtonType.BtnGoldStorage:
            case TipButtonType.BtnEnergy:
            case TipButtonType.BtnEnergyStorage:
            case TipButtonType.BtnBarracks:
            case TipButtonType.BtnShrine:
            case TipButtonType.BtnWorker:
            case TipButtonType.BtnTower4:
                ItemBuildingButton tempItemBuildingButton = eventButton.GetComponent<ItemBuildingButton>();
                if (tempItemBuildingButton.EventMenuItem != null)
                {
                    tempItemBuildingButton.EventMenuItem.EventItemClose.SetClickEnable(true);
                    tempItemBuildingButton.EventMenuItem.EventItemBack.SetClickEnable(true);
                    for (int i = 0; i < tempItemBuildingButton.EventMenuItem.ItemList.Count; i++)
                    {
                        ItemBuildingButton tempm_itemBuildingButton = tempItemBuildingButton.EventMenuItem.ItemList[i] as ItemBuildingButton;
                        tempm_itemBuildingButton.SetBtnEnable(true);
                    }
                }

                // After a building is chosen, one of three completion flags is set. The BtnPopOK
                // recovery later reads these flags to log an event.
                if (_tipButtonType == TipButtonType.BtnGoldStorage)
                {
                    EventState.Instance.IsGoldStorageFinish = true;
                }
                else if (_tipButtonType == TipButtonType.BtnEnergyStorage)
                {
                    EventState.Instance.IsManaStorageFinish = true;
                }
                else if (_tipButtonType == TipButtonType.BtnBarracks)
                {
                    EventState.Instance.IsBarracksFinish = true;
                }
                break;
            case TipButtonType.BtnSpeed:
            case TipButtonType.BtnUpgrade:
            case TipButtonType.BtnTrain:
            case TipButtonType.BtnShrineHero:
                ItemFuncToolBtn tempItemFuncToolBtn = eventButton.GetComponent<ItemFuncToolBtn>();
                if (tempItemFuncToolBtn.EventMenuItem != null)
                {
                    for (int i = 0; i < tempItemFuncToolBtn.EventMenuItem.ItemList.Count; i++)
                    {
                        ItemFuncToolBtn tempm_itemFuncToolBtn = tempItemFuncToolBtn.EventMenuItem.ItemList[i] as ItemFuncToolBtn;
                        tempm_itemFuncToolBtn.SetBtnEnable(true);
                    }
                }
                break;
            case TipButtonType.BtnAll:
                ItemInventoryMainBtn tempItemInventoryMainBtn = eventButton.GetComponent<ItemInventoryMainBtn>();
                if (tempItemInventoryMainBtn.EventMenuItem != null)
                {
                    for (int i = 0; i < tempItemInventoryMainBtn.EventMenuItem.ItemList.Count; i++)
                    {
                        ItemInventoryMainBtn tempm_itemInventoryMainBtn = tempItemInventoryMainBtn.EventMenuItem.ItemList[i] as ItemInventoryMainBtn;
                        tempm_itemInventoryMainBtn.SetBtnEnable(true);
                    }
                }
                break;
            case TipButtonType.BtnEquipSlot1:
                ItemInventoryBtn tempItemInventoryBtn = eventButton.GetComponent<ItemInventoryBtn>();
                if (tempItemInventoryBtn.EventMenuItem != null)
                {
                    for (int i = 0; i < tempItemInventoryBtn.EventMenuItem.ItemList.Count; i++)
                    {
                        ItemInventoryBtn tempm_itemInventoryBtn = tempItemInventoryBtn.EventMenuItem.ItemList[i] as ItemInventoryBtn;
                        tempm_itemInventoryBtn.SetBtnEnable(true);
                    }
                }
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnInventoryBack, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnInventoryReturn, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnBuyExpand, true);
                // Logged when the equip step is released.
                NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_MT_EQUIPED);
                break;
            case TipButtonType.BtnInventoryBack:
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnInventoryReturn, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnBuyExpand, true);
                break;
            case TipButtonType.ConfirmUpgrade:
                ItemButton itemButton = eventButton.GetComponent<ItemButton>();
                if (itemButton != null
                 && itemButton.EventMenuItem != null
                 && itemButton.EventMenuItem.EventItemClose != null)
                {
                    itemButton.EventMenuItem.EventItemClose.SetClickEnable(true);
                }
                break;
            case TipButtonType.BtnFighter:
                ItemTroopProduceButton itemTroopProduceButton = eventButton.GetComponent<ItemTroopProduceButton>();
                // Re-enables the fighter button and every item of its menu.
                itemTroopProduceButton.SetBtnEnable(true);
                if (itemTroopProduceButton.EventMenuItem != null && itemTroopProduceButton.EventMenuItem.ItemList != null)
                {
                    foreach (ItemBase item in itemTroopProduceButton.EventMenuItem.ItemList)
                    {
                        item.SetBtnEnable(true);
                    }
                }
                break;
            case TipButtonType.BtnTrainSpeed:
            case TipButtonType.BtnTrainBack:
                EventButton tempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnFighter);
                ItemTroopProduceButton mItemTroopProduceButton = tempEventButton.GetComponent<ItemTroopProduceButton>();
                mItemTroopProduceButton.SetBtnEnable(true);
                if (mItemTroopProduceButton.EventMenuItem != null && mItemTroopProduceButton.EventMenuItem.ItemList != null)
                {
                    foreach (ItemBase item in mItemTroopProduceButton.EventMenuItem.ItemList)
                    {
                        item.SetBtnEnable(true);
                    }
                }

                // Only train-speed logs an event; train-back just releases the menu.
                if (_tipButtonType == TipButtonType.BtnTrainSpeed)
                {
                    NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_UNIT_TRAINED);
                }
                break;
            case TipButtonType.BtnUnit1:
            case TipButtonType.BtnSkill1:
            case TipButtonType.BtnSkill2:
            case TipButtonType.BtnHeroAtk:
            case TipButtonType.BtnUnit2:
                // Re-enables all five combat buttons and the siblings under BtnUnit1's parent.
                // Releasing the hero attack also passes true for both skills.
                EventAttackCanClickUnit();
                if (_tipButtonType == TipButtonType.BtnHeroAtk)
                {
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnSkill1, true);
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnSkill2, true);

                }
                break;
            case TipButtonType.BtnAchievement:
                LockPlayerInfo(false);
                break;
            case TipButtonType.BtnClaim:
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnChangeName, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnPlayerInfoClose, true);
                ViewPlayerInfo viewPlayerInfo = UIManager.Instance.GetViewByType(typeof(ViewPlayerInfo)) as ViewPlayerInfo;
                if (viewPlayerInfo != null)
                {
                    viewPlayerInfo.EventLockDrag(false);
                }
                NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_ACHIEVEMENT);
                break;
            case TipButtonType.BtnPlayerInfoClose:
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnChangeName, true);
                break;
            case TipButtonType.BtnEquip:
            case TipButtonType.BtnHeroInfoBack:
                // Each of the pair re-enables the other, since that is the one SetTipStoreButton
                // locked.
                if (_tipButtonType == TipButtonType.BtnHeroInfoBack)
                {
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnEquip, true);
                }
                if (_tipButtonType == TipButtonType.BtnEquip)
                {
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoBack, true);
                }

                // Re-enables the shared hero navigation, exp and HP buttons and both skill slots.
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoReturn, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnInventoryReturn, true);

                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAddExp, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAddHeroHP, true);

                EventButton tempEventButton1 = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnHeroSkillItem1);
                ItemHeroSkillSlot tempItemHeroSkillSlot =  tempEventButton1.GetComponent<ItemHeroSkillSlot>();
                if (tempItemHeroSkillSlot != null)
                {
                    tempItemHeroSkillSlot.SetBtnEnable(true);
                }

                tempEventButton1 = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnHeroSkillItem2);
                tempItemHeroSkillSlot = tempEventButton1.GetComponent<ItemHeroSkillSlot>();
                if (tempItemHeroSkillSlot != null)
                {
                    tempItemHeroSkillSlot.SetBtnEnable(true);
                }

                break;
            case TipButtonType.BtnSwordMan:
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroBack, true);
                // After hiring, every hero's skill count is set to (0, 0) and its recharge is
                // paused; then the hire flag is raised for the BtnPopOK logging.
                foreach (HeroBase hero in HeroUpdateManager.getHeroList())
                {
                    hero.SetSkillAvalableCount(0, 0);
					hero.PauseSkillRecharge = true;
                }

                // Read and cleared by the BtnPopOK case.
                EventState.Instance.IsHiredMTFinish = true;

                break;
            case TipButtonType.BtnPopOK:
                // At most one completion event is logged per call, checked in this order: gold
                // storage, mana storage, barracks, hire. Only the flag that was logged is cleared.
                if (EventState.Instance.IsGoldStorageFinish)
                {
                    NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_BUILD_GOLDSTORAGE);
                    EventState.Instance.IsGoldStorageFinish = false;
                }
                else if (EventState.Instance.IsManaStorageFinish)
                {
                    NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_BUILD_MANASTORAGE);
                    EventState.Instance.IsManaStorageFinish = false;
                }
                else if (EventState.Instance.IsBarracksFinish)
                {
                    NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_BUILD_BARRACKS);
                    EventState.Instance.IsBarracksFinish = false;
                }
                else if (EventState.Instance.IsHiredMTFinish)
                {
                    NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_MT_HIRED);
                    EventState.Instance.IsHiredMTFinish = false;
                }
                // The cost popup's close button is made clickable again, undoing the BtnPopOK
                // lock.
                MessageBoxBase temp = MessageBoxManager.Instance.GetMessageBox(MessageBoxManager.MessageBoxType.Cost);
                MessageBoxCost messageBox = temp as MessageBoxCost;
                messageBox.btnClose.SetClickEnable(true);
                break;
            case TipButtonType.BtnHeroSkillItem1:
            case TipButtonType.BtnHeroSkillItem2:
                // Re-enables the chosen slot and the other one, then the five hero buttons locked
                // with it.
                ItemHeroSkillSlot tempItemHeroSkillSlot1 = eventButton.GetComponent<ItemHeroSkillSlot>();
                if (tempItemHeroSkillSlot1 != null)
                {
                    tempItemHeroSkillSlot1.SetBtnEnable(true);
                }
                EventButton TempEventButton = null;
                if (_tipButtonType == TipButtonType.BtnHeroSkillItem1)
                {
                    TempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnHeroSkillItem2);
                }
                else if (_tipButtonType == TipButtonType.BtnHeroSkillItem2)
                {
                    TempEventButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnHeroSkillItem1);
                }

                tempItemHeroSkillSlot1 = TempEventButton.GetComponent<ItemHeroSkillSlot>();
                if (tempItemHeroSkillSlot1 != null)
                {
                    tempItemHeroSkillSlot1.SetBtnEnable(true);
                }
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnEquip, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoBack, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnHeroInfoReturn, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAddExp, true);
                EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAddHeroHP, true);
                break;
            case TipButtonType.BtnQuestMenuClose:
            case TipButtonType.BtnQuestReceive:
            case TipButtonType.BtnQuestMenuBaseGoTo:
                // The quest view unlocks its buttons for the stored type.
                ViewQuest tempViewQuest = UIManager.Instance.GetViewByType(typeof(ViewQuest)) as ViewQuest;
                tempViewQuest.SetEventLockButton(true,_tipButtonType,1);
            break;
        }

        // Always runs at the end, whatever the type: both build menu arrows are hidden.
        Level.Instance.menuBuild.SetTipButtonArrow(false, ArrowType.Arrow1);
        Level.Instance.menuBuild.SetTipButtonArrow(false, ArrowType.ScreenArrow1);
    }

    /// <summary>
    /// 将战斗中其他Troop锁定的状态解除
    /// </summary>
    public void EventAttackCanClickUnit()
    {
        // Re-enables all five combat buttons that exist, then every ItemDropTroopBtn sibling under
        // BtnUnit1's parent.
        TipButtonType[] tipButtonTypes = new TipButtonType[] { TipButtonType.BtnHeroAtk, TipButtonType.BtnUnit1, TipButtonType.BtnUnit2, TipButtonType.BtnSkill1, TipButtonType.BtnSkill2 };

        ItemDropTroopBtn tempItemDropTroopBtn = null;
        EventButton tempButton = null;
        for (int i = 0; i < tipButtonTypes.Length; i++)
        {
            tempButton = EventButtonManage.Instance.GetEventButton(tipButtonTypes[i]);
            if (tempButton == null)
            {
                continue;
            }

            tempItemDropTroopBtn = tempButton.GetComponent<ItemDropTroopBtn>();

            if (tempItemDropTroopBtn == null)
            {
                continue;
            }

            // Missing buttons or components are skipped, so any subset of the five can be present.
            tempItemDropTroopBtn.SetBtnEnable(true);
        }
        LockOtherBtnUnit(true);
    }

    /// <summary>
    /// 锁定场景内其他Troop的状态
    /// </summary>
    /// <param name="enable"></param>
    public void LockOtherBtnUnit(bool enable)
    {
        // Uses BtnUnit1's parent as the container of the troop buttons; with no BtnUnit1
        // registered, nothing changes.
        EventButton tempButton = EventButtonManage.Instance.GetEventButton(TipButtonType.BtnUnit1);
        ItemDropTroopBtn tempItemDropTroopBtn = null;
        if (tempButton != null)
        {
            tempItemDropTroopBtn = tempButton.GetComponent<ItemDropTroopBtn>();
            // Without includeInactive, GetComponentsInChildren returns components on active
            // objects only, so inactive troop buttons aren't touched.
            ItemDropTroopBtn[] tempItemDropTroopBtns = tempButton.transform.parent.GetComponentsInChildren<ItemDropTroopBtn>();
           
            foreach (ItemDropTroopBtn item in tempItemDropTroopBtns)
            {
                // Every button except BtnUnit1's own component gets the state.
                if (item != tempItemDropTroopBtn)
                {
                    item.SetBtnEnable(enable);
                }
            }
        }
    }

    private void LockPlayerInfo(bool islock)
    {
        // islock = true locks the five account buttons; false unlocks them.
        EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnChangeName, !islock);
        EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnLogin, !islock);
        EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnNewAccount, !islock);
        EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnChange, !islock);
        EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnPlayerInfoClose, !islock);

        // The three text fields are locked by disabling their UIInput components.
        EventButton tempButton = EventButtonManage.Instance.GetEventButton(TipButtonType.NewNameInput);
        SetUiInput(tempButton, islock);
        tempButton = EventButtonManage.Instance.GetEventButton(TipButtonType.EmailInput);
        SetUiInput(tempButton, islock);
        tempButton = EventButtonManage.Instance.GetEventButton(TipButtonType.PasswordInput);
        SetUiInput(tempButton, islock);
    }

    private void SetUiInput(EventButton eventButton, bool islock)
    {
        if (eventButton != null)
        {
            // A missing event button or missing UIInput is skipped silently.
            UIInput tempUiInput = eventButton.GetComponent<UIInput>();
            if (tempUiInput != null)
            {
                tempUiInput.enabled = !islock;
            }
        }
    }
    #endregion

    #region v.1.1.0 角色对话更新方法
    /// <summary>
    /// 头像参数
    /// ============================================
    /// </summary>
    private float targetHeadX;
    /// <summary>
    /// targetHeadX and targetHeadY hold the rest position of the portrait last prepared by
    /// SetDialogHead. Only one target exists, so only the side in dialoging slides toward it.
    /// </summary>
    private float targetHeadY;
    /// <summary>
    /// Current animated x of each side. Both start off-screen at -700 and 770 and move 500 units
    /// per second: a left MT sliding from -700 to -340 covers 360 units in 0.72 s.
    /// </summary>
    private float leftHeadX = -700;
    private float rightHeadX = 770;
    private const float headSpeed = 500;
    private const float initLeftHeadX = -700;
    private const float initRightHeadX = 770;
    private DialogHeadType LeftHead = DialogHeadType.None;
    private DialogHeadType RightHead = DialogHeadType.None;
    private DialogHeadType LeftNextHead = DialogHeadType.None;
    private DialogHeadType RightNextHead = DialogHeadType.None;
    /// <summary>
    /// Rest positions per portrait, mirrored between sides. Code reads only the Left y for both
    /// sides and MTPosLeft.z for every portrait.
    /// </summary>
    private Vector3 MTPosLeft = new Vector3(-340, 170, -150);
    private Vector3 MTPosRight = new Vector3(340, 170, -150);
    private Vector3 BadPosLeft = new Vector3(-354, 95, -150);
    private Vector3 BadPosRight = new Vector3(354, 95, -150);
    private Vector3 MagePosLeft = new Vector3(-340, 102, -150);
    private Vector3 MagePosRight = new Vector3(340, 102, -150);
    private Vector3 VillagerPosLeft = new Vector3(-354, 137, -150);
    private Vector3 VillagerPosRight = new Vector3(354, 137, -150);
    /// <summary>
    /// When true, SetHeadColor changes colour instantly instead of tweening.
    /// </summary>
    private bool fastChangeColor;
    private bool headMove;
    /// <summary>
    /// Which side is speaking: aside for narration with no speaker, or left or right. It selects
    /// the side that DialogUpdata slides toward targetHeadX.
    /// </summary>
    private const int aside = 0;
    private const int dialogingLeft = 1;
    private const int dialogingRight = 2;
    private int dialoging;
    private const float changeColorTime = 0.2f;
    /// <summary>
    /// The speaker's portrait is tweened to white and the listener's to gray.
    /// </summary>
    private Color gray = Color.gray;
    private Color white = Color.white;
    /// <summary>
    /// ============================================
    /// </summary>

    /// <summary>
    /// 设置上一个指向
    /// </summary>
    public AnchorPoint SetLastPoint
    {
        // Write-only; DialogHeadActivation compares it with the speaker's side when one portrait
        // stays on screen.
        set { LastPoint = value; }
    }

    /// <summary>
    /// 设置最后一组头像
    /// </summary>
    public void SetLastShowHeads()
    {
        // Assigns the list reference, so Last and Current are the same list until the next
        // DialogHeadActivation replaces CurrentShowHeads.
        LastShowHeads = CurrentShowHeads;
        LastHead = CurrentHead;
    }

    /// <summary>
    /// 启用人物图文对话
    /// </summary>
    /// <param name="head">人物</param>
    /// <param name="show">显示还是隐藏</param>
    public bool DialogHeadActivation(DialogHeadType head, AnchorPoint point, List<DialogHeadType> ShowHeads, bool isShow = true)
    {
        // In the braleria_ME version, AngryMT is folded into MT for the speaker and for every
        // entry of ShowHeads. The caller's list is changed in place, and CurrentShowHeads keeps a
        // reference to that same list.
        if (EventMenuVersionTag == EventMenuVersion.braleria_ME)
        {
            head = head == DialogHeadType.AngryMT ? DialogHeadType.MT : head;
            for (int i = 0; i < ShowHeads.Count; i++)
            {
                if (ShowHeads[i] == DialogHeadType.AngryMT)
                {
                    ShowHeads[i] = DialogHeadType.MT;
                }
            }
        }

        //=============================================
        CurrentShowHeads = ShowHeads;
        // Same count is only the first test; the loops below also compare entries in order.
        bool HeadsOk = LastShowHeads.Count == CurrentShowHeads.Count;
        //只进行显示的判定
        //=============================================
        if (!isShow)
        {
            #region 当前显示效果未完成时

            // Query mode (isShow false): returns whether the speaker's portrait has reached its
            // rest spot. It returns false at once when the portrait set differs from the last one.
            if (HeadsOk)
            {
                for (int i = 0; i < CurrentShowHeads.Count; i++)
                {
                    if (CurrentShowHeads[i] != LastShowHeads[i])
                    {
                        HeadsOk = false;
                    }
                }
            }
            #endregion
            if (!HeadsOk)
            {
                return false;
            }

            // An enum value n uses DialogHeads[n - 1]. Unity's Vector3 == allows a tiny tolerance,
            // so a portrait clamped to its target counts as arrived.
            switch (head)
            {
                case DialogHeadType.MT:
                case DialogHeadType.AngryMT:
                    if (point == AnchorPoint.Left)
                    { return DialogHeads[(int)head - 1].transform.localPosition == MTPosLeft; }
                    else
                    { return DialogHeads[(int)head - 1].transform.localPosition == MTPosRight; }
                case DialogHeadType.Bad:
                    if (point == AnchorPoint.Left)
                    {
                        return DialogHeads[(int)head - 1].transform.localPosition == BadPosLeft;
                    }
                    else
                    { return DialogHeads[(int)head - 1].transform.localPosition == BadPosRight; }
                case DialogHeadType.VillagerCry:
                case DialogHeadType.Villager:
                    if (point == AnchorPoint.Left)
                    {
                        return DialogHeads[(int)head - 1].transform.localPosition == VillagerPosLeft;
                    }
                    else
                    {
                        return DialogHeads[(int)head - 1].transform.localPosition == VillagerPosRight;
                    }
                case DialogHeadType.Mage:
                case DialogHeadType.AngryMage:
                    if (point == AnchorPoint.Left)
                    {
                        return DialogHeads[(int)head - 1].transform.localPosition == MagePosLeft;
                    }
                    else
                    {
                        return DialogHeads[(int)head - 1].transform.localPosition == MagePosRight;
                    }
                // With no speaker there is nothing to wait for, so the query reports done.
                case DialogHeadType.None:
                case DialogHeadType.Nobady:
                    return true;
                default:
                    return true;
            }
        }
        //=============================================
        CurrentHead = head;

        //开始显示时
        fastChangeColor = false;
        // Instant colouring only on a new dialog, and only when at least two portraits are shown;
        // the next check drops it for fewer.
        fastChangeColor = IsNewDialog;

        #region 只判定是否可以开始下一个


        HeadsOk = LastShowHeads.Count == CurrentShowHeads.Count;

        if (fastChangeColor && ShowHeads.Count < 2)
        {
            fastChangeColor = false;
        }


        // Show mode recomputes the same match as query mode: same count and same heads in the same
        // order.
        if (HeadsOk)
        {
            for (int i = 0; i < CurrentShowHeads.Count; i++)
            {
                if (CurrentShowHeads[i] != LastShowHeads[i])
                {
                    HeadsOk = false;
                }
            }
        }
        #endregion
        // A new dialog clears every slot and queued head. If the portrait set changed, both x
        // positions go back off-screen so the portraits slide in again; an unchanged set keeps its
        // positions.
        if (IsNewDialog)
        {
            #region 如果是新的

            LeftHead = DialogHeadType.None;
            RightHead = DialogHeadType.None;
            LeftNextHead = DialogHeadType.None;
            RightNextHead = DialogHeadType.None;


            if (!HeadsOk)
            {
                leftHeadX = initLeftHeadX;
                rightHeadX = initRightHeadX;
            }


            // Cleared so later calls in the same dialog take the path that queues swaps.
            IsNewDialog = false;

            #endregion
        }
        else
        {
            #region 如果不是新的

            //对主播报的地方进行判定
            if (!HeadsOk)
            {
                //当到最后一个的时候先行移动
                if (LastShowHeads.Count > CurrentShowHeads.Count)
                {
                    //如果进去头头一样，判定说谁是这个人，将下一个设置为空
                    if (CurrentShowHeads[0] == head)
                    {
                        // The set shrank and the speaker is the first remaining head: the opposite
                        // side is queued to Nobady and slides out. For example, last [Mage,
                        // Villager], now [Mage], Mage on the left: the right portrait leaves
                        // toward 770.
                        if (point == AnchorPoint.Left)
                        {
                            RightNextHead = DialogHeadType.Nobady;
                        }
                        else
                        {
                            LeftNextHead = DialogHeadType.Nobady;
                        }
                    }
                }
                else if (LastShowHeads.Count == CurrentShowHeads.Count
                    && CurrentShowHeads.Count == 1)
                {
                    // One portrait on screen but a different one. On the same side as last time,
                    // the opposite side is cleared and the new head is queued to replace the
                    // current one after it slides out; on the other side, the opposite slot is
                    // cleared.
                    if (LastPoint == point)
                    {
                        if (point == AnchorPoint.Left)
                        {
                            RightNextHead = DialogHeadType.Nobady;
                            LeftNextHead = head;
                        }
                        else if (point == AnchorPoint.Right)
                        {
                            LeftNextHead = DialogHeadType.Nobady;
                            RightNextHead = head;
                        }
                    }
                    else if (point == AnchorPoint.Left)
                    {
                        RightNextHead = DialogHeadType.Nobady;
                    }
                    else
                    {
                        LeftNextHead = DialogHeadType.Nobady;
                    }
                }
            }



            #endregion
        }


        // No speaker means narration; no slot is assigned below.
        if (head == DialogHeadType.None)
        {
            dialoging = aside;
        }
        else
        {
            #region 对说话的主角进行判定
            // The speaker goes on the side named by point and every other listed head on the
            // opposite side. A slot already holding a different head gets the new one queued as
            // next. For example, speaker Mage on the left, ShowHeads [Mage, Bad], LeftHead None,
            // RightHead Villager: LeftHead becomes Mage and RightNextHead becomes Bad.
            for (int i = 0; i < ShowHeads.Count; i++)
            {
                if (point == AnchorPoint.Left)
                {
                    if (head == ShowHeads[i])
                    {
                        // Nobady and None both count as an empty slot here.
                        if (LeftHead == DialogHeadType.Nobady || LeftHead == DialogHeadType.None || LeftHead == ShowHeads[i])
                        {
                            LeftHead = ShowHeads[i];
                        }
                        else
                        {
                            LeftNextHead = ShowHeads[i];
                        }
                    }
                    else
                    {
                        if (RightHead == DialogHeadType.Nobady || RightHead == DialogHeadType.None || RightHead == ShowHeads[i])
                        {
                            RightHead = ShowHeads[i];
                        }
                        else
                        {
                            RightNextHead = ShowHeads[i];
                        }
                    }
                }
                else if (point == AnchorPoint.Right)
                {
                    if (head == ShowHeads[i])
                    {
                        if (RightHead == DialogHeadType.Nobady || RightHead == DialogHeadType.None || RightHead == ShowHeads[i])
                        {
                            RightHead = ShowHeads[i];
                        }
                        else
                        {
                            RightNextHead = ShowHeads[i];
                        }
                    }
                    else
                    {
                        if (LeftHead == DialogHeadType.Nobady || LeftHead == DialogHeadType.None || LeftHead == ShowHeads[i])
                        {
                            LeftHead = ShowHeads[i];
                        }
                        else
                        {
                            LeftNextHead = ShowHeads[i];
                        }
                    }
                }
            }
            #endregion
        }

        // The portrait index comes from the slot just filled, not from head itself, so it is the
        // head now shown on the speaker's side.
        int humanIndex = point == AnchorPoint.Left ? (int)LeftHead - 1 : (int)RightHead - 1;

        // -1 matches no index, so no portrait is picked as speaker during narration.
        if (head == DialogHeadType.None)
        {
            humanIndex = -1;
        }

        // Each portrait is either the speaker (prepared and set moving), the listener opposite
        // (shown gray), or, during narration, a gray bystander. Anything else is hidden.
        for (int i = 0; i < DialogHeads.Length; i++)
        {
            // Starts the slide that DialogUpdata carries on frame by frame.
            if (i == humanIndex)
            {
                SetDialogHead(head, point);
                headMove = true;
            }

            else if (point == AnchorPoint.Left
                    && RightHead != DialogHeadType.None
                    && i == (int)RightHead - 1)
            {
                // The listener stays visible but fades to gray while the left side speaks; the
                // next branch does the same for the right.
                NGUITools.SetActive(DialogHeads[(int)RightHead - 1], true);
                SetHeadColor(DialogHeads[(int)RightHead - 1], gray);
            }
            else if (point == AnchorPoint.Right
                    && LeftHead != DialogHeadType.None
                    && i == (int)LeftHead - 1)
            {
                NGUITools.SetActive(DialogHeads[(int)LeftHead - 1], true);
                SetHeadColor(DialogHeads[(int)LeftHead - 1], gray);
            }
            else
            {

                // During narration both seated portraits stay visible in gray, unless the first
                // listed head is None.
                if (head == DialogHeadType.None && (
                    ( RightHead != DialogHeadType.None && i == (int)RightHead - 1)
                    ||
                    (LeftHead != DialogHeadType.None && i == (int)LeftHead - 1)))
                {
                    // The first listed head must not be None for bystanders to stay visible, so
                    // the list needs at least one entry on this path.
                    if (ShowHeads[0] != DialogHeadType.None)
                    {
                        if (RightHead != DialogHeadType.None && i == (int)RightHead - 1)
                        {
                            NGUITools.SetActive(DialogHeads[(int)RightHead - 1], true);
                            SetHeadColor(DialogHeads[(int)RightHead - 1], gray);
                            continue;
                        }
                        if (LeftHead != DialogHeadType.None && i == (int)LeftHead - 1)
                        {
                            NGUITools.SetActive(DialogHeads[(int)LeftHead - 1], true);
                            SetHeadColor(DialogHeads[(int)LeftHead - 1], gray);
                            continue;
                        }


                    }

                }
                // In the braleria_ME version, slot 1 is never hidden while MT is on either side,
                // so that portrait stays as it is.
                if (EventMenuVersionTag == EventMenuVersion.braleria_ME &&
                    (LeftHead == DialogHeadType.MT || RightHead == DialogHeadType.MT) &&
                     i == 1)
                {
                    continue;
                }        
                // Hides every portrait not picked above, except the braleria_ME slot-1 exception.
                NGUITools.SetActive(DialogHeads[i], false);
            }
        }
        // Show mode always returns false; only query mode gives a meaningful answer.
        return false;
    }

    /// <summary>
    /// The portrait that shows is the one in the slot on point's side; head only has to be a real
    /// character for anything to happen.
    /// </summary>
    public void SetDialogHead(DialogHeadType head, AnchorPoint point)
    {
        // Nobady and None return at once, which is how a slot emptied by a slide-out stays blank.
        if (head == DialogHeadType.None || head == DialogHeadType.Nobady)
        {
            return;
        }
        // The slot for point must hold a real head, because its value minus one indexes
        // DialogHeads.
        int index = point == AnchorPoint.Left ? (int)LeftHead - 1 : (int)RightHead - 1;
        NGUITools.SetActive(DialogHeads[index], true);
        switch (point)
        {
            case AnchorPoint.Left:
                dialoging = dialogingLeft;
                break;
            case AnchorPoint.Right:
                dialoging = dialogingRight;
                break;
        }

        // head is rebuilt from the slot index, so the rest position follows the seated portrait
        // even if the argument differs.
        head = (DialogHeadType)index + 1;

        switch (head)
        {
            case DialogHeadType.MT:
            case DialogHeadType.AngryMT:
                targetHeadY = MTPosLeft.y;
                if (point == AnchorPoint.Left)
                {
                    targetHeadX = MTPosLeft.x;
                }
                else
                {
                    targetHeadX = MTPosRight.x;
                }
                break;
            case DialogHeadType.Bad:
                targetHeadY = BadPosLeft.y;
                if (point == AnchorPoint.Left)
                {
                    targetHeadX = BadPosLeft.x;
                }
                else
                {
                    targetHeadX = BadPosRight.x;
                }
                break;
            case DialogHeadType.VillagerCry:
            case DialogHeadType.Villager:
                targetHeadY = VillagerPosLeft.y;
                if (point == AnchorPoint.Left)
                {
                    targetHeadX = VillagerPosLeft.x;
                }
                else
                {
                    targetHeadX = VillagerPosRight.x;
                }
                break;
            case DialogHeadType.Mage:
            case DialogHeadType.AngryMage:
                targetHeadY = MagePosLeft.y;
                if (point == AnchorPoint.Left)
                {
                    targetHeadX = MagePosLeft.x;
                }
                else
                {
                    targetHeadX = MagePosRight.x;
                }
                break;
        }

        // The portrait starts at the side's current animated x with its target y and turns white;
        // DialogUpdata then slides it to targetHeadX. For example, a new left Mage starts at
        // (-700, 102, -150) and heads for -340.
        switch (dialoging)
        {
            case dialogingLeft:
                if (LeftHead != DialogHeadType.None)
                {
                    // Every portrait shares MTPosLeft.z, so all sit at z -150.
                    DialogHeads[(int)LeftHead - 1].transform.localPosition = new Vector3(leftHeadX, targetHeadY, MTPosLeft.z);
                    DialogHeads[(int)LeftHead - 1].SetActive(true);
                    SetHeadColor(DialogHeads[(int)LeftHead - 1], white);
                }
                break;
            case dialogingRight:
                if (RightHead != DialogHeadType.None)
                {
                    DialogHeads[(int)RightHead - 1].transform.localPosition = new Vector3(rightHeadX, targetHeadY, MTPosLeft.z);
                    DialogHeads[(int)RightHead - 1].SetActive(true);
                    SetHeadColor(DialogHeads[(int)RightHead - 1], white);
                }
                break;
        }
    }

    /// <summary>
    /// Each frame moves portraits by 500 × deltaTime, about 8 units at 60 frames per second, and
    /// clears headMove once nothing moved in a frame.
    /// </summary>
    private void DialogUpdata()
    {
        if (headMove)
        {
            bool isOver = true;

            // The speaker slides in only when its side has nothing queued; the left moves right,
            // and its x is clamped at the target so it can't overshoot.
            if (LeftHead != DialogHeadType.None && dialoging == dialogingLeft
                && LeftNextHead == DialogHeadType.None)
            {
                if (leftHeadX != targetHeadX)
                {
                    isOver = false;
                    leftHeadX += headSpeed * Time.deltaTime;
                    if (leftHeadX >= targetHeadX)
                    {
                        leftHeadX = targetHeadX;
                    }
                    if ((int)LeftHead - 1 >= 0)
                    {
                        DialogHeads[(int)LeftHead - 1].transform.localPosition = new Vector3(leftHeadX, targetHeadY, MTPosLeft.z);
                    }
                }
            }
            // Mirror of the left side: the right portrait moves left and is clamped at its target.
            if (RightHead != DialogHeadType.None && dialoging == dialogingRight
                && RightNextHead == DialogHeadType.None)
            {
                if (rightHeadX != targetHeadX)
                {
                    isOver = false;
                    rightHeadX -= headSpeed * Time.deltaTime;
                    if (rightHeadX <= targetHeadX)
                    {
                        rightHeadX = targetHeadX;
                    }
                    DialogHeads[(int)RightHead - 1].transform.localPosition = new Vector3(rightHeadX, targetHeadY, MTPosLeft.z);
                }
            }

            // A queued head first pushes the current left portrait out to -700. There the next
            // head takes the slot and SetDialogHead places it for sliding in on later frames; a
            // queued Nobady leaves the slot blank.
            if (LeftNextHead != DialogHeadType.None)
            {
                isOver = false;
                leftHeadX -= headSpeed * Time.deltaTime;
                if (leftHeadX <= initLeftHeadX)
                {
                    leftHeadX = initLeftHeadX;
                    DialogHeadType preHead = LeftNextHead;
                    LeftHead = LeftNextHead;
                    LeftNextHead = DialogHeadType.None;
                    SetDialogHead(preHead, AnchorPoint.Left);
                }
                // Moves the outgoing portrait with its own y, because targetHeadY may already
                // belong to the other side.
                if (LeftHead != DialogHeadType.Nobady && LeftHead != DialogHeadType.None)
                {
                    DialogHeads[(int)LeftHead - 1].transform.localPosition = new Vector3(leftHeadX, GetHeadY(LeftHead), MTPosLeft.z);
                }
            }
            // Mirror for the right side: the current portrait slides out to 770 before the queued
            // head moves in.
            if (RightNextHead != DialogHeadType.None)
            {
                isOver = false;
                rightHeadX += headSpeed * Time.deltaTime;
                if (rightHeadX >= initRightHeadX)
                {
                    rightHeadX = initRightHeadX;
                    DialogHeadType preHead = RightNextHead;
                    RightHead = RightNextHead;
                    RightNextHead = DialogHeadType.None;
                    SetDialogHead(preHead, AnchorPoint.Right);
                }
                if (RightHead != DialogHeadType.Nobady && RightHead != DialogHeadType.None)
                {
                    DialogHeads[(int)RightHead - 1].transform.localPosition = new Vector3(rightHeadX, GetHeadY(RightHead), MTPosLeft.z);
                }
            }
            // Ends the animation only after a frame in which neither side moved or had anything
            // queued.
            if (isOver)
            {
                headMove = false;
            }
        }
    }

    /// <summary>
    /// Rest y for a portrait; None, Nobady and any unlisted value fall back to the Mage height.
    /// </summary>
    private float GetHeadY(DialogHeadType head)
    {
        switch (head)
        {
            case DialogHeadType.MT:
            case DialogHeadType.AngryMT:
                return MTPosLeft.y;
            case DialogHeadType.Bad:
                return BadPosLeft.y;
            case DialogHeadType.VillagerCry:
            case DialogHeadType.Villager:
                return VillagerPosLeft.y;
            case DialogHeadType.Mage:
            case DialogHeadType.AngryMage:
                return MagePosLeft.y;
            // A slot blank during a slide-out still gets a defined y.
            case DialogHeadType.None:
            case DialogHeadType.Nobady:
                return MagePosLeft.y;
            default:
                return MagePosLeft.y;
        }
    }

    /// <summary>
    /// 移动结束的时候，进行判定
    /// </summary>
    public void MoveFinish()
    {
        // Jumps the running animation to its end: pending slide-outs finish at once, and the
        // speaker snaps to its rest x.
        if (headMove)
        {
            // The outgoing left portrait goes straight to -700. Nobady empties the slot; any other
            // queued head is seated through SetDialogHead.
            if (LeftNextHead != DialogHeadType.None)
            {
                //在移动结束的时候，消除最后一个显示
                if (LeftHead != DialogHeadType.None)
                {
                    DialogHeads[(int)LeftHead - 1].transform.localPosition = new Vector3(initLeftHeadX, targetHeadY, MTPosLeft.z);
                }
                // This branch decides between emptying the slot and seating the queued head.
                if (LeftNextHead == DialogHeadType.Nobady)
                {
                    LeftHead = DialogHeadType.None;
                }
                else
                {
                    LeftHead = LeftNextHead;
                    SetDialogHead(LeftHead, AnchorPoint.Left);
                }
            }
            if (RightNextHead != DialogHeadType.None)
            {
                //在移动结束的时候，消除最后一个显示
                if (RightHead != DialogHeadType.None)
                {
                    DialogHeads[(int)RightHead - 1].transform.localPosition = new Vector3(initRightHeadX, targetHeadY, MTPosLeft.z);
                }
                if (RightNextHead == DialogHeadType.Nobady)
                {
                    RightHead = DialogHeadType.None;
                }
                else
                {
                    RightHead = RightNextHead;
                    SetDialogHead(RightHead, AnchorPoint.Right);
                }
            }

            // targetHeadX holds the target from the last SetDialogHead call, so the snap uses the
            // speaking side's target.
            if (LeftHead != DialogHeadType.None && dialoging == dialogingLeft)
            {
                leftHeadX = targetHeadX;
                DialogHeads[(int)LeftHead - 1].transform.localPosition = new Vector3(leftHeadX, targetHeadY, MTPosLeft.z);
            }
            if (RightHead != DialogHeadType.None && dialoging == dialogingRight)
            {
                rightHeadX = targetHeadX;
                DialogHeads[(int)RightHead - 1].transform.localPosition = new Vector3(rightHeadX, targetHeadY, MTPosLeft.z);
            }

            // Cleared here so GetHeadMoveFinish reports done and DialogUpdata stops.
            headMove = false;
        }
    }

    /// <summary>
    /// 头像是否移动结束
    /// </summary>
    public bool GetHeadMoveFinish
    {
        // true while no portrait slide is running, both after DialogUpdata ends it and after
        // MoveFinish.
        get { return !headMove; }
    }


    /// <summary>
    /// 头像变色
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="color"></param>
    /// <param name="time"></param>
    private void SetHeadColor(GameObject obj, Color color, float time = 0.2f)
    {
        // Tweens each direct child of the portrait to the colour, not the root object itself. Time
        // defaults to 0.2 s and is forced to 0 while fastChangeColor is set.
        if (fastChangeColor)
        {
            time = 0;
        }
        // A portrait with no children gets no colour change.
        foreach (Transform trans in obj.transform)
        {
            TweenColor.Begin(trans.gameObject, time, color);
        }
    }



    #endregion



}
