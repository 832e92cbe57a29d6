/*
 * Shows the VIP benefit and introduction panels, plus a charge button that opens the store
 * building view on its Treasure tab. OpenView can mark the view to open that same store view again
 * when it closes. The flag is cleared on close, so the store opens once per such opening.
 */
using UnityEngine;
using NGuiExternal;

[AddComponentMenu("UI/Views/ViewVipDetail")]
class ViewVipDetail : ViewBase
{
    public PanelVipBenefit vipBenefit;
    public PanelVipIntroduction vipIntroduction;
    public ItemButton BtnVipCharge;

    protected bool _closeOpenStore;

    protected override void Init()
    {
        base.Init();
        BtnVipCharge.SetBtnCallback(0, OnVipChargeClick);
        btnClose.SetBtnCallback(0, CloseView);
    }

    private void OnVipChargeClick(int idx)
    {
        // If no ViewStoreBuilding is registered with the UI manager, the click does nothing.
        ViewStoreBuilding view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
        if(view != null)
        {
            view.SetStoreType(ViewStore.StoreType.Treasure);
            view.ActiveAnim(true);
        }
    }

    public override bool IsShowBackground()
    {
        // The background is hidden only on 3:2 resolutions.
        if (ItemAdjusterBase.Is3and2Resolution())
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Both listener overrides skip the base call, so anything ViewBase registers there is not
    /// registered for this view.
    /// </summary>
    protected override void RegisterLister()
    {
    }

    protected override void UnRegisterLister()
    {
    }

    /// <summary>
    /// Callers that omit the argument get false, so closing does not reopen the store.
    /// </summary>
    public void OpenView(bool closeOpenStore = false)
    {
        _closeOpenStore = closeOpenStore;
        ActiveAnim(true);
    }

    public override void RefreshView()
    {
        base.RefreshView();
        vipBenefit.RefreshItemsByData();
        vipIntroduction.RefreshItemsByData();
    }

    protected override void CloseView(int idx)
    {
        // The base close runs first, then the store view is opened on top.
        base.CloseView(idx);

        if (_closeOpenStore)
        {
            _closeOpenStore = false;
            ViewStoreBuilding view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
            if (view != null)
            {
                view.SetStoreType(ViewStore.StoreType.Treasure);
                view.ActiveAnim(true);
            }
        }
    }
}
