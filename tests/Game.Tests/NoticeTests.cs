using UnityEngine;
using Xunit;

/// <summary>
/// J17: a new player's first day pops up the notice board with the daily login bonus; the claim button
/// claims it, the server stand-in pays the day's crystals once and the button greys.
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
            Assert.Equal(1, NoticeDataManager.Instance.ContinuousLoginRecord.CurrentDay);
            int crystals = session.Player.Info.RoleRecord.Crystal;

            session.Click("ViewNotice/PanelNoticeActivity/NoticeActiveButton");

            Assert.True(session.RunUntil(() => NoticeDataManager.Instance.ContinuousLoginRecord.Claimed), "the claim was not answered");
            Assert.True(session.Player.LoginClaimed);
            Assert.Equal(crystals + NoticeDataManager.Instance.ContinuousLoginRecord.BonusMap[1].CommonCrystal, session.Player.Info.RoleRecord.Crystal);
            session.Frames(10);
            Assert.Equal("BtnGray", GameObject.Find("ViewNotice/PanelNoticeActivity/NoticeActiveButton/background").GetComponent<UISprite>().spriteName);
        }
    }
}
