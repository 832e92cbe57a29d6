// Stand-in for the game's server (not the real server): the notice board. At login it sends the daily login
// bonus (Gc851: the day of the player's run of daily logins, whether today's bonus is claimed, the bonus of
// days 1 to 7) and the notifications and activities it holds (Gc701, Gc801); Cg852 claims today's bonus.
using System;
using System.Collections.Generic;
using System.Linq;
using Message;

public sealed partial class GameProtocol
{
    /// <summary>
    /// The crystals of login days 1 to 7 (day 7 pays for every later day): the server's own setting, no
    /// client table holds them. No VIP bonus, as the stand-in sells no VIP.
    /// </summary>
    static readonly int[] LoginDayCrystals = { 5, 10, 15, 20, 25, 30, 50 };

    static long Today => Now / 86400000;

    /// <summary>
    /// Counts the run of daily logins (a day missed starts it again) and adds the notice board's lists.
    /// </summary>
    void NoticesAtLogin(PlayerData player, List<AbstractNetMessage> replies)
    {
        if (player.LoginDate != Today)
        {
            player.LoginDay = player.LoginDate == Today - 1 ? player.LoginDay + 1 : 1;
            player.LoginDate = Today;
            player.LoginClaimed = false;
        }
        replies.Add(new GcContinuousLogin(player.LoginDay, player.LoginClaimed,
            LoginDayCrystals.Select((crystals, i) => new GcContinuousLogin.DayBonusLocal(i + 1, crystals, 0)).ToArray()));
        replies.Add(new GcAllNoticeList { NoticeArray = store.Notices.Select(n => new NoticeMacro(n.Id, n.OrderWeight,
            n.ShortTitle, n.LongTitle, n.Content, player.ReadNotices.Contains(n.Id))).ToArray() });
        replies.Add(new GcAllActivityNoticeList { NoticeArray = store.Activities.Select(a => new ActivityNoticeMacro(a.Id, a.OrderWeight,
            a.ActivityStartTime, a.ActivityOverTime, a.Status, a.ShortTitle, a.LongTitle, a.JumpButtonType, a.Hot, a.Content,
            player.ReadActivities.Contains(a.Id))).ToArray() });
    }

    /// <summary>
    /// Read marks are the player's own; the notices are the same for all.
    /// </summary>
    static int[] MarkRead(int[] read, int[] marked)
    {
        return read.Union(marked ?? new int[0]).ToArray();
    }

    /// <summary>
    /// Today's login bonus, once: the crystals go to the stored role (the client sees them at its next Gc104).
    /// </summary>
    void ClaimLoginBonus(PlayerData player, List<AbstractNetMessage> replies)
    {
        bool claimable = player.LoginDate == Today && !player.LoginClaimed;
        if (claimable)
        {
            player.LoginClaimed = true;
            player.Info.RoleRecord.Crystal += LoginDayCrystals[Math.Min(player.LoginDay, LoginDayCrystals.Length) - 1];
        }
        replies.Add(new GcClaimContinuousLoginResult { Succ = claimable });
    }
}
