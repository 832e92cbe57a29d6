/*
 * Renders one clan event row in a table. FillData takes an ItemClanMsgInfoData and writes the
 * sender's name with title, level, localized event text and elapsed time into labels. It then
 * branches on the message's operation type to size the background, show a donation progress bar,
 * or turn the shared button into a donate or view-log action. The typed FillData is reached
 * through the ITableItemData override, and it must run before any click handler because OnDonate,
 * OnViewDonateLog and OnClick all read the stored _data. The two button handlers find the message
 * center view and switch between its donate-troop list and donate log panels, placing the opened
 * one at this row's vertical position.
 */
using System;
using System.Collections;
using UnityEngine;

[UnityEngine.AddComponentMenu("UI/Items/ItemClanMsgInfo")]
class ItemClanMsgInfo : TableItemBase
{
    public UILabel playerName;
    public UILabel playerLv;
    public UILabel clanPost;
    public UILabel clanMsg;
    public UILabel msgTime;
    public UISprite SpriteBackground;

    public ItemButton btnDonate;
    public ItemProgressBar donateProgress;
    long _clanId;
    long _playerId;
    /// <summary>
    /// Keeps the last filled message so the click handlers can read its ids, counts and troop list
    /// after FillData returns.
    /// </summary>
    private ItemClanMsgInfoData _data;
    private Bounds bounds;

