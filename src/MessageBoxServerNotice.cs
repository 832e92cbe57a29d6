/*
 * Shows a server notice popup: the message panel scales up, an NPC figure slides in, and the whole
 * screen acts as a tap area. A tap calls MessageBoxManager.ShowNextSystemNoticeIfExist, which
 * either swaps in the next queued notice through the Text setter or closes this box. Close hides
 * the box without any canClose check.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("UI/MessageBox/MessageBoxOkCancel")]
internal class MessageBoxServerNotice : MessageBoxBase
{
    public UILabel message;

    public Transform MsgRoot;

    public Transform NpcRoot;

    public ItemButton FullScreenCollider;

    /// <summary>
    /// Write-only, so the manager can replace the text without replaying the open animation.
    /// </summary>
    public string Text
    {
        set
        {
            message.text = value;
        }
    }

    protected override void Init()
    {
        base.Init();
        FullScreenCollider.SetBtnCallback(0, OnContinueClick);
    }

    private void OnContinueClick(int idx)
    {
        MessageBoxManager.Instance.ShowNextSystemNoticeIfExist();
    }

    public override float ZPos
    {
        get
        {
            return -200f;
        }
    }

    /// <summary>
    /// Puts the box at its ZPos and starts the animation at once, then yields a single frame.
    /// </summary>
    protected override IEnumerator DelayActive(bool isPlayAnimation)
    {
        base.transform.localPosition = new Vector3(0f, 0f, ZPos);
        DoAnimation();
        yield return null;
    }

    protected override void DoAnimation()
    {
        // The message panel grows from nearly zero to full size over 0.25 seconds with ease-out.
        // The NPC rises from y -400 to -174 at a fixed x in the same time.
        TweenScale tweenScale = UITweener.Begin<TweenScale>(MsgRoot.gameObject, 0.25f);
        tweenScale.from = new Vector3(0.01f, 0.01f, 1f);
        tweenScale.to = Vector3.one;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.method = UITweener.Method.EaseOut;
        tweenScale.Play(true);
        AudioManager.Instance.PlayClip("sfx_inform_music", AudioManager.AudioType.sfx, false, false);
        TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(NpcRoot.gameObject, 0.25f);
        tweenPosition.from = new Vector3(-237f, -400f, -1f);
        tweenPosition.to = new Vector3(-237f, -174f, -1f);
        tweenPosition.style = UITweener.Style.Once;
        tweenPosition.method = UITweener.Method.EaseOut;
        tweenPosition.Play(true);
    }

    private void OnClose(int idx)
    {
        DeActiveAnim();
    }

    /// <summary>
    /// ActiveAnim runs before the text is set. The text is still in place before the tween
    /// finishes.
    /// </summary>
    public void Open(string msg)
    {
        ActiveAnim(false, true, false);
        Text = msg;
    }

    protected override bool EnableShowHideAnimation
    {
        get
        {
            return true;
        }
    }

    public override void Close()
    {
        OnClose(0);
    }

    public override MessageBoxManager.MessageBoxType BoxType
    {
        get
        {
            return MessageBoxManager.MessageBoxType.ServerNotice;
        }
    }
}
