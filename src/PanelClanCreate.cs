using Message;
using UnityEngine;

/// <summary>
/// The create tab of the clan screen: a name and the clan settings. Create is offered once the
/// clan castle is rebuilt and while the player is in no clan.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanCreate")]
class PanelClanCreate : PanelClanForm
{
    public UIInput InputName;

    public void Refresh()
    {
        gameObject.SetActive(true);
        InputName.text = string.Empty;
        SetForm(string.Empty, 0, (int)ClanManager.JoinInCondation.free, 0);
        ClanManager clanManager = Level.Instance.PlayerRole.ClanManager;
        ButtonSubmit.SetClickEnable(!clanManager.HasClan() && clanManager.HasClanBuilding());
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    protected override void OnSubmit(int idx)
    {
        string clanName = InputName.text == null ? string.Empty : InputName.text.Trim();
        if (!UtilityEx.CheckClanNameValid(clanName))
        {
            return;
        }
        string description = CheckedDescription();
        if (description == null)
        {
            return;
        }
        var info = new ClanInfoMacro();
        info.ClanName = clanName;
        FillClanInfo(info, description);
        MailBoxManager.Instance.CreateClan(info);
    }
}
