/*
 * Builds one row per achievement group from the achievement definitions and the locally saved
 * achievement records, and handles a row's claim. RefreshItemsByData groups the definitions by
 * GroupId, picks the tier each group shows and hands the rows to the PanelGrid base, which fills
 * them through FillDataByItemData. Each row carries OnClaim as its callback. OnClaim marks the
 * claim in the local data, pays the rewards through GiveReward, tells the server and then rebuilds
 * the list, so the group moves on to its next tier.
 */
using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;
using Message;
using Record;
using UnityEngine;

/// <summary>
/// The achievements, one row per group (rows are ItemAchievementInfo). A group shows its first
/// tier not yet claimed, or its last tier once every tier is claimed. Claiming pays the tier's
/// rewards, tells the server and updates the list.
/// </summary>
[AddComponentMenu("UI/Panels/PanelAchievementList")]
class PanelAchievementList : PanelGrid
{
    /// <summary>
    /// Value of CgAchievementChange.ChangeType for a claim; 1 is an unlock.
    /// </summary>
    private const byte ChangeTypeClaim = 2;

    public void RefreshItemsByData()
    {
        LocalDataMap localData = (LocalDataMap)RMS.Instance.GetRecord(RecordDataType.MapLocalData);
        // A SortedDictionary keeps the rows in ascending GroupId order, whatever order the
        // definitions come in.
        var groups = new SortedDictionary<int, List<AchievementDefine>>();
        foreach (AchievementDefine define in CharacterDefineData.Instance.Manager.AchievementDefineData.AchievementDefineList)
        {
            List<AchievementDefine> group;
            if (!groups.TryGetValue(define.GroupId, out group))
            {
                group = new List<AchievementDefine>();
                groups.Add(define.GroupId, group);
            }
            group.Add(define);
        }

        var datas = new List<ItemDataBase>();
        foreach (List<AchievementDefine> group in groups.Values)
        {
            // Sorting by CompareValue makes the shown tier the unclaimed one with the lowest
            // threshold; with thresholds 10, 50 and 100 where only 10 is claimed, the row shows
            // 50.
            group.Sort((a, b) => a.CompareValue.CompareTo(b.CompareValue));
            int unlocked = 0;
            AchievementDefine shown = null;
            RecordAchievement shownRecord = null;
            foreach (AchievementDefine define in group)
            {
                RecordAchievement record = FindRecord(localData, define.Id);
                // Every unlocked tier counts toward groupUnlockNum, whether it is claimed or not.
                if (record != null && record.Unlocked == 1)
                {
                    unlocked++;
                }
                // A tier with no saved record counts as unclaimed, so it can be the one shown.
                if (shown == null && (record == null || record.Claimed == 0))
                {
                    shown = define;
                    shownRecord = record;
                }
            }
            // Every tier is claimed, so the tier with the highest CompareValue is shown with its
            // record, and bHasClaimed comes out true.
            if (shown == null)
            {
                shown = group[group.Count - 1];
                shownRecord = FindRecord(localData, shown.Id);
            }
            // For a reached tier the progress is at least the threshold, so with CompareValue 50
            // and a stored CompleteNum of 48 the row shows 50; otherwise AchievementManager
            // computes it, and shownRecord may be null then.
            bool reached = shownRecord != null && shownRecord.Unlocked == 1;
            datas.Add(new ItemAchievementInfoData
                {
                    achievementType = shown.Id,
                    groupTotalNum = group.Count,
                    groupUnlockNum = unlocked,
                    totalNum = shown.CompareValue,
                    completeNum = reached ? Mathf.Max(shown.CompareValue, shownRecord.CompleteNum) : AchievementManager.Instance.GetCompleteNum(shown.Id, shownRecord),
                    rewordType1 = shown.RewardType1,
                    rewordType2 = shown.RewardType2,
                    reword1 = shown.RewardNum1,
                    reword2 = shown.RewardNum2,
                    unlockTitle = shown.UnlockTitleId,
                    bHasClaimed = shownRecord != null && shownRecord.Claimed == 1,
                    callback = OnClaim
                });
        }
        RefreshItemsByData(datas, true);
    }

    /// <summary>
    /// Scans the saved list for an Id equal to the type cast to short, and returns null when there
    /// is none; callers read null as neither unlocked nor claimed.
    /// </summary>
    private static RecordAchievement FindRecord(LocalDataMap localData, AchievementType id)
    {
        foreach (RecordAchievement record in localData.achievementList.dataList)
        {
            if (record.Id == (short)id)
            {
                return record;
            }
        }
        return null;
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Buttons that are not ItemAchievementInfo are skipped and left as they are.
            var item = _buttons[i] as ItemAchievementInfo;
            if (item == null) continue;
            item.Active();
            item.FillData(data[i] as ItemAchievementInfoData);
        }
    }

    private void OnClaim(int achievementType)
    {
        LocalDataMap localData = (LocalDataMap)RMS.Instance.GetRecord(RecordDataType.MapLocalData);
        // If the local data refuses the claim, nothing is paid, sent or refreshed.
        if (!localData.ClimeAchievement((short)achievementType))
        {
            return;
        }
        // A missing definition only skips the rewards; the server is still told about the claim.
        AchievementDefine define = CharacterDefineData.Instance.Manager.AchievementDefineData.GetPropertyByKeyName((AchievementType)achievementType);
        if (define != null)
        {
            GiveReward(define.RewardType1, define.RewardNum1);
            GiveReward(define.RewardType2, define.RewardNum2);
        }

        var msg = (CgAchievementChange)MessageFactory.NewMessage(MessageType.CG_ACHIEVEMENT_CHANGE);
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.Uid = achievementType;
        msg.ChangeType = ChangeTypeClaim;
        // The level is saved to the server before the claim message goes out.
        Level.Instance.LevelSave2Server();
        NetMessageCenter.Instance.SendMessageImmediately(msg);

        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onClaimAchievement));
        // Rebuilding after the claim lets the group show its next unclaimed tier.
        RefreshItemsByData();
    }

    private static void GiveReward(RewardType type, int num)
    {
        // Zero or negative amounts are skipped, and a RewardType not listed below pays nothing.
        if (num <= 0)
        {
            return;
        }
        Role role = Level.Instance.PlayerRole;
        switch (type)
        {
            case RewardType.Exp:
                role.PlayerExp += num;
                break;
            case RewardType.Gold:
                role.ResourceManager.AddGold(num);
                break;
            case RewardType.Energy:
                // Energy rewards are added as mana.
                role.ResourceManager.AddMana(num);
                break;
            case RewardType.Crystal:
                role.ResourceManager.AddCrystal(num);
                break;
        }
    }
}
