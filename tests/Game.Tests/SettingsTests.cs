using System.Linq;
using Xunit;

/// <summary>
/// J19: the settings view switches the music off and keeps it in the saved settings; the game is bound to
/// an e-mail account on the server stand-in, then switched to another bound account through the account-id
/// service, and logs in as that account's player.
/// </summary>
[Collection("Engine")]
public sealed class SettingsTests
{
    [Fact]
    public void MusicIsSwitchedOffAndAccountsAreBoundAndSwitched()
    {
        using (var session = new HomeSession())
        {
            session.CloseNoticeBoard();
            session.Click("ViewInterface/btnSettings");
            session.Click("ViewOptionMyPlaytform/ButtonMusic");
            Assert.False(Level.SettingData.MusicOn);
            Assert.False(((SettingData)RMS.Instance.LoadRecord(new SettingData())).MusicOn);

            session.Click("ViewOptionMyPlaytform/ButtonNew");
            // Each mistake in the form shows one hint: a wrong e-mail, then a short password.
            Type(session, "ViewCreateID/inputEmail", "first");
            Assert.Contains("ViewCreateID/inputEmail input \"first\"", GameHost.Show());
            session.Click("ViewCreateID/btnCreate");
            Assert.Equal(1, Hints());
            Type(session, "ViewCreateID/inputEmail", "first@example.com");
            Type(session, "ViewCreateID/inputPassword", "12");
            session.Click("ViewCreateID/btnCreate");
            Assert.Equal(1, Hints());
            Type(session, "ViewCreateID/inputPassword", "secret1");
            Type(session, "ViewCreateID/inputPasswordAgain", "secret1");
            session.Click("ViewCreateID/btnCreate");
            Assert.True(session.RunUntil(() => MapDataCollection.HasBinded), "the account was not bound");
            long firstPgid = LocalDataMap.recordAccount.Pgid;
            Assert.Equal(EnumPlatformError.NOERROR, session.Server.Store.Login("first@example.com", "secret1", out long bound));
            Assert.Equal(firstPgid, bound);

            long otherPgid = session.Server.Store.PgidOfToken("another-device", true);
            session.Server.Store.Bind("second@example.com", "secret2", otherPgid);
            session.Server.Store.Save();
            session.Click("ViewInterface/btnSettings");
            session.Click("ViewOptionMyPlaytform/ButtonLogin");
            Type(session, "ViewLogin/panelAccount/InputEmail", "second@example.com");
            Type(session, "ViewLogin/panelAccount/InputPassword", "secret2");
            session.Click("ViewLogin/panelAccount/ButtonLogin");

            Assert.True(session.RunUntil(() => LocalDataMap.recordAccount.Pgid == otherPgid && session.Player != null
                && MapDataCollection.PlayerId == session.Player.Id && UIManager.Instance != null && UIManager.Instance.IsInterFaceView(), 60),
                "the game did not log in as the other account");
            Assert.Equal("second@example.com", LocalDataMap.recordAccount.AccountName);
        }
    }

    static int Hints()
    {
        return GameHost.Show().Split('\n').Count(l => l.Contains("ScreenTextEffect(Clone) label"));
    }

    static void Type(HomeSession session, string path, string text)
    {
        Assert.Equal(string.Empty, session.Host.Execute("type " + path + " " + text));
    }
}
