/*
 * Presents a time-limited special activity with a claim button, a go-to-store button and a live
 * countdown. Each frame, OnUpdate reads the remaining seconds and updates the countdown, closing
 * the view once no time is left; RefreshView fills the localized texts or closes in the same way.
 * Claims are sent to SpecialActivity, and the results arrive on the SpecialActivity message
 * channel. There, a removal or a successful claim closes the view, an update refreshes it and a
 * failure shows a notice.
 */
using UnityEngine;
using static LeLocalization;
using AutoGenerate.Type;

[AddComponentMenu("UI/Views/ViewSpecialActivity")]
class ViewSpecialActivity : ViewBase
{
    public ItemButton btnClaim;
    public ItemButton btnGoto;
    public UILabel Timeleft;
    public UILabel Desc;
    public UILabel Deadline;

    public override float ZPos
    {
        get
        {
            return -100;
        }
    }

    protected override void Init()
    {
        base.Init();

        btnClaim.SetBtnCallback(0, OnClaimClicked);
        btnGoto.SetBtnCallback(0, OnGotoClicked);
        btnClose.SetBtnCallback(0, CloseView);
    }

    /// <summary>
    /// Closes this popup first, then opens the store-building view switched to the Treasure store.
    /// </summary>
    private void OnGotoClicked(int idx)
    {
        CloseView(0);

        ViewStoreBuilding vsb = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
        if (vsb != null)
        {
            vsb.SetStoreType(ViewStore.StoreType.Treasure);
            vsb.ActiveAnim();
        }
    }

    /// <summary>
    /// Clicks do nothing when there is no instance or it is not available. When the activity cannot
    /// be claimed yet, a notice is shown instead of sending the claim.
    /// </summary>
    private void OnClaimClicked(int idx)
    {
        SpecialActivity sa = SpecialActivity.Instance;
        if (sa != null && sa.IsAvalible)
        {
            if (sa.CanClaim)
            {
                sa.Claim();
            }
            else
            {
                MessageBoxManager.Instance.OpenMessageBoxServerNotice(Dynamic.Get("AD_UNFINISHED"));
            }
        }
    }

    public void OpenView()
    {
        ActiveAnim(false);
    }

    public override void RefreshView()
    {
        base.RefreshView();
        SpecialActivity sa = SpecialActivity.Instance;
        // Assumes SpecialActivity.Instance is set whenever the view refreshes.
        long remainSeconds = sa.GetRemainSeconds();
        // A remaining time of zero or less means the activity has ended, so the view closes
        // instead of filling texts.
        if (remainSeconds > 0)
        {
            btnClaim.SetLabelText(Localization.instance.Get("ACHIEVEMENT_INTERFACE_CLAIM"));
            Deadline.text = string.Empty;
            Desc.text = Dynamic.Get("AD_DESCRIPTION");
            btnGoto.SetLabelText(Dynamic.Get("AD_GOTO"));           
        }
        else
        {
            CloseView(0);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // This is checked every frame, so the popup closes by itself as soon as the countdown runs
        // out, even without a Removed message.
        var remainSeconds = SpecialActivity.Instance.GetRemainSeconds();
        if (remainSeconds > 0)
        {
            Timeleft.text = SpecialActivity.GetRemainTimeStr(remainSeconds);
        }
        else
        {
            CloseView(0);
        }
    }

    protected override void RegisterLister()
    {
        base.RegisterLister();
        MsgCenter.GUICenter.AddListener(OnSpecialMsg, MsgInternalDefine.SpecialActivity);
        
    }

    private void OnSpecialMsg(MsgBase note)
    {
        // Messages of other types on this channel fall through the switch. ClaimFailed leaves the
        // view open and only shows the notice.
        MsgSpecialActivity specialActivityNote = note as MsgSpecialActivity;
        if (specialActivityNote == null)
            return;
        switch (specialActivityNote.msgType)
        {
            case SpecialActivityDefine.Removed:
                CloseView(0);
                break;
            case SpecialActivityDefine.Updated:
                RefreshView();
                break;
            case SpecialActivityDefine.ClaimSuccess:
                CloseView(0);
                break;
            case SpecialActivityDefine.ClaimFailed:
                MessageBoxManager.Instance.OpenMessageBoxServerNotice(Dynamic.Get("AD_CLAME_FAILED"));
                break;
        }
    }

    protected override void UnRegisterLister()
    {
        base.UnRegisterLister();
        MsgCenter.GUICenter.RemoveListener(OnSpecialMsg, MsgInternalDefine.SpecialActivity);
    }

    protected override void CloseView(int idx)
    {
        DeActiveAnim();
    }
}
