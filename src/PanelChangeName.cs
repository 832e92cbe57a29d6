/*
 * Lets the player rename their role. RefreshItems binds the change button, shows the current
 * nickname and attaches tip handlers. OnChange validates the typed name, updates the local role,
 * clears the input and refreshes the panel, then sends the new name to the server.
 */
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelChangeName")]
class PanelChangeName : PanelBase
{
    public UILabel currrentName;
    public UIInput newName;
    public ItemButton btnChange;

    public void RefreshItems()
    {
        btnChange.SetBtnCallback(0, OnChange);
        currrentName.text = Level.Instance.PlayerRole.NickName;

        RegiestTipEvent();
    }

    void OnChange(int idx)
    {
        if (!UtilityEx.CheckInputNameValid(newName.text))
        {
            // An invalid name is dropped silently here: nothing is sent and the input keeps its
            // text.
            return;
        }

        Level.Instance.PlayerRole.NickName = newName.text;

        newName.text = string.Empty;
        RefreshItems();

        var req = new Message.CgChangeNickName();
        req.PlayerId = MapDataCollection.PlayerId;
        // The input was cleared above, so the name is read back from the role rather than from
        // newName.text.
        req.NickName = Level.Instance.PlayerRole.NickName;
        NetMessageCenter.Instance.SendMessageImmediately(req);
    }

    private void RegiestTipEvent()
    {
        // An existing EventButton is reused, so calling RefreshItems again after each change does
        // not stack components.
        EventButton TipCtl = btnChange.GetComponent<EventButton>();
        if (TipCtl == null)
        {
            TipCtl = btnChange.gameObject.AddComponent<EventButton>();
        }
        TipCtl.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnChange);

        TipCtl = newName.GetComponent<EventButton>();
        if (TipCtl == null)
        {
            TipCtl = newName.gameObject.AddComponent<EventButton>();
        }
        TipCtl.RegiestTipEvent(AutoGenerate.Type.TipButtonType.NewNameInput);
    }
}
