/*
 * Lists notification records as buttons named by their 0-based index and shows the content of the
 * selected one. FillDatas rebuilds the buttons; for an empty list it hides the content and shows a
 * placeholder label, otherwise it reselects the remembered index or 0. OnButtonClick highlights
 * the button, marks an unread record read locally, queues its Id in NotificationReadedRecordIds
 * and refreshes the notice button before filling the content.
 */
using UnityEngine;

internal class PanelNoticeNotification : ItemBase
{
    public UIGrid ButtonGridPanel;
    public NoticeContentItem NoticeContentItem;
    public UILabel NoContentLabel;

    private int _currentIdx = -1;
    private int _currentItemNumber;
    private int _itemIndex = 100;

    /// <summary>
    /// Passing -1 keeps the previous selection; resetting _currentIdx makes OnButtonClick refill
    /// the content even for the same index.
    /// </summary>
    public void OpenView(int num = 0)
    {
        if (num != -1)
        {
            _currentItemNumber = num;
        }
        _currentIdx = -1;
        _itemIndex = 100;
        ButtonGridPanel.repositionNow = true;
        FillDatas();
    }

    public  void FillDatas()
    {
        RemoveButtonItems();
        NoticeContentItem.ClearData();

        var haveContent = NoticeDataManager.Instance.GetNotificationRecordList().Count > 0;
        NoticeContentItem.gameObject.SetActive(haveContent);
        NoContentLabel.gameObject.SetActive(!haveContent);

        if (haveContent)
        {
            for (var i = 0; i < NoticeDataManager.Instance.GetNotificationRecordList().Count; i++)
            {
                var item = GetComponentWithItem(i);
                item.Label.text = NoticeDataManager.Instance.GetNotificationRecordList()[i].ShortTitle;
                item.HotIcon.gameObject.SetActive(false);
                item.SetNewVisible(NoticeDataManager.Instance.GetNotificationRecordList()[i].Read == false);
                item.SetBtnCallback(i, OnButtonClick);
            }

            ButtonGridPanel.GetComponent<UIDraggablePanel>().SetDragAmount(0.5f, 0f, false);
            // Indexes map straight to records here, so only 0 to Count - 1 are valid; with 3
            // records a stored 3 falls back to 0.
            if (_currentItemNumber < NoticeDataManager.Instance.GetNotificationRecordList().Count)
            {
                OnButtonClick(_currentItemNumber);
            }
            else
            {
                _currentItemNumber = 0;
                OnButtonClick(_currentItemNumber);
            }
        }
        else
        {
            // With no records nothing is selected, and the next fill starts at index 0.
            _currentItemNumber = 0;
        }
    }

    private void OnButtonClick(int idx)
    {
        _currentItemNumber = idx;
        // Clicking the button already shown does nothing, though the index is still remembered.
        if (_currentIdx == idx) { return; }
        _currentIdx = idx;
        foreach (Transform child in ButtonGridPanel.transform)
        {
            var i = int.Parse(child.gameObject.name);
            child.gameObject.GetComponent<NoticeButtonItem>().Selected = i == idx;
            if (i == idx)
            {
                child.gameObject.GetComponent<NoticeButtonItem>().SetNewVisible(false);
            }
        }

        NoticeContentItem.ClearData();
        // The bounds check means an index past the end of the list only clears the content.
        if (NoticeDataManager.Instance.GetNotificationRecordList().Count > idx)
        {
            if (NoticeDataManager.Instance.GetNotificationRecordList()[idx].Read == false)
            {
                NoticeDataManager.Instance.GetNotificationRecordList()[idx].Read = true;
                NoticeDataManager.Instance.NotificationReadedRecordIds.Add(NoticeDataManager.Instance.GetNotificationRecordList()[idx].Id);
                NoticeDataManager.Instance.RefreshNoticeButton(true);
            }
            NoticeContentItem.FillData(NoticeDataManager.Instance.GetNotificationRecordList()[idx].LongTitle, NoticeDataManager.Instance.GetNotificationRecordList()[idx].Content);
        }
    }

    private NoticeButtonItem GetComponentWithItem(int idx)
    {
        var tempItem = (Instantiate(Resources.Load("ui/Notice/NoticeButtonItem")) as GameObject);
        tempItem.name = idx.ToString(string.Empty);
        tempItem.transform.parent = ButtonGridPanel.transform;
        tempItem.transform.localScale = new Vector3(1, 1, 1);
        tempItem.transform.localPosition = new Vector3(0, 0, -2);
        var bufferItem = tempItem.GetComponent<NoticeButtonItem>();
        return bufferItem;
    }

    private void RemoveButtonItems()
    {
        // Children are detached before Destroy because Destroy only takes effect at frame end, and
        // childCount would otherwise stay above zero.
        while (ButtonGridPanel.transform.childCount > 0)
        {
            foreach (Transform child in ButtonGridPanel.transform)
            {
                child.parent = null;
                Destroy(child.gameObject);
            }
        }
    }
}
