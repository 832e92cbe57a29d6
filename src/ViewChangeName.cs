using UnityEngine;

/// <summary>
/// Changes the player's nickname; the form is PanelChangeName.
/// </summary>
[AddComponentMenu("UI/Views/ViewChangeName")]
class ViewChangeName : ViewBase
{
    public PanelChangeName panelChangeName;

    public override void RefreshView()
    {
        base.RefreshView();
        panelChangeName.RefreshItems();
    }
}
