using UnityEngine;

/// <summary>
/// Shown on the clan tabs of the message center while the player is in no clan; the button opens
/// the clan search, once the clan castle is built.
/// </summary>
[AddComponentMenu("UI/Panels/PanelNoClanMsg")]
class PanelNoClanMsg : PanelBase
{
    public UILabel LabelTip;

    public ItemButton ButtonJoin;

    protected override void Init()
    {
        base.Init();
        ButtonJoin.SetBtnCallback(0, OnJoin);
    }

    public override void Active()
    {
        base.Active();
        bool canJoin = Level.Instance.PlayerRole.ClanManager.HasClanBuilding();
        LabelTip.text = Localization.instance.Get(canJoin ? "ALLIANCE_NO_ALLIANCE" : "ALLIANCE_NEED_REBUILD");
        ButtonJoin.gameObject.SetActive(canJoin);
    }

    private void OnJoin(int idx)
    {
        var view = UIManager.Instance.GetViewByType(typeof(ViewClanCreate)) as ViewClanCreate;
        if (view != null)
        {
            view.OpenView();
        }
    }
}
