using UnityEngine;

/// <summary>
/// The clan event list with its two popups: the list of the player's troops to donate to a
/// member who asked for help, and the log of troops a donation brought.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanMsgTable")]
class PanelClanMsgTable : PanelBase
{
    public PanelTable TabelMessage;

    public PanelClanDonateTroopList donateTroopList;

    public PanelClanDonateTroopLog DonateTroopLog;
}
