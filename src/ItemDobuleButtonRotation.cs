/*
 * A flip control for two ItemButtons that turns two alternating transforms with TweenRotation, so
 * that one appears to rotate into the other. Each press tweens the visible target through half of
 * the pressed angle. When that tween completes, OnComplete swaps which target is active and tweens
 * the other one through the second half. mRot holds the rotation the tweens aim for across
 * presses, and mForward records which target is currently visible.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/Dobule Button Rotation")]
public class ItemDobuleButtonRotation : ItemBase
{
    /// <summary>
    /// Message sent to the forward target each time its active state is set, whether it is being
    /// shown or hidden.
    /// </summary>
    private const string FUNCTION_ACTIVE_ALL = "OnRotationActive";

    public delegate void TargetSetActiveCallBack();

    //正方向TweenRotation对象
    public Transform forwardTweenTarget;
    //反方向TweenRotation对象
    public Transform backwardTweenTarget;

    //正方向按钮
    public ItemButton btnForward;
    //反方向按钮
    public ItemButton btnBackward;

    //正方向target设置Active时处理
    public TargetSetActiveCallBack ForwardSetActive;
    //反方向target设置Active时处理
    public TargetSetActiveCallBack BackwardSetActive;

    //按钮旋转角度
    public Vector3 pressed = Vector3.zero;
    //持续时间
    public float duration = 0.2f;

    /// <summary>
    /// Rotation that tweens aim for, built up one half-step of pressed at a time; Init takes it
    /// from the forward target on the first press.
    /// </summary>
    private Quaternion mRot;
    private bool mInitDone = false;
    private bool mStarted = false;
    //正方向
    private bool mForward;

    #region MonoBehaviour
    /// <summary>
    /// Both buttons route to the same handler, and the index they pass is ignored, so the flip
    /// direction comes only from mForward and not from which button was pressed.
    /// </summary>
    private void Start()
    {
        mStarted = true;
        if (btnForward != null)
        {
            //设置正方向按钮回调
            btnForward.SetBtnCallback(0, OnPress);
        }

        if (btnBackward != null)
        {
            //设置反方向按钮回调
            btnBackward.SetBtnCallback(1, OnPress);
        }
    }

    /// <summary>
    /// Shows the forward target and hides the backward one; both targets must be assigned, since
    /// the activation helpers dereference them.
    /// </summary>
    private void OnEnable()
    {
        mForward = true;
        ForwardTargetActive(true);
        BackwardTargetActive(false);
    }

    /// <summary>
    /// Snaps any running flip to mRot and stops the tween, so that a flip cut off halfway does not
    /// go on running.
    /// </summary>
    private void OnDisable()
    {
        //正方向组件禁用处理
        if (null != forwardTweenTarget)
        {
            TweenRotation _tween = forwardTweenTarget.GetComponent<TweenRotation>();
            if (_tween != null)
            {
                _tween.rotation = mRot;
                _tween.enabled = false;
            }
        }

        //反方向组件禁用处理
        if (null != backwardTweenTarget)
        {
            TweenRotation _tween = backwardTweenTarget.GetComponent<TweenRotation>();
            if (_tween != null)
            {
                _tween.rotation = mRot;
                _tween.enabled = false;
            }
        }
    }

    private void Init()
    {
        mInitDone = true;
        // Remember the initial rotation
        mRot = forwardTweenTarget.localRotation;
    }
    #endregion

    #region override method
    /// <summary>
    /// Activate the tween and reset its state to the beginning.
    /// </summary>
    public override void Reset()
    {
        //组件没有开启处理
        if (!gameObject.active)
        {
            return;
        }

        BackwardTargetActive(false);
        ForwardTargetActive(true);
        mForward = true;

        forwardTweenTarget.localRotation = Quaternion.identity;
        mRot = forwardTweenTarget.localRotation;
        backwardTweenTarget.localRotation = Quaternion.identity;
    }
    #endregion

    #region MSG CallBack
    /// <summary>
    /// OnPress(bool bIsPressed)
    /// </summary>
    /// <param name="idx"></param>
    private void OnPress(int idx)
    {
        // A click from either button counts as a release, which starts a flip.
        OnPress(false);
    }
    private void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (!mInitDone)
            {
                Init();
            }

            if (!isPressed)
            {
                // First half-step: with pressed = (0,180,0) this adds 90°, which turns the visible
                // target edge-on.
                mRot *= Quaternion.Euler(pressed * 0.5f);

                Transform tTarget = mForward ? forwardTweenTarget : backwardTweenTarget;
                TweenRotation tt = TweenRotation.Begin(tTarget.gameObject, duration * 0.5f, mRot);
                tt.method = UITweener.Method.EaseInOut;
                // The index tells OnComplete which target has just finished its first half.
                tt.SetCompleteCallBack(mForward ? 0 : 1, OnComplete);
            }
        }
    }

    /// <summary>
    /// 二个Transform之前相互切换时的回调处理
    /// </summary>
    private void OnComplete(int idx)
    {
        // Second half of the flip. From forward (idx 0), the backward target starts at the edge-on
        // angle and goes on to mRot plus half of pressed, for example 90° to 180°. From backward
        // (idx 1), at 270°, the forward target is placed at 270°+180° and tweened back by 90° to
        // 360°, which is its start. The completion callback is removed, so the second half never
        // swaps targets again.
        mForward = !mForward;

        if (idx == 0)
        {
            ForwardTargetActive(false);
            BackwardTargetActive(true);

            backwardTweenTarget.localRotation = mRot;
            mRot *= Quaternion.Euler(pressed * 0.5f);

            TweenRotation tt = TweenRotation.Begin(backwardTweenTarget.gameObject, duration * 0.5f, mRot);
            tt.method = UITweener.Method.EaseInOut;
            tt.RemoveCompleteCallBack();
        }
        else
        {
            BackwardTargetActive(false);
            ForwardTargetActive(true);

            mRot *= Quaternion.Euler(pressed);
            forwardTweenTarget.localRotation = mRot;
            mRot *= Quaternion.Euler(-pressed * 0.5f);

            TweenRotation tt = TweenRotation.Begin(forwardTweenTarget.gameObject, duration * 0.5f, mRot);
            tt.method = UITweener.Method.EaseInOut;
            tt.RemoveCompleteCallBack();
        }
    }
    #endregion

    /// <summary>
    /// Fires ForwardSetActive only when showing the target, although the message is sent in both
    /// cases.
    /// </summary>
    private void ForwardTargetActive(bool bActive)
    {
        NGUITools.SetActive(forwardTweenTarget.gameObject, bActive);
        forwardTweenTarget.SendMessage(FUNCTION_ACTIVE_ALL, SendMessageOptions.DontRequireReceiver);

        if (bActive && ForwardSetActive != null)
        {
            ForwardSetActive();
        }
    }

    /// <summary>
    /// Unlike the forward target, the backward target receives no OnRotationActive message.
    /// </summary>
    private void BackwardTargetActive(bool bActive)
    {
        NGUITools.SetActive(backwardTweenTarget.gameObject, bActive);
        if (bActive && BackwardSetActive != null)
        {
            BackwardSetActive();
        }
    }


}