    public void FillData(ItemClanMsgInfoData data)
    {
        _playerId = data.msg.SourcePlayerId;
        _data = data;
        playerName.text = TitleManager.FillPlayerNameWithTitle(data.msg.SourcePlayerName, data.msg.SourcePlayerTitle, TitleManager.FillStyle.TwoLineWithBrackets);
        playerLv.text = data.msg.SourcePlayerLevel.ToString();
        clanMsg.text = MailBoxBase.GetContentByOperationType(data.msg.OpertionType);
        // The leader badge is shown only when the sender is the current clan's manager; the label
        // text is set either way.
        bool isManager = Level.Instance.PlayerRole.ClanManager.ManagerId == _playerId;
        clanPost.gameObject.SetActive(isManager);
        clanPost.text = Localization.instance.Get("ALLIANCE_LEADER");
        // MsgTimeInServer is compared with the millisecond clock, and dividing the difference by
        // 1000 gives seconds passed: a message stamped 90,000 ms before now shows as 90 seconds
        // ago.
        msgTime.text = TimerManager.GetTimePassedDesc((TimerManager.GetMillisecondFromNow() - data.msg.MsgTimeInServer) / 1000);

        // Both donate widgets start hidden on each fill, so a reused row never keeps the button or
        // bar from a previous message; only the help-request branch and the value-8 branch turn
        // them back on.
        btnDonate.gameObject.SetActive(false);
        donateProgress.gameObject.SetActive(false);

        // Any UIPanel on the row is removed at once, before layout, so the row's widgets are drawn
        // by an enclosing panel.
        UIPanel panel = this.gameObject.GetComponent<UIPanel>();
        if (panel != null)
            GameObject.DestroyImmediate(panel);

        // Values outside the listed enum members reach the default case and throw
        // ArgumentOutOfRangeException, so the value-1 and value-8 handling below only runs for
        // known types.
        ClanMailMessageType opertionType = (ClanMailMessageType) data.msg.OpertionType;
        switch (opertionType)
        {
            case ClanMailMessageType.Chat:
                Vector3 size = SpriteBackground.transform.localScale;
                // Height grows by 20 per unit of the label's relative height, plus 30, with a
                // floor of 80: a relativeSize.y of 1 gives 50, raised to 80, while 4 gives 110.
                // The collider lets the row receive clicks.
                size.y = Mathf.Clamp(clanMsg.relativeSize.y * 20f + 30f, 80f, float.MaxValue);
                SpriteBackground.transform.localScale = size;
                NGUITools.AddWidgetCollider(this.gameObject);
                break;
            case ClanMailMessageType.Leave:
                break;

            case ClanMailMessageType.JoinIn:
                break;

            case ClanMailMessageType.RequistHelp:
                int maxCount = data.msg.MaxCount;
                int currentCount = data.msg.CurCount;
                // Other senders get a donate button only while CurCount is below MaxCount, so 7 of
                // 10 shows it and 10 of 10 hides it.
                if (_playerId == MapDataCollection.PlayerId)//自己的不显示协助按钮
                {
                    btnDonate.gameObject.SetActive(false);
                }
                else
                {
                    btnDonate.gameObject.SetActive(currentCount < maxCount);
                }
                // The callback and label are set even when the button stays hidden.
                btnDonate.SetBtnCallback(0, OnDonate);
                btnDonate.SetLabelText(Localization.instance.Get("MESSAGE_DONATE_TROOPS"));

                // The progress bar is shown for every help request, including the sender's own and
                // full ones.
                donateProgress.gameObject.SetActive(true);
                donateProgress.FillData(string.Empty, string.Empty, maxCount, currentCount, ItemProgressBar.ProgressType.Common, ItemProgressBar.TextSuffixFormat.CurrentMax);
                break;

            case ClanMailMessageType.JoinInBeinvited:
                break;

            case ClanMailMessageType.Fire:
                break;

            case ClanMailMessageType.Appoint:
                break;

            case ClanMailMessageType.DonateLog:
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
        // These checks run after the switch and can override it: value 1 repeats the background
        // resize and collider, and value 8 replaces the event text and repurposes the donate
        // button.
        if (data.msg.OpertionType == 1)
        {
            Vector3 size = SpriteBackground.transform.localScale;
            size.y = Mathf.Clamp(clanMsg.relativeSize.y * 20f + 30f, 80f, float.MaxValue);
            SpriteBackground.transform.localScale = size;
            NGUITools.AddWidgetCollider(this.gameObject);
        }
        else if (data.msg.OpertionType == 8)
        {
            int freeSpace = 0;
            // Free space is the sum of each donated troop's per-type space times its count: 3
            // troops of space 2 plus 1 troop of space 5 give 11.
            foreach (Message.AllianceTroopMacro troop in data.msg.TroopTypeList)
            {
                if (data.msg.TroopTypeList != null)
                    freeSpace += ClanManager.GetSpaceOfTroopByType(troop.Type) * troop.Num;
            }
            clanMsg.text = string.Format(Localization.instance.Get("EVENT_DONATE_DETAIL"), freeSpace, data.msg.TargetPlayerName);
            btnDonate.SetBtnCallback(0, OnViewDonateLog);
            // Unlike the help-request case, the view-log button is shown without any condition.
            btnDonate.gameObject.SetActive(true);
            btnDonate.SetLabelText(Localization.instance.Get("VIEW_DONATE_LOG"));
        }
    }

    /// <summary>
    /// Hides the donate-troop list, then shows the donate log for this message's troops at this
    /// row's y position.
    /// </summary>
    void OnViewDonateLog(int idx)
    {
        var view = UIManager.Instance.GetViewByType(typeof (ViewMsgCenter)) as ViewMsgCenter;
        if (view != null)
        {
            view.PanelClanEvent.PanelClanMsgTable.donateTroopList.OnHide();
            view.PanelClanEvent.PanelClanMsgTable.DonateTroopLog.RefreshForDonate(_data.msg.TroopTypeList, transform.position.y);
        }
    }

    /// <summary>
    /// Waits 0.2 s, then sets the background height with the same 20-per-unit plus 30 rule but
    /// without the floor of 80.
    /// </summary>
    IEnumerator DelayRefresh()
    {
        yield return new WaitForSeconds(0.2f);
        Debug.Log("clanMsg.relativeSize.y:" + clanMsg.relativeSize.y);
        Vector3 size = SpriteBackground.transform.localScale;
        size.y = clanMsg.relativeSize.y * 20 + 30;
        SpriteBackground.transform.localScale = size;
    }

    /// <summary>
    /// A data object of any other type makes the cast yield null, and the typed FillData then
    /// throws when it reads msg.
    /// </summary>
    public override void FillData(ITableItemData data)
    {
        ItemClanMsgInfoData itemData = data as ItemClanMsgInfoData;
        FillData(itemData);
    }

    /// <summary>
    /// Only the donate button is reset; labels keep their text until the next FillData.
    /// </summary>
    public override void Reset()
    {
        btnDonate.Reset();
    }

    /// <summary>
    /// Counterpart of OnViewDonateLog: hides the log and opens the donate list for the sender with
    /// the request's current and max counts, positioned at this row.
    /// </summary>
    private void OnDonate(int idx)
    {
        var view = UIManager.Instance.GetViewByType(typeof (ViewMsgCenter)) as ViewMsgCenter;
        if (view != null)
        {
            view.PanelClanEvent.PanelClanMsgTable.DonateTroopLog.OnHide();
            view.PanelClanEvent.PanelClanMsgTable.donateTroopList.RefreshForDonate(
                _data.msg.SourcePlayerId,
                _data.msg.CurCount,
                _data.msg.MaxCount,
                transform.position.y
                );
        }
    }

    /// <summary>
    /// NGUI sends OnClick to this object when its collider is hit; it asks the clan UI to show the
    /// visit popup for the sender at this row's height.
    /// </summary>
    private void OnClick()
    {
        UIClanMsg.SendUIClanMsg(MsgUIClanDefine.PopupVisit,
                                new UIClanMsg.PopupVisitData()
                                    {
                                        PlayerId = _data.msg.SourcePlayerId, 
                                        PositionY = transform.position.y
                                    });
    }

    /// <summary>
    /// Sends the message that hides the visit popup opened by OnClick.
    /// </summary>
    private void UnSelect()
    {
        UIClanMsg.SendUIClanMsg(MsgUIClanDefine.HideVisit);
    }
}
