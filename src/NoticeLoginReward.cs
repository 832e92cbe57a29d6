/*
 * Fills a seven-slot consecutive-login reward strip from a ContinuousLoginRecord. Each slot shows
 * a day number and its crystal reward, read from BonusMap keys 1 to 7. The highlighted slot is the
 * current day, capped at the number of BonusMap keys.
 */
using UnityEngine;

internal class NoticeLoginReward : MonoBehaviour
{
    public NoticeLoginRewardItem NoticeLoginRewardItem1;

    public NoticeLoginRewardItem NoticeLoginRewardItem2;

    public NoticeLoginRewardItem NoticeLoginRewardItem3;

    public NoticeLoginRewardItem NoticeLoginRewardItem4;

    public NoticeLoginRewardItem NoticeLoginRewardItem5;

    public NoticeLoginRewardItem NoticeLoginRewardItem6;

    public NoticeLoginRewardItem NoticeLoginRewardItem7;

    public UILabel DayCountLabel;

    public UILabel CurrentRewardLabel;

    public void FillData(ContinuousLoginRecord record)
    {
        int num = 1;
        // Caps the highlight at the key count. With 7 keys, CurrentDay 10 gives num 7, so slot 7
        // is highlighted; CurrentDay 3 highlights slot 3.
        if (record.CurrentDay >= record.BonusMap.Keys.Count)
        {
            num = record.BonusMap.Keys.Count;
        }
        else
        {
            num = record.CurrentDay;
        }
        NoticeLoginRewardItem1.FillData(1 == num, "1" + Localization.instance.Get("INFO_LOGINTIME_DAYS"), record.BonusMap[1].CommonCrystal.ToString(string.Empty));
        NoticeLoginRewardItem2.FillData(2 == num, "2" + Localization.instance.Get("INFO_LOGINTIME_DAYS"), record.BonusMap[2].CommonCrystal.ToString(string.Empty));
        NoticeLoginRewardItem3.FillData(3 == num, "3" + Localization.instance.Get("INFO_LOGINTIME_DAYS"), record.BonusMap[3].CommonCrystal.ToString(string.Empty));
        NoticeLoginRewardItem4.FillData(4 == num, "4" + Localization.instance.Get("INFO_LOGINTIME_DAYS"), record.BonusMap[4].CommonCrystal.ToString(string.Empty));
        NoticeLoginRewardItem5.FillData(5 == num, "5" + Localization.instance.Get("INFO_LOGINTIME_DAYS"), record.BonusMap[5].CommonCrystal.ToString(string.Empty));
        NoticeLoginRewardItem6.FillData(6 == num, "6" + Localization.instance.Get("INFO_LOGINTIME_DAYS"), record.BonusMap[6].CommonCrystal.ToString(string.Empty));
        // Only the last slot gets a "+" suffix, because it stands for day seven and every later
        // day.
        NoticeLoginRewardItem7.FillData(7 == num, "7" + Localization.instance.Get("INFO_LOGINTIME_DAYS") + "+", record.BonusMap[7].CommonCrystal.ToString(string.Empty));
        // The day count shows the uncapped CurrentDay, for example 10 while slot 7 is highlighted.
        DayCountLabel.text = record.CurrentDay + Localization.instance.Get("INFO_LOGINTIME_DAYS");
        // Past the last key, the reward label reuses day 7's reward. For example, CurrentDay 10
        // shows "X" plus BonusMap[7].CommonCrystal.
        if (record.CurrentDay >= record.BonusMap.Keys.Count)
        {
            CurrentRewardLabel.text = "X" + record.BonusMap[7].CommonCrystal;
        }
        else
        {
            CurrentRewardLabel.text = "X" + record.BonusMap[record.CurrentDay].CommonCrystal;
        }
    }
}
