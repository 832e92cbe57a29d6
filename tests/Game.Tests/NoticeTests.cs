/*
 * Drives the notice screens of a player at the home base through a HomeSession. The first test
 * claims the daily login bonus and compares the server's crystals with the client's, then checks
 * that the claim button turns grey. The second test fills the server store before the program
 * starts. It then checks the server notice box, the activity tab, a single payout of an activity
 * bonus, and the special activity claim.
 */
using System;
using System.Text;
using Message;
using UnityEngine;
using Xunit;

/// <summary>
/// J17: a new player's first day pops up the notice board with the daily login bonus; the claim button
/// claims it, the server stand-in pays the day's crystals once and the button greys. What the store holds
/// (server notices, activities, activity bonuses, the special activity) reaches the player's screens.
/// </summary>
[Collection("Engine")]
public sealed class NoticeTests
{
    [Fact]
    public void DailyLoginBonusIsClaimedFromTheNoticeBoard()
    {
        using (var session = new HomeSession())
        {
            Assert.True(session.RunUntil(() => HomeSession.IsOpen(typeof(ViewNotice))), "the notice board did not pop up");
            // A new player is on day 1 of the login run, so BonusMap[1] below gives the amount
            // paid.
            Assert.Equal(1, NoticeDataManager.Instance.ContinuousLoginRecord.CurrentDay);
            // The crystal count is read from the server's record before the click, so the payout
            // can be measured.
            int crystals = session.Player.Info.RoleRecord.Crystal;

            session.Click("ViewNotice/PanelNoticeActivity/NoticeActiveButton");

            Assert.True(session.RunUntil(() => NoticeDataManager.Instance.ContinuousLoginRecord.Claimed), "the claim was not answered");
            Assert.True(session.Player.LoginClaimed);
            Assert.Equal(crystals + NoticeDataManager.Instance.ContinuousLoginRecord.BonusMap[1].CommonCrystal, session.Player.Info.RoleRecord.Crystal);
            // The frames give the button time to switch to its grey sprite after the answer.
            session.Frames(10);
            Assert.Equal("BtnGray", GameObject.Find("ViewNotice/PanelNoticeActivity/NoticeActiveButton/background").GetComponent<UISprite>().spriteName);
            Assert.Equal(session.Player.Info.RoleRecord.Crystal, Level.Instance.PlayerRole.Crystal);
        }
    }

    [Fact]
    public void StoredNoticesActivitiesAndBonusesReachThePlayer()
    {
        // The times are Unix seconds: the activity began a minute ago and ends two hours from now.
        int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        using (var session = new HomeSession(stock: store =>
        {
            store.ServerNotices.Add("Restart at ten");
            store.Activities.Add(new ActivityNoticeMacro(1, 1, now - 60, now + 7200, 1, "Ranks", "Top players", 2, false, Encoding.UTF8.GetBytes("Climb"), false));
            store.ActivityBonuses.Add(new ActivityBonusMacro(7, "Gift", "Thanks", new ActivityBonusMacro.BonusLocal(30, 0), now + 7200));
            store.SpecialActivity = new SpecialActivityData { OverTime = now + 7200, CanClaim = true, Crystal = 40 };
        }))
        {
            Assert.True(session.RunUntil(() => GameObject.Find("MessageBoxServerNotice(Clone)/message")?.GetComponent<UILabel>().text == "Restart at ten"), "no server notice");
            Assert.True(session.RunUntil(() => HomeSession.IsOpen(typeof(ViewNotice))), "the notice board did not pop up");
            session.Click("ViewNotice/PanelNoticeActivity/ButtonGridPanel/1");
            Assert.Equal("RANK_PLAYERS", GameObject.Find("ViewNotice/PanelNoticeActivity/NoticeActiveButton/label").GetComponent<UILabel>().text);
            // Less than the full 7200 s is left by the time of the click, so the remaining time
            // starts with 1 hour.
            Assert.StartsWith("1INFO_LOGINTIME_HOURS", GameObject.Find("ViewNotice/PanelNoticeActivity/RemainTimeLabel").GetComponent<UILabel>().text);
            int crystals = session.Player.Info.RoleRecord.Crystal;

            session.Click("ViewNotice/TabReward");
            session.Click("ViewNotice/PanelNoticeReward/ButtonTablePanel/0/RewardButton");
            // The claimed bonus leaves the client's list, which shows that the server answered.
            Assert.True(session.RunUntil(() => NoticeDataManager.Instance.GetActivityBonusRecordList().Count == 0), "the bonus claim was not answered");
            // A second claim of it (as from a stale screen) pays nothing.
            NetMessageCenter.Instance.SendMessageImmediately(new CgClaimActivityBonus(MapDataCollection.PlayerId, 7));
            session.Frames(30);
            // Bonus 7 is worth 30 crystals and is paid only once, even though the claim went out
            // twice.
            Assert.Equal(crystals + 30, session.Player.Info.RoleRecord.Crystal);

            session.Click("ViewRewards/btnClose");
            session.Click("ViewNotice/btnClose");
            session.Click("ViewInterface/BtnActivity");
            session.Click("PrefabViewActivity(Clone)/btnClaim");
            Assert.True(session.RunUntil(() => !SpecialActivity.Instance.IsAvalible), "the special activity claim was not answered");
            // 30 from the activity bonus plus the special activity's 40 makes 70.
            Assert.Equal(crystals + 70, Level.Instance.PlayerRole.Crystal);
        }
    }
}
