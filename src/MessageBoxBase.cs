using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every message box that MessageBoxManager keeps. A box hides itself in Init, is shown by
/// its Open through ActiveAnim and hidden again by DeActiveAnim. The button that answers the box
/// passes its index to OnSubmit, which hides the box and hands the index to the delegate given to
/// Open. canClose gates only the closing paths of the subclasses (cancel button, Close).
/// </summary>
[AddComponentMenu("UI/MessageBox/MessageBoxBase")]
abstract class MessageBoxBase : MonoBehaviour
{
    protected const float AnimationTime = 0.2f;

    protected static readonly Vector3 ScaleBeginSize = new Vector3(0.5f, 0.5f, 1f);

    public bool canClose = true;

    protected ItemButton.OnButtonIdxPressedDelegate _submitDel;

    private bool _inited;

    private bool _isActive;

    protected virtual void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {
        if (_inited)
        {
            return;
        }
        _inited = true;
        DeActive();
    }

    /// <summary>
    /// Distance from the UI camera; a larger negative value puts the box in front.
    /// </summary>
    public virtual float ZPos
    {
        get
        {
            return -100f;
        }
    }

    public abstract MessageBoxManager.MessageBoxType BoxType { get; }

    protected virtual bool EnableShowHideAnimation
    {
        get
        {
            return false;
        }
    }

    public bool IsActive()
    {
        return _isActive;
    }

    /// <summary>
    /// True while this box waits to answer the given delegate, so a caller can close its own prompt
    /// and no other.
    /// </summary>
    public bool IsWaitDel(ItemButton.OnButtonIdxPressedDelegate del)
    {
        return _submitDel != null && _submitDel == del;
    }

    public void SetCanColse(bool bCanClose)
    {
        canClose = bCanClose;
    }

    /// <summary>
    /// Hides the box first, so the delegate may open the next box, then hands on the button index.
    /// </summary>
    protected void OnSubmit(int idx)
    {
        ItemButton.OnButtonIdxPressedDelegate del = _submitDel;
        _submitDel = null;
        DeActive();
        if (del != null)
        {
            del(idx);
        }
    }

    public virtual void Close()
    {
        if (canClose)
        {
            DeActiveAnim();
        }
    }

    protected virtual void Active()
    {
        if (!_inited)
        {
            Init();
        }
        _isActive = true;
        gameObject.SetActive(true);
    }

    protected virtual void DeActive()
    {
        _isActive = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the box. bSwitchView is kept for the same call shape as ViewBase; boxes are not part of
    /// the view stack. A box already on screen, or one opened immediate, does not replay its
    /// animation.
    /// </summary>
    public virtual void ActiveAnim(bool bSwitchView, bool immediate, bool isReturn)
    {
        bool pre = _isActive && gameObject.activeSelf;
        // A pending hide from an earlier close must not hide the box opened now.
        StopAllCoroutines();
        Active();
        StartCoroutine(DelayActive(!pre && !immediate && EnableShowHideAnimation && !isReturn));
    }

    /// <summary>
    /// The box stays counted as active until it is hidden one frame later, so the manager does not
    /// open the next box under it.
    /// </summary>
    public virtual void DeActiveAnim()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(DeActiveLater());
        }
        else
        {
            DeActive();
        }
    }

    private IEnumerator DeActiveLater()
    {
        yield return new WaitForEndOfFrame();
        DeActive();
    }

    protected virtual IEnumerator DelayActive(bool isPlayAnimation)
    {
        transform.localPosition = new Vector3(0f, 0f, ZPos);
        if (isPlayAnimation)
        {
            DoAnimation();
        }
        yield return null;
    }

    /// <summary>
    /// Scales the box up from half size over 0.2 s.
    /// </summary>
    protected virtual void DoAnimation()
    {
        TweenScale tweenScale = UITweener.Begin<TweenScale>(gameObject, AnimationTime);
        tweenScale.from = ScaleBeginSize;
        tweenScale.to = Vector3.one;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.method = UITweener.Method.EaseOut;
        tweenScale.Play(true);
    }
}
