// Stand-in for the game's server (not the real server): the notice board. At login it sends the daily login
// bonus (Gc851: the day of the player's run of daily logins, whether today's bonus is claimed, the bonus of
// days 1 to 7), the notifications and activities it holds (Gc701, Gc801), its server notices (Gc502), the
// activity bonuses the player has not claimed (Gc854) and the special activity (Gc859); Cg852 claims today's
// bonus, Cg856 an activity bonus, Cg861 the special activity.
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
        foreach (string notice in store.ServerNotices)
            replies.Add(new GcSimpleNotification(notice));
        replies.Add(new GcAllActivityBonusList(OpenBonuses(player).ToArray()));
        SpecialActivityData special = OpenSpecialActivity(player);
        if (special != null)
            replies.Add(new GcUpdateSpecialActivity1(special.OverTime, special.CanPopup, special.CanClaim));
    }

    /// <summary>
    /// The stored activity bonuses the player has not claimed and that are not over.
    /// </summary>
    IEnumerable<ActivityBonusMacro> OpenBonuses(PlayerData player)
    {
        return store.ActivityBonuses.Where(b => !player.ClaimedBonuses.Contains(b.Id) && b.OverTime > Now / 1000);
    }

    /// <summary>
    /// The stored special activity while it runs and the player has not claimed it, else null.
    /// </summary>
    SpecialActivityData OpenSpecialActivity(PlayerData player)
    {
        SpecialActivityData special = store.SpecialActivity;
        return special != null && !player.SpecialActivityClaimed && special.OverTime > Now / 1000 ? special : null;
    }

    /// <summary>
    /// Read marks are the player's own; the notices are the same for all.
    /// </summary>
    static int[] MarkRead(int[] read, int[] marked)
    {
        return read.Union(marked ?? new int[0]).ToArray();
    }

    /// <summary>
    /// Today's login bonus, once: the crystals go to the stored role and to the client (Gc501).
    /// </summary>
    void ClaimLoginBonus(PlayerData player, List<AbstractNetMessage> replies)
    {
        bool claimable = player.LoginDate == Today && !player.LoginClaimed;
        if (claimable)
        {
            player.LoginClaimed = true;
            PayCrystals(player, LoginDayCrystals[Math.Min(player.LoginDay, LoginDayCrystals.Length) - 1], replies);
        }
        replies.Add(new GcClaimContinuousLoginResult { Succ = claimable });
    }

    /// <summary>
    /// An open activity bonus, once: its crystals and its title (added to the player's titles, Gc177).
    /// </summary>
    void ClaimActivityBonus(PlayerData player, int id, List<AbstractNetMessage> replies)
    {
        ActivityBonusMacro bonus = OpenBonuses(player).FirstOrDefault(b => b.Id == id);
        replies.Add(new GcClaimActivityBonusResult { Id = id, Succ = bonus != null, ErrorCode = bonus != null ? 0 : 1 });
        if (bonus == null)
            return;
        player.ClaimedBonuses = player.ClaimedBonuses.Append(id).ToArray();
        PayCrystals(player, bonus.Bonus?.Crystal ?? 0, replies);
        if (bonus.Bonus?.Title > 0 && !player.Titles.Contains(bonus.Bonus.Title))
        {
            player.Titles = player.Titles.Append(bonus.Bonus.Title).ToArray();
            replies.Add(new GcTitleInfo(player.Title, player.Titles));
        }
    }

    /// <summary>
    /// The special activity, once, when its goal is met; it is over for the player then (Gc860).
    /// </summary>
    void ClaimSpecialActivity(PlayerData player, List<AbstractNetMessage> replies)
    {
        SpecialActivityData special = OpenSpecialActivity(player);
        bool claimable = special != null && special.CanClaim;
        replies.Add(new GcClaimSpecialActivity1Result { Succ = claimable });
        if (claimable)
        {
            player.SpecialActivityClaimed = true;
            PayCrystals(player, special.Crystal, replies);
        }
        if (OpenSpecialActivity(player) == null)
            replies.Add(new GcRemoveSpecialActivity1());
    }

    void PayCrystals(PlayerData player, int crystals, List<AbstractNetMessage> replies)
    {
        player.Info.RoleRecord.Crystal += crystals;
        replies.Add(new GcCrystalUpdated(player.Info.RoleRecord.Crystal));
    }
}

/// <summary>
/// The special activity as the store holds it: its end (seconds since 1970), whether the client pops it up at
/// home, whether its goal is met (the stand-in sells nothing, so the store says) and the crystals its claim pays.
/// </summary>
public sealed class SpecialActivityData
{
    public long OverTime { get; set; }
    public bool CanPopup { get; set; }
    public bool CanClaim { get; set; }
    public int Crystal { get; set; }
}
