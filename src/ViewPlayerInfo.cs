/*
 * Shows the player's profile screen: the name, the level, the experience text and bar, and an
 * achievement list that is rebuilt on every refresh. Init links the rename button to the login
 * manager's rename view and registers tip events. The button's clicks start disabled, and OpenView
 * hides the button before playing the open animation. A listener on the UI channel re-reads the
 * player role whenever an onChangePlayerInfo message arrives. The achievement panel is switched
 * off while the opening animation plays and switched back on when it ends.
 */
using UnityEngine;

[AddComponentMenu("UI/Views/ViewPlayerInfo")]
class ViewPlayerInfo : ViewBase
{
    public ItemButton btnChangeName;
    public UILabel LabelLevel;
    public UILabel LabelExp;
    public UISlider SliderExp;
    public UILabel LabelName;
    public PanelAchievementList panelAchievementList;
    private bool _canChangeName = false;
    protected override void Init()
    {
        base.Init();
        RegiestTipEvent();
        btnChangeName.SetBtnCallback(0, ChangeName);
        // Clicks start disabled because _canChangeName is initialised to false.
        btnChangeName.SetClickEnable(_canChangeName);
    }

    void ChangeName(int idx)
    {
        LoginManager.Instance.OpenChangeNameView();
    }

    public void OpenView()
    {
        btnChangeName.gameObject.SetActive(false);
        ActiveAnim();
    }

    public override void RefreshView()
    {
        base.RefreshView();

        panelAchievementList.Active();
        panelAchievementList.RefreshItemsByData();
        RefreshPlayerInfo();
    }

    private void RefreshPlayerInfo()
    {
        LabelName.text = Level.Instance.PlayerRole.NickName;
        LabelLevel.text = Level.Instance.PlayerRole.PlayerLevel.ToString();
        LabelExp.text = string.Format("{0}/{1}",
            Level.Instance.PlayerRole.PlayerExp,
            Level.Instance.PlayerRole.PlayerCurMaxExp);

        // The maximum is cast to float, so the division gives a fraction instead of an integer
        // quotient; for example, 30 of 120 sets the bar to 0.25. Clamp keeps the slider within
        // 0..1 if the experience is above the maximum or below zero.
        SliderExp.sliderValue = Mathf.Clamp(
            Level.Instance.PlayerRole.PlayerExp / (float)Level.Instance.PlayerRole.PlayerCurMaxExp, 0, 1);
    }

    protected override void RegisterLister()
    {
        MsgCenter.GUICenter.AddListener(OnUIMsg, MsgInternalDefine.UI);
    }

    protected override void UnRegisterLister()
    {
        MsgCenter.GUICenter.RemoveListener(OnUIMsg, MsgInternalDefine.UI);
    }

    private void OnUIMsg(MsgBase msg)
    {
        // Unity's overloaded == treats a destroyed component as null, so a message that arrives
        // after the view's object is destroyed is ignored.
        if (this == null)
           return;

        MsgUI uiMsg = msg as MsgUI;
        if (uiMsg != null)
        {
            switch (uiMsg.msgType)
            {
                case MsgUIDefine.onChangePlayerInfo:
                    RefreshPlayerInfo();
                    break;
            }
        }
    }

    private void RegiestTipEvent()
    {
        EventButton eventButton = null;
        if (btnChangeName != null)
        {
            // GetBtnComponent adds an EventButton when the button lacks one, so both registrations
            // always have a component to call.
            eventButton = GetBtnComponent(btnChangeName);
            eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnChangeName);
        }

        if (btnClose != null)
        {
            eventButton = GetBtnComponent(btnClose);
            eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnPlayerInfoClose);
        }
    }

    /// <summary>
    /// Returns the button's EventButton, adding one on first use if the object has none.
    /// </summary>
    protected EventButton GetBtnComponent(ItemButton btn)
    {
        EventButton eventButton = btn.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = btn.gameObject.AddComponent<EventButton>();
        }
        return eventButton;
    }

    /// <summary>
    /// Locking disables the achievement list's UIDraggablePanel so the list cannot be scrolled, and
    /// unlocking enables it again. The call does nothing when the list or its drag component is
    /// missing.
    /// </summary>
    public void EventLockDrag(bool islock)
    {
        if (panelAchievementList != null)
        {
            UIDraggablePanel panel = panelAchievementList.GetComponent<UIDraggablePanel>();
            if (panel != null)
            {
                panel.enabled = !islock;
            }
        }
    }

    public override void OnActiveAnimatinStart()
    {
        base.OnActiveAnimatinStart();
        panelAchievementList.EnableUiPanel(false);
    }

    public override void OnActiveAnimationFinish()
    {
        base.OnActiveAnimationFinish();
        panelAchievementList.EnableUiPanel(true);
    }
}
