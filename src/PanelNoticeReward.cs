/*
 * Lists claimable activity bonus records and, on a click, sends a claim request and opens the
 * rewards view. FillDatas rebuilds one NoticeRewardItem per record, with each callback carrying
 * its list index, and shows a placeholder label when there are none. OnButtonClick builds the
 * reward entries from the record's Bonus: a crystal count and a title name, each only when its
 * value is above zero.
 */
using System.Collections;
using UnityEngine;

internal class PanelNoticeReward : ItemBase
{
    public UIGrid ButtonTablePanel;
    public UILabel NoContentLabel;

    private int _itemIndex = 100;
    private int _currentIdx = -1;

    public void OpenView()
    {
        _currentIdx = -1;
        _itemIndex = 100;
        ButtonTablePanel.repositionNow = true;
        FillDatas();
    }

    public  void FillDatas()
    {
        RemoveButtonItems();

        for (var i = 0; i < NoticeDataManager.Instance.GetActivityBonusRecordList().Count; i++)
        {
            var item = GetComponentWithItem(i);
            item.TitleLabel.text = NoticeDataManager.Instance.GetActivityBonusRecordList()[i].Title;
            item.RewardButton.SetBtnCallback(i, OnButtonClick);
        }

        if (NoticeDataManager.Instance.GetActivityBonusRecordList().Count > 0)
        {
            NoContentLabel.gameObject.SetActive(false);
        }
        else
        {
            NoContentLabel.gameObject.SetActive(true);
        }

        ButtonTablePanel.GetComponent<UIDraggablePanel>().SetDragAmount(0.5f, 0f, false);
    }

    /// <summary>
    /// The rewards view opens right after the request is sent, without waiting for a reply;
    /// UnLocked stops the loading animation after a fixed 3 seconds.
    /// </summary>
    private void OnButtonClick(int idx)
    {
        LoadManager.Instance.PlayLoadingAnim();
        StartCoroutine(UnLocked());


        var request = (Message.CgClaimActivityBonus)Message.MessageFactory.NewMessage(Message.MessageId.CM_CLAIM_ACTIVITY_BONUS);
        request.Id = NoticeDataManager.Instance.GetActivityBonusRecordList()[idx].Id;
        request.PlayerId = MapDataCollection.PlayerId;
        NetMessageCenter.Instance.SendMessageImmediately(request);

        var viewReward = UIManager.Instance.GetViewByType(typeof(ViewRewards)) as ViewRewards;
        var data = new System.Collections.Generic.List<ItemDataBase>();
        var title = Localization.instance.Get("ACHIEVEMENT_INTERFACE_CLAIM");

        var message = NoticeDataManager.Instance.GetActivityBonusRecordList()[idx].Description;

        if (NoticeDataManager.Instance.GetActivityBonusRecordList()[idx].Bonus.Crystal > 0)
        {
            var item = new ItemQuestRewardData
            {
                Count = NoticeDataManager.Instance.GetActivityBonusRecordList()[idx].Bonus.Crystal.ToString(string.Empty),
                Icon = "Crystal",
            };
            data.Add(item);
        }

        // The title reward uses Count to carry the title's name instead of a number, and is shown
        // with the Exp icon.
        if (NoticeDataManager.Instance.GetActivityBonusRecordList()[idx].Bonus.Title > 0)
        {
            var item = new ItemQuestRewardData
            {
                Count = TitleManager.GetTitleNameByTitleId(NoticeDataManager.Instance.GetActivityBonusRecordList()[idx].Bonus.Title),
                Icon = "Exp",
            };
            data.Add(item);
        }

        viewReward.OpenView(title, message, data, true);
    }

    private IEnumerator UnLocked()
    {
        yield return new WaitForSeconds(3);
        LoadManager.Instance.StopLoadingAnim();
    }

    private NoticeRewardItem GetComponentWithItem(int idx)
    {
        var tempItem = (Instantiate(Resources.Load("ui/Notice/NoticeRewardItem")) as GameObject);
        tempItem.name = idx.ToString(string.Empty);
        tempItem.transform.parent = ButtonTablePanel.transform;
        tempItem.transform.localScale = new Vector3(1, 1, 1);
        tempItem.transform.localPosition = new Vector3(0, 0, -2);
        var bufferItem = tempItem.GetComponent<NoticeRewardItem>();
        return bufferItem;
    }

    private void RemoveButtonItems()
    {
        // Children are detached before Destroy because Destroy only takes effect at frame end, and
        // childCount would otherwise stay above zero.
        while (ButtonTablePanel.transform.childCount > 0)
        {
            foreach (Transform child in ButtonTablePanel.transform)
            {
                child.parent = null;
                Destroy(child.gameObject);
            }
        }
    }
}
