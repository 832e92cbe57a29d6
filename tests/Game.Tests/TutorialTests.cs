using UnityEngine;
using Xunit;

/// <summary>
/// J20: a new player's tutorial (event 1 of the event table) starts in the card event's scene: the story
/// card from its prefab, then at home the dialog step's two texts, each closed with the dialog's OK button; at
/// its end the event state is saved to the server stand-in as finished, and a restart does not run it again.
/// </summary>
[Collection("Engine")]
public sealed class TutorialTests
{
    [Fact]
    public void NewPlayerPlaysTheTutorialToItsEnd()
    {
        using (var session = new HomeSession(tutorial: true))
        {
            Assert.Equal(SceneBuilder.EventScene, Application.loadedLevelName);
            Assert.True(session.RunUntil(() => GameEventViewManage.Instance.CardEventObj != null
                && GameEventViewManage.Instance.CardEventObj.SetCardEventStart), "the story card did not show");
            // show names the card to click (its art is blank); the card field's name is no object that takes a click.
            Assert.Contains("GameEventViewManage/DialogAction/Anchor_center/CardEvent(Clone) story card", GameHost.Show());
            Assert.Equal("no object GameEventViewManage/CardEventObj\n", session.Host.Execute("click GameEventViewManage/CardEventObj"));
            session.Click("GameEventViewManage/DialogAction/Anchor_center/CardEvent(Clone)");
            Assert.True(session.RunUntil(() => GameHost.Show().Contains("EVENT_DIALOG_1")), "the first dialog did not show");
            Assert.Equal(SceneBuilder.HomeScene, Application.loadedLevelName);
            session.Host.Execute("click GameEventViewManage/DialogButtonOk");
            Assert.True(session.RunUntil(() => GameHost.Show().Contains("EVENT_DIALOG_2")), "the second dialog did not show");
            // Each tap on the dialog's OK button shows the next text (a text still being typed is first shown whole).
            for (int tap = 0; tap < 8 && EventManage.Instance.GetEventRun; tap++)
            {
                session.Host.Execute("click GameEventViewManage/DialogButtonOk");
                session.Frames(30);
            }

            Assert.True(session.RunUntil(() => session.Player.Info.CurrentEvent.FinishEvent == -1), "the finished tutorial was not saved");
            Assert.False(EventManage.Instance.GetEventRun);
            Assert.Equal(1, session.Player.Info.CurrentEvent.FristPlayGame);
            Assert.Contains("[ViewInterface]", GameHost.Show());

            session.Restart();
            Assert.Equal(SceneBuilder.HomeScene, Application.loadedLevelName);
            Assert.False(EventManage.Instance.GetEventRun);
        }
    }

    [Fact]
    public void SkippedTutorialDoesNotRunAgainAfterARestart()
    {
        using (var session = new HomeSession(tutorial: true))
        {
            // `gm TestSkip` leaves the state the client's own save of a finished tutorial leaves.
            Assert.Equal("TestSkip  success\n", session.Host.Execute("gm TestSkip"));
            Assert.True(session.RunUntil(() => session.Player.Info.CurrentEvent.FinishEvent == -1), "the skip was not stored");
            session.Restart();
            Assert.Equal(SceneBuilder.HomeScene, Application.loadedLevelName);
            Assert.False(EventManage.Instance.GetEventRun);
        }
    }
}
