/*
 * Clan editing view. RefreshView and EditReturn both bind Return, which always goes to
 * ViewClanDetails instead of using the base return. EditReturn differs only in calling RefreshEdit
 * rather than Refresh on the editor panel.
 */
using UnityEngine;

[AddComponentMenu("UI/Views/ViewClanEditor")]
class ViewClanEditor : ViewBase
{
    public PanelClanEditor panelClanEditor;

    protected override void Init()
    {
        base.Init();
    }
	
    public void OpenView()
    {
		ActiveAnim();
	}

	public override float ZPos
	{
		get { return -70; }
	}
    public void EditReturn()
    {
        base.RefreshView();
        
        panelClanEditor.RefreshEdit();

        btnReturn.SetBtnCallback(0, ReturnView);
    }

    public override void RefreshView()
    {
        base.RefreshView();

        panelClanEditor.Refresh();

        btnReturn.SetBtnCallback(0, ReturnView);
    }

    protected override void ReturnView(int idx)
    {
        UIManager.Instance.GotoView(typeof(ViewClanDetails), false);
    }
}
