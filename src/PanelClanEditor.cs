/*
 * Both refreshes fill the form that PanelClanForm holds. OnSubmit sends the result to
 * MailBoxManager.ModifyClan and then returns to the clan details view.
 */
using Message;
using UnityEngine;

/// <summary>
/// Lets the clan manager change the clan's description, badge and join rule. Refresh starts from
/// the clan's current settings; RefreshEdit keeps what was being edited.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanEditor")]
class PanelClanEditor : PanelClanForm
{
    public UILabel ClanName;

    public void Refresh()
    {
        ClanManager clanManager = Level.Instance.PlayerRole.ClanManager;
        ClanName.text = clanManager.ClanName;
        SetForm(clanManager.Description, clanManager.ClanIconType, (int)clanManager.JoinCondation, clanManager.FameToJoin);
        // Only the clan manager can submit changes.
        ButtonSubmit.SetClickEnable(clanManager.IsPlayerBeManager());
    }

    public void RefreshEdit()
    {
        ClanName.text = Level.Instance.PlayerRole.ClanManager.ClanName;
        RefreshForm();
    }

    protected override void OnSubmit(int idx)
    {
        ClanManager clanManager = Level.Instance.PlayerRole.ClanManager;
        string description = CheckedDescription();
        // A null description means it failed the check; without clan info there is nothing to
        // edit.
        if (description == null || clanManager.clanInfoData == null)
        {
            return;
        }
        ClanInfoMacro current = clanManager.clanInfoData;
        // Copying the current info keeps the fields the form does not set, such as the id, counts,
        // fame and ranks, and FillClanInfo then writes the form's values over it.
        var info = new ClanInfoMacro(current.ClanId, current.ClanName, current.ClanIconType, current.PlayerCount, current.JoinCondation,
                                     current.FameToJoin, current.TotalFame, current.LastRank, current.CurrentRank, current.Description);
        FillClanInfo(info, description);
        MailBoxManager.Instance.ModifyClan(info);
        UIManager.Instance.GotoView(typeof(ViewClanDetails), false);
    }
}
