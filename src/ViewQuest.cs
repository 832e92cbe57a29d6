/*
 * Runs a three-tab quest window: grown quests grouped by sort type, time-limited activity quests
 * with a detail page per quest, and an achievement list. Init creates one PanelQuestItem per
 * QuestSortType under Table, plus one list for time quests and one for the triggers of a single
 * time quest, and wires the button callbacks. OpenView and the tab buttons set _currOpenType, and
 * RefreshView(bool) shows the matching panel and rebuilds it. Quest and UI messages update the tab
 * badges, rebuild the current list or reopen the detail page of _currTimeQuest. The claim and
 * detail buttons open ViewRewards or ViewQuestDetail.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AutoGenerate.Type;
using Message;


[AddComponentMenu("UI/Views/ViewQuest")]
class ViewQuest : ViewBase
{
    /// <summary>
    /// Init passes these values as button indices and OnTabClicked casts them back. The
    /// TabIndicators entries 0 to 2 follow the same order.
    /// </summary>
    public enum OpenType
    {
        GrownQuest,
        TimeQuest,
        Achievement,
    }
    public ItemButton TabGrownQuest;
    public ItemButton TabTimeQuest;
    public ItemButton TabAchievement;
    /// <summary>
    /// Badge objects: 0 for grown quests, 1 for time quests, 2 for achievements. Each is shown when
    /// its manager reports a count above zero, so the array needs at least three entries.
    /// </summary>
    public Transform[] TabIndicators;

    public UITable Table;
    public GameObject CommonQuestPrefabs;

    /// <summary>
    /// Holds every QuestSortType value in declaration order. A value's position here is also its
    /// index into _grownQuestLists and into the per-group arrays built in RefreshCommonQuestView.
    /// </summary>
    public static readonly List<QuestSortType> QuestSortTypeArray = new List<QuestSortType>(Enum.GetValues(typeof(QuestSortType)) as QuestSortType[]);


    protected OpenType _currOpenType = OpenType.GrownQuest;
    /// <summary>
    /// _timeQuestList holds one row per time quest. _timeQuestDetailList, under _timeTriggerTable,
    /// holds the triggers of _currTimeQuest.
    /// </summary>
    protected PanelQuestItem _timeQuestList;
    protected PanelQuestItem _timeQuestDetailList;
    /// <summary>
    /// The time quest shown on the detail page. ShowTimeQuestDetail sets it, OnQuestMsg reloads it
    /// by runId, and OnUpdate reads it for the countdown.
    /// </summary>
    protected ActivityQuest _currTimeQuest;

    public Transform TimeQuestDetailRoot;
    public UILabel TimeQuestDetailTitle;
    public UILabel TimeQuestDetailDesc;
    public UILabel TimeQuestDetailTimeleft;
    public ItemButton BtnTimeQuestDetail;
    protected PanelQuestItem _panelQuestDetailList;
    public UITable _timeTriggerTable;
    public ItemButton BtnTimeQuestDetailListBack;
    public UITable _timeQuestListTable;
    public PanelAchievementList panelAchievementList;

    protected List<PanelQuestItem> _grownQuestLists = new List<PanelQuestItem>();
    protected bool[] NewIndicatorData = new bool[3];

    public void OpenView(OpenType type = OpenType.GrownQuest)
    {
        // Stores the tab for later calls to RefreshView, then sets the three badges from the
        // current counts.
        _currOpenType = type;
        ActiveAnim(true, false, false);

        TabIndicators[0].gameObject.SetActive(QuestManager.Instance.CommonQuestCompletCount > 0);
        TabIndicators[1].gameObject.SetActive(QuestManager.Instance.TimeQuestCompletCount > 0);
        TabIndicators[2].gameObject.SetActive(AchievementManager.Instance.NoClaimedAchievement > 0);

        ItemButton button;
        switch (type)
        {
            case OpenType.GrownQuest:
                button = TabGrownQuest;
                break;
            case OpenType.TimeQuest:
                button = TabTimeQuest;
                break;
            case OpenType.Achievement:
                button = TabAchievement;
                break;
            default:
                // Only reached for an int cast to OpenType outside the three declared values.
                throw new Exception("type is not invalidate" + type);
        }
        if (button != null)
        {
            var checkBox = button.gameObject.GetComponent<UICheckbox>();
            if (checkBox != null)
            {
                // Checks the chosen tab's checkbox so the tab bar shows the requested type as
                // selected.
                checkBox.isChecked = true;
            }
        }
	}

    protected override void RegisterLister()
    {
        // Each listener must be removed in UnRegisterLister with the same handler and message id,
        // or the removal does not match it.
        MsgCenter.GUICenter.AddListener(OnQuestMsg, MsgInternalDefine.Quest);
        MsgCenter.GUICenter.AddListener(OnUIMsg, MsgInternalDefine.UI);
    }

    protected override void UnRegisterLister()
    {
        MsgCenter.GUICenter.RemoveListener(OnQuestMsg, MsgInternalDefine.Quest);
        MsgCenter.GUICenter.RemoveListener(OnUIMsg, MsgInternalDefine.UI);
    }

    void OnUIMsg(MsgBase note)
    {
        MsgUI msgUI = note as MsgUI;
        // Only unlocking or claiming an achievement changes the achievement badge; other UI
        // messages are ignored.
        if (msgUI.msgType == MsgUIDefine.onUnlockAchievement || msgUI.msgType == MsgUIDefine.onClaimAchievement)
        {
            TabIndicators[2].gameObject.SetActive(AchievementManager.Instance.NoClaimedAchievement > 0);
        }
    }

    void OnQuestMsg(MsgBase note)
    {
        MsgQuest msgQuest = note as MsgQuest;
        // The grown and time badges are refreshed on every quest message, even one that is not a
        // MsgQuest.
        TabIndicators[0].gameObject.SetActive(QuestManager.Instance.CommonQuestCompletCount > 0);
        TabIndicators[1].gameObject.SetActive(QuestManager.Instance.TimeQuestCompletCount > 0);

        if (msgQuest != null)
        {
            // While the detail page is open, the quest is reloaded by runId and redrawn with true,
            // which keeps the trigger list's scroll state. If the quest is gone, _currTimeQuest
            // becomes null and the message falls through to the handling below.
            if (TimeQuestDetailRoot.gameObject.activeSelf && _currTimeQuest != null)
            {
                _currTimeQuest = QuestManager.Instance.GetActivityQuest(_currTimeQuest.runId);
                if (_currTimeQuest != null)
                {
                    ShowTimeQuestDetail(_currTimeQuest.runId, true);
                    return;
                }
            }

            // These three types rebuild the current tab without resetting scroll. The rebuild also
            // hides the detail page.
            if (msgQuest.msgType == MsgQuestDefine.UpdateQuest ||
                msgQuest.msgType == MsgQuestDefine.TargetValueChanged ||
                msgQuest.msgType == MsgQuestDefine.MissionComplete)
            {
                RefreshView(false);
            }
            else if (msgQuest.msgType == MsgQuestDefine.Claimed)
            {
                // A claim opens ViewRewards in claim mode for the claimed quest. A body that is
                // not a Quest is ignored.
                Quest quest = msgQuest.msgBody as Quest;
                if (quest != null)
                {
                    OpenViewReward(quest, true);
                }
            }
        }
    }

    protected override void Init()
    {
        // The guard stops a second call from creating another set of group panels and adding the
        // callbacks again.
        if (IsInited())
        {
            return;
        }
        base.Init();
        // Creates one grown-quest panel per sort type, in QuestSortTypeArray order. The two-digit
        // names "00", "01" and so on keep name order equal to list order for up to 100 groups.
        for (int i = 0; i < QuestSortTypeArray.Count; ++i)
        {
            GameObject go = Instantiate(CommonQuestPrefabs) as GameObject;
            go.transform.parent = Table.transform;
            go.name = i.ToString("D2");
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            PanelQuestItem quest = go.GetComponent<PanelQuestItem>();
            _grownQuestLists.Add(quest);
        }

        // Each tab passes its OpenType as the index, which OnTabClicked casts back into
        // _currOpenType.
        TabGrownQuest.SetBtnCallback((int)OpenType.GrownQuest, OnTabClicked);
        TabTimeQuest.SetBtnCallback((int)OpenType.TimeQuest, OnTabClicked);
        TabAchievement.SetBtnCallback((int)OpenType.Achievement, OnTabClicked);

        // Two more copies of the same prefab serve as the time-quest list and the trigger list.
        // Their group title info is hidden because each holds one flat list, and both get the same
        // fixed local offset.
        GameObject go1 = Instantiate(CommonQuestPrefabs) as GameObject;
        go1.transform.parent = _timeQuestListTable.transform;
        go1.transform.localScale = Vector3.one;
        go1.transform.localPosition = new Vector3(410, 11, 0);
        _timeQuestList = go1.GetComponent<PanelQuestItem>();
        _timeQuestList.SetVisibleAllTitleInfo(false);
        
        go1 = Instantiate(CommonQuestPrefabs) as GameObject;
        go1.transform.parent = _timeTriggerTable.transform;
        go1.transform.localScale = Vector3.one;
        go1.transform.localPosition = new Vector3(410, 11, 0);
        _timeQuestDetailList = go1.GetComponent<PanelQuestItem>();
        _timeQuestDetailList.SetVisibleAllTitleInfo(false);

        BtnTimeQuestDetail.SetBtnCallback(0, OnTimeQuestDetailListClick);
        BtnTimeQuestDetailListBack.SetBtnCallback(0, OnTimeQuestDetailBackClicked);

		// Registers tip events on the time-quest tab, the achievement tab and the close button.
		RegiestTipEvent();
    }

    void OnTimeQuestDetailBackClicked(int idx)
    {
        // Going back only rebuilds the current tab, because RefreshView hides TimeQuestDetailRoot
        // before anything else.
        RefreshView(false);
    }

    void OnTabClicked(int idx)
    {
        _currOpenType = (OpenType)idx;
        RefreshView(false);
    }

    public override void RefreshView()
    {
        // This parameterless override refreshes with reposition true. For grown quests that
        // expands every group and resets the scroll view. Tab clicks and messages pass false
        // instead.
        base.RefreshView();
        RefreshView(true);
    }

    public void RefreshView(bool reposition)
    {
        // The detail page is hidden first, so every refresh returns to the list view of the
        // current tab. Each case then shows its own panel and hides the other two.
        TimeQuestDetailRoot.gameObject.SetActive(false);
        switch (_currOpenType)
        {
            case OpenType.GrownQuest:
                Table.gameObject.SetActive(true);
                _timeQuestList.gameObject.SetActive(false);
                panelAchievementList.DeActive();
                RefreshCommonQuestView(reposition);
                break;
            case OpenType.TimeQuest:
                panelAchievementList.DeActive();
                Table.gameObject.SetActive(false);
                _timeQuestList.gameObject.SetActive(true);
                RefreshTimeQuestView();
                break;
            case OpenType.Achievement:
                Table.gameObject.SetActive(false);
                _timeQuestList.gameObject.SetActive(false);
                RefreshAchievementView();
                break;
        }
    }

    void RefreshAchievementView()
    {
        panelAchievementList.Active();
        panelAchievementList.RefreshItemsByData();
    }

    void RefreshTimeQuestView()
    {
        // Builds one row per time quest, in QuestManager order. Each row carries its end time in
        // seconds for the row's countdown.
        List<ActivityQuest> activityQuests = QuestManager.Instance.TimeQuests;
        _timeQuestList.SetVisibleAllTitleInfo(false);
        List<ItemDataBase> itemsData = new List<ItemDataBase>();
        for (int i = 0; i < activityQuests.Count; ++i)
        {
            ItemQuestItemData item = new ItemQuestItemData();
            ActivityQuest quest = activityQuests[i];
            item.QuestId = quest.runId;
            item.Title = quest.questTitle;
            item.FinishedStep = quest.QuestCompleteStep;
            item.TotalStep = quest.QuestTotalStep;
            item.EndTimeInSec = quest.GetEndTimeSec();
            // For a completed quest the button claims it; otherwise the button opens the trigger
            // detail page.
            if (quest.missionComplete)
            {
                item.BtnClamClickCallback = OnTimeClamClicked;
                item.BtnClamText = Localization.instance.Get("QUEST_CLAM");
            }
            else
            {
                item.BtnClamClickCallback = OnBtnTimeDetailClicked;
                item.BtnClamText = Localization.instance.Get("QUEST_TRIGGER_LIST");
            }
            itemsData.Add(item);
        }
        _timeQuestList.RefreshItemsByData(itemsData, false);
        // Asks UITable to lay out its children again after the row count changed.
        _timeQuestListTable.repositionNow = true;
    }

    void OnBtnTimeDetailClicked(long questid)
    {
        ShowTimeQuestDetail(questid);
    }

    void RefreshCommonQuestView(bool reposition = false)
    {
        // finishedCount[i] counts the quests in group i whose mission is complete; it is shown
        // after the NOT_CLAM label. itemsData[i] collects that group's rows.
        int[] finishedCount = new int[QuestSortTypeArray.Count];
        // create item datas
        List<ItemDataBase>[] itemsData = new List<ItemDataBase>[QuestSortTypeArray.Count];
        for (int i = 0; i < itemsData.Length; ++i)
        {
            itemsData[i] = new List<ItemDataBase>();
        }

        List<CommonQuest> commonQuests = QuestManager.Instance.CommonQuests;
        
        for (int i = 0; i < commonQuests.Count; ++i)
        {
            CommonQuest quest = commonQuests[i];
            // The quest's sortType is cast to QuestSortType and looked up by position. A value
            // that is not in the enum gives -1, and that quest is left out of every group.
            int index = QuestSortTypeArray.IndexOf((QuestSortType)quest.sortType);
            if (index >= 0)
            {
                ItemQuestItemData item = new ItemQuestItemData();
                item.Title = quest.questTitle;
                item.QuestId = quest.runId;
                item.TotalStep = quest.QuestTotalStep;
                item.FinishedStep = quest.QuestCompleteStep;
                if (quest.missionComplete)
                {
                    item.BtnClamClickCallback = OnCommonClamClicked;
                    item.BtnClamText = Localization.instance.Get("QUEST_CLAM");
                }
                else
                {
                    item.BtnClamClickCallback = OnCommonDetailClicked;
                    item.BtnClamText = Localization.instance.Get("QUEST_DETAIL");
                }
                // The goto callback is always set, while the claim button switches between claim
                // and detail.
                item.BtnGotoClickCallback = OnCommonGotoClicked;

                if (quest.missionComplete)
                {
                    ++finishedCount[index];
                }
                itemsData[index].Add(item);
            }
        }

        for (int i = 0; i < QuestSortTypeArray.Count; ++i)
        {
            // Each group header shows the localized sort type name and a count. With two completed
            // quests in a group, it reads the NOT_CLAM text followed by ": 2". Every group is
            // refreshed, including groups with no rows.
            _grownQuestLists[i].RefreshPanel(LeLocalization.Dynamic.Get(QuestSortTypeArray[i].ToString()), Localization.instance.Get("NOT_CLAM") + ": " + finishedCount[i].ToString());
            _grownQuestLists[i].RefreshItemsByData(itemsData[i], false);
        }

        Table.repositionNow = true;

        // When repositioning, all groups are expanded and the draggable panel's offset and clip
        // rectangle are set back to fixed values.
        if (reposition)
        {
            for (int i = 0; i < _grownQuestLists.Count; ++i)
            {
                _grownQuestLists[i].ExpandAllItems();
            }
            
            UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(Table.gameObject);
            if (drag != null)
            {
                drag.transform.localPosition = new Vector3(0, -90, 0);
                drag.panel.clipRange = new Vector4(0, -260, 820, 520);
            }
        }
    }

    void OnCommonGotoClicked(long questid)
    {
        CommonQuest quest = QuestManager.Instance.GetCommonQuest(questid);
        if (quest != null)
        {
            // Closes the window before running the first trigger's Goto. GetQuestTriggers must
            // return at least one trigger here.
            CloseView(0);
            QuestTrigger[] triggers = quest.GetQuestTriggers();
            triggers[0].Goto();
        }
    }

    void OnCommonClamClicked(long questid)
    {
        CommonQuest quest = QuestManager.Instance.GetCommonQuest(questid);
        if (quest == null)
        {
            return;
        }
        // A claimable quest calls ClaimQuest; the Claimed branch of OnQuestMsg is what opens the
        // reward view in claim mode. Otherwise the reward view opens at once in blocked mode.
        if (quest.CanClaim())
        {
            quest.ClaimQuest();
        }
        else
        {
            OpenViewReward(quest, false);
        }
    }

    /// <summary>
    /// Builds reward rows for gold, crystal, energy and each troop. A count turns red when its
    /// storage blocks the claim, and those storage names are collected in noCritionReason. When
    /// canClaim is false, that list is formatted into the QUEST_CANNOT_CLAM_REASON text.
    /// </summary>
    void OpenViewReward(Quest quest, bool canClaim)
    {
		ViewRewards viewRewards = UIManager.Instance.GetViewByType(typeof(ViewRewards)) as ViewRewards;

        // open reward view
        List<ItemDataBase> rewards = new List<ItemDataBase>();
        string reason , extraInfo;
		string noCritionReason = string.Empty;

        // Gold is checked first, so its storage name never needs a leading comma.
        if (quest.questReword.gold > 0)
        {
            ItemQuestRewardData goldData = new ItemQuestRewardData { Count = quest.questReword.gold.ToString(), Icon = "Gold" };
            if (quest.IsCanNotClaimReason(Quest.ClaimErrorReason.ERROR_GOLD_FULL))
            {
                goldData.MakeCountRed();
                noCritionReason += Localization.instance.Get("GOLDSTORAGE_NAME");
            }
            rewards.Add(goldData);
        }

        // Crystal has no full-storage check and is never marked red.
        if (quest.questReword.crystal > 0)
        {
            ItemQuestRewardData crystalData = new ItemQuestRewardData { Count = quest.questReword.crystal.ToString(), Icon = "Crystal" };
            rewards.Add(crystalData);
        }

        if (quest.questReword.energy > 0)
        {
            ItemQuestRewardData energyData = new ItemQuestRewardData { Count = quest.questReword.energy.ToString(), Icon = "Energy" };
            if (quest.IsCanNotClaimReason(Quest.ClaimErrorReason.ERROR_MANA_FULL))
            {
                energyData.MakeCountRed();
                // The names are joined with commas. If gold and mana storage are both full, the
                // text is the gold storage name, a comma, then the mana storage name.
                if (!string.IsNullOrEmpty(noCritionReason))
                {
                    noCritionReason += ",";
                }
                noCritionReason += Localization.instance.Get("MANASTORAGE_NAME");
            }
            rewards.Add(energyData);
        }

        // Entries with type 0 or below are skipped. The icon name is the TroopName enum name
        // followed by "Icon".
        foreach (QuestReword.TroopData troop in quest.questReword.troops)
        {
            if (troop.type > 0)
            {
                ItemQuestRewardData itemReward = new ItemQuestRewardData { Count = troop.num.ToString(), Icon = ((TroopName)troop.type).ToString() + "Icon" };
                if (quest.IsCanNotClaimReason(Quest.ClaimErrorReason.ERROR_SOLDIER_FULL))
                {
                    itemReward.MakeCountRed();
                }
                rewards.Add(itemReward);
            }
        }

        // The camp name is appended once after the loop, no matter how many troop rows are red.
        if (quest.IsCanNotClaimReason(Quest.ClaimErrorReason.ERROR_SOLDIER_FULL))
        {
            if (!string.IsNullOrEmpty(noCritionReason))
            {
                noCritionReason += ",";
            }
            noCritionReason += Localization.instance.Get("CAMP_NAME");
        }

        if (canClaim)
        {
            reason = Localization.instance.Get("QUEST_REWARDS");
            extraInfo = quest.questDescription;
        }
        else
        {
            reason = Localization.instance.Get("QUEST_CANNOT_CLAM_YET");
			extraInfo = string.Format(Localization.instance.Get("QUEST_CANNOT_CLAM_REASON"), noCritionReason);
        }

		viewRewards.OpenView(reason, extraInfo, rewards, canClaim);
    }

    void OnTimeClamClicked(long questid)
    {
        ActivityQuest quest = QuestManager.Instance.GetActivityQuest(questid);
        if (quest == null)
        {
            return;
        }

        // Follows the same flow as OnCommonClamClicked, but for a quest looked up among the
        // activity quests.
        if (quest.CanClaim())
        {
            quest.ClaimQuest();          
        }
        else
        {
            OpenViewReward(quest, false);
        }
    }

    /// <summary>
    /// Lists the rewards in the order gold, energy, crystal, then troops, with no red marking. Note
    /// that the variable viewRewards holds the ViewQuestDetail instance.
    /// </summary>
    void OpenViewQuestDetail(Quest quest)
    {
        QuestReword reward = quest.questReword;
        List<ItemDataBase> rewards = new List<ItemDataBase>();

        if (reward.gold > 0)
        {
            rewards.Add(new ItemQuestRewardData() { Count = reward.gold.ToString(), Icon = "Gold" });
        }

        if (reward.energy > 0)
        {
            rewards.Add(new ItemQuestRewardData() { Count = reward.energy.ToString(), Icon = "Energy" });
        }

        if (reward.crystal > 0)
        {
            rewards.Add(new ItemQuestRewardData() { Count = reward.crystal.ToString(), Icon = "Crystal" });
        }

        foreach (var troop in reward.troops)
        {
            if (troop.type > 0)
            {
                rewards.Add(new ItemQuestRewardData { Count = troop.num.ToString(), Icon = ((TroopName)troop.type).ToString() +"Icon" });
            }
        }

        ViewQuestDetail viewRewards = UIManager.Instance.GetViewByType(typeof(ViewQuestDetail)) as ViewQuestDetail;
        // For an activity quest, the description becomes the trigger titles, each followed by a
        // line break. Other quests use questDescription.
        if (quest is ActivityQuest)
        {
            QuestTrigger[] triggers = quest.GetQuestTriggers();
            string desc = string.Empty;
            for (int i = 0; i < triggers.Length; i++)
            {
                desc = desc + triggers[i].Title + "\n";
            }
            viewRewards.OpenView(quest.questTitle, desc, rewards);
        }
        else
        {
            viewRewards.OpenView(quest.questTitle, quest.questDescription, rewards);
        }
    }

    void OnCommonDetailClicked(long questid)
    {
        CommonQuest quest = QuestManager.Instance.GetCommonQuest(questid);
        if (quest == null)
        {
            return;
        }
        OpenViewQuestDetail(quest);
    }

    void OnTimeQuestDetailListClick(int idx)
    {
        // The detail page's button shows reward details for the quest currently on that page.
        if (_currTimeQuest != null)
        {
            OpenViewQuestDetail(_currTimeQuest);
        }
    }

    /// <summary>
    /// Replaces the time-quest list with a page for one quest: its title, description, countdown
    /// and one row per trigger. An unknown id leaves the view unchanged.
    /// </summary>
    void ShowTimeQuestDetail(long questid, bool recordLastPos = false)
    {
        ActivityQuest quest = QuestManager.Instance.GetActivityQuest(questid);
        if (quest == null)
        {
            return;
        }

        _currTimeQuest = quest;
        TimeQuestDetailTitle.text = _currTimeQuest.questTitle;
        TimeQuestDetailDesc.text = _currTimeQuest.questDescription;
        // Remaining seconds are the end time in seconds minus the millisecond value divided by
        // 1000 with integer division. For example, an end time of 10000 and a value of 9400500
        // give 10000 − 9400 = 600.
        TimeQuestDetailTimeleft.text = TimerManager.GetTimeLeftBySecond(_currTimeQuest.GetEndTimeSec() - TimerManager.GetMillisecondFromNow() / 1000L, 2);

        QuestTrigger[] triggers = _currTimeQuest.GetQuestTriggers();
        List<ItemDataBase> itemsData = new List<ItemDataBase>();
        for (int i = 0; i < triggers.Length; ++i)
        {
            ItemQuestItemData item = new ItemQuestItemData();
            // The trigger id is stored in QuestId so OnTimeQuestTriggerGoto receives it back.
            // Trigger rows have no claim callback.
            item.QuestId = triggers[i].id;
            item.BtnGotoClickCallback = OnTimeQuestTriggerGoto;
            item.BtnClamClickCallback = null;
            item.FinishedStep = triggers[i].CompleteNum;
            item.TotalStep = triggers[i].TargetNum;
            item.Title = triggers[i].Title;
            itemsData.Add(item);
        }

        _timeQuestList.gameObject.SetActive(false);
        TimeQuestDetailRoot.gameObject.SetActive(true);
        _timeQuestDetailList.RefreshItemsByData(itemsData, recordLastPos);

        // On a fresh opening, the spring is stopped, the table is laid out again, and the panel
        // offset and clip are set to fixed values. A refresh from OnQuestMsg passes true and skips
        // this reset.
        if (!recordLastPos)
        {
            UIDraggablePanel drag = _timeTriggerTable.transform.parent.GetComponent<UIDraggablePanel>();
            if (drag != null)
            {
                drag.DisableSpring();
                _timeTriggerTable.repositionNow = true;
                drag.transform.localPosition = new Vector3(356, -252, -1);
                drag.panel.clipRange = new Vector4(25, -75, 822, 400);
            }
        }
    }

    void OnTimeQuestTriggerGoto(long triggerid)
    {
        if (_currTimeQuest != null)
        {
            // The id arrives as a long and is narrowed to int for the trigger lookup. The window
            // closes before Goto runs.
            QuestTrigger trigger = _currTimeQuest.GetQuestTrigger((int)triggerid);
            if (trigger != null)
            {
                CloseView(0);
                trigger.Goto();
            }
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Recomputes the countdown every frame while the detail page is visible, using the same
        // formula as ShowTimeQuestDetail.
        if (TimeQuestDetailRoot.gameObject.activeSelf && _currTimeQuest != null)
        {
            TimeQuestDetailTimeleft.text = TimerManager.GetTimeLeftBySecond(_currTimeQuest.GetEndTimeSec() - TimerManager.GetMillisecondFromNow() / 1000L, 2);
        }
    }

    void RegiestTipEvent()
    {
        // For each of the three buttons, reuses an existing EventButton or adds one. btnClose is
        // inherited from ViewBase.
        EventButton eventButton = TabTimeQuest.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = TabTimeQuest.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(TipButtonType.BtnQuestMenuTimeQuest);

        eventButton = TabAchievement.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = TabAchievement.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(TipButtonType.BtnQuestMenuAchievement);

        eventButton = btnClose.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = btnClose.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(TipButtonType.BtnQuestMenuClose);
    }

	/// <summary>
	/// 解锁或锁住
	/// </summary>
	/// <param name="enable">isUnLock</param>
	/// <param name="tipButtonType">按钮类型</param>
	/// <param name="questID">任务ID</param>
	public ItemButton SetEventLockButton(bool enable, TipButtonType tipButtonType,  int questID)
	{
		// With enable true, every goto, claim and group title button is clickable. With enable
		// false, all are disabled except the goto button (and, for the receive type, the claim
		// button) of the quest matching questID, and that
		// exception does not apply to the close type. Returns that quest's goto or claim button,
		// or null when no row matches or the type is not one of the three handled here.
		ItemButton item = null;
		if(tipButtonType == TipButtonType.BtnQuestMenuBaseGoTo
			|| tipButtonType == TipButtonType.BtnQuestReceive
			|| tipButtonType == TipButtonType.BtnQuestMenuClose)
		{
			// GetComponentsInChildren without an argument skips inactive objects, so rows in
			// hidden panels keep their current click state.
			ItemQuestItem[] itemQuestItems = this.gameObject.GetComponentsInChildren<ItemQuestItem>();
			foreach(ItemQuestItem questItem in itemQuestItems)
			{
				///没有任何限制
				if(enable)
				{
					questItem.BtnGoto.SetClickEnable(enable);
                    questItem.BtnClam.SetClickEnable(enable);
				}
				else if(questItem.GetQuestID() == questID && tipButtonType != TipButtonType.BtnQuestMenuClose) //只有在新手引导时有特殊情况，为了方便就采用这样的写法
				{
					///只开启任务链的领取按钮
					questItem.BtnGoto.SetClickEnable(!enable);
                    questItem.BtnClam.SetClickEnable(tipButtonType == TipButtonType.BtnQuestReceive);
					if(tipButtonType == TipButtonType.BtnQuestMenuBaseGoTo)
					{
						item = questItem.BtnGoto;
					}
					else
					{
						item = questItem.BtnClam;
					}
				}
				else
				{
					///其他所有的按钮都关了
					questItem.BtnGoto.SetClickEnable(enable);
                    questItem.BtnClam.SetClickEnable(enable);
				}
			}
			
			// Group title buttons follow enable for all types, with no quest exception.
			PanelQuestItem[] questClassItems = this.gameObject.GetComponentsInChildren<PanelQuestItem>();
			foreach(PanelQuestItem questClassItem in questClassItems)
			{
				///特殊处理修复新手引导快捷键操作时打开与关闭任务UI时，任务链的展开与折叠引起的报错问题
				questClassItem.BtnTitle.SetClickEnable(enable);
			}
			
			//设置任务成就按钮锁定
			EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnQuestMenuAchievement,enable);
			// The achievement tab, time-quest tab and close button are switched with the same
			// enable value through EventButtonManage.
			EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnQuestMenuTimeQuest,enable);
			EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnQuestMenuClose,enable);
		}
		return item;
	}
}
