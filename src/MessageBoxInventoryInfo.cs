using UnityEngine;

/// <summary>
/// Shows one piece of equipment with its name, icon, properties and description; close hides it.
/// </summary>
[AddComponentMenu("UI/MessageBox/MessageBoxInventoryInfo")]
internal class MessageBoxInventoryInfo : MessageBoxBase
{
    public ItemInventoryInfo info;

    public ItemButton btnClose;

    protected override void Init()
    {
        base.Init();
        btnClose.SetBtnCallback(0, OnClose);
    }

    private void OnClose(int idx)
    {
        Close();
    }

    public void Open(EquipmentInfo equipment)
    {
        ActiveAnim(false, false, false);
        info.FillData(equipment);
    }

    public override MessageBoxManager.MessageBoxType BoxType
    {
        get
        {
            return MessageBoxManager.MessageBoxType.InventoryInfo;
        }
    }
}
