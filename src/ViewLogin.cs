using UnityEngine;

/// <summary>
/// Log in to an existing account with its e-mail and password, or go on to create one; the form is
/// PanelEvlevexAccount.
/// </summary>
[AddComponentMenu("UI/Views/ViewLogin")]
class ViewLogin : ViewBase
{
    public PanelEvlevexAccount panelAccount;

    public override void RefreshView()
    {
        base.RefreshView();
        panelAccount.Active();
    }
}
