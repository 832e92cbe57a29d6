/*
 * Lists battle report logs in a grid and manages a floating "eye" button for visiting another
 * player. While enabled the panel listens on the UIClan channel. A PopupVisit message moves the
 * button to the given height and remembers that player. A HideVisit message hides the button after
 * a short delay, unless another popup cancels it first. Pressing the button asks BattleLogManager
 * for that player's details.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelMsgBattleLogInfo")]
class PanelMsgBattleLogInfo : PanelGrid
{
    public ItemButton ButtonEye;
    /// <summary>
    /// Cleared by each PopupVisit so that a pending delayed hide is cancelled.
    /// </summary>
    private bool _needHide = false;
    private long _visitPlayerId = 0L;

    /// <summary>
    /// The listener is added here and removed in OnDisable, so messages are only handled while the
    /// panel is active.
    /// </summary>
    private void OnEnable() 
    {
        ButtonEye.gameObject.SetActive(false);
        MsgCenter.GUICenter.AddListener(OnMsg, MsgInternalDefine.UIClan);
    }

    private void OnDisable()
    {
        ButtonEye.gameObject.SetActive(false);
        MsgCenter.GUICenter.RemoveListener(OnMsg, MsgInternalDefine.UIClan);
    }

    private void OnMsg(MsgBase msg)
    {
        // Unity's overloaded equality reports a destroyed object as null, so a message reaching a
        // destroyed panel is ignored.
        if (this == null)
        {
            return;
        }

        UIClanMsg clanMsg = msg as UIClanMsg;
        if (clanMsg != null)
        {
            switch (clanMsg.msgType)
            {
                case MsgUIClanDefine.PopupVisit:
                    if (clanMsg.msgBody is UIClanMsg.PopupVisitData)
                    {
                        UIClanMsg.PopupVisitData popData = (UIClanMsg.PopupVisitData)clanMsg.msgBody;

                        // A popup for the local player's own id leaves the button as it is.
                        if (popData.PlayerId == MapDataCollection.PlayerId)
                        {
                            return;
                        }

                        ButtonEye.gameObject.SetActive(true);
                        _visitPlayerId = popData.PlayerId;

                        // Only the y coordinate follows the popup, so the button keeps its
                        // horizontal place.
                        Vector3 viewPos = ButtonEye.transform.position;
                        viewPos.y = popData.PositionY;
                        ButtonEye.transform.position = viewPos;

                        _needHide = false;
                    }
                    break;

                case MsgUIClanDefine.HideVisit:
                    _needHide = true; 
                    StartCoroutine(DelayCloseToolbar());

                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// After 0.2 seconds the flag is checked again. If a PopupVisit arrived in the meantime the
    /// flag is false and the button stays visible.
    /// </summary>
    IEnumerator DelayCloseToolbar()
    {
        yield return new WaitForSeconds(0.2f);

        if (_needHide)
        {
            ButtonEye.gameObject.SetActive(false);
        }
    }

    private void OnVisit(int idx)
    {
        BattleLogManager.Instance.RequestGetPlayerDetails(_visitPlayerId);
    }

    /// <summary>
    /// Registers the visit callback at index 0 and resets the new-log counter to 0. The logs are
    /// then listed newest index first: for logs [L0, L1, L2] the rows read L2, L1, L0.
    /// </summary>
    public void RefreshItemsByData(List<BattleReportLog> logs)
    {
        ButtonEye.SetBtnCallback(0, OnVisit);

        if (BattleLogManager.Instance.newBattleLogNum > 0)
        {
            BattleLogManager.Instance.newBattleLogNum = 0;
        }

        List<ItemDataBase> data = new List<ItemDataBase>();

        for (int i = logs.Count - 1; i >= 0; i--)
        {
            ItemMsgBattleLogInfoData battleLogInfoData = new ItemMsgBattleLogInfoData();
            battleLogInfoData.log = logs[i];
            battleLogInfoData.parentGrid = this;
            data.Add(battleLogInfoData);
        }

        RefreshItemsByData(data, false);
    }

    public override void DeActive()
    {
        base.DeActive();
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Buttons are matched by index. Buttons of any other type are skipped.
            ItemMsgBattleLogInfo btn = _buttons[i] as ItemMsgBattleLogInfo;
            if (btn == null) continue;
            btn.FillData(data[i] as ItemMsgBattleLogInfoData);
        }
    }
}
