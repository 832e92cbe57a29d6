using System.Collections;
using System.Collections.Generic;
using AutoGenerate.Type;
using UnityEngine;

// ViewBase view exists only one instance. If multiple examples exist, must be placed to handle. Exceptional also should deliberately reduced.
// ViewBase distinguishable return and exit by SwitchView AddView manner.
// withdrawal SwitchView exit AddView push view, not or when switching between contraindications.
// like returned view is not cached by AddView, in addition to returning when pressing the back key or return button will not trigger skip view.

/// <summary>
/// ui view base class, all ui window extends from this class.
/// 1.when designing new sprites, resize their size, may lead to wide and high to implementation It can not be divided by two,
/// cause the problem is linked with primitive ui arising deviation in pixels, can not make out its true formats.
/// This time all parts of the size must be manually adjust them to a side width and height can be divisible by two otherwise, as widget can be off by one during resizing.
/// </summary>
[AddComponentMenu("UI/Views/ViewBase")]
class ViewBase : MonoBehaviour
{
    /// <summary>
    /// Tells OnAnimationFinish whether the finished tween belonged to opening or closing.
    /// </summary>
    enum AnimType
    {
        None,
        Active,
        DeActive,
    }

    protected const float AnimationTime = 0.2f;

    public ItemButton btnClose;
    public ItemButton btnReturn;

    private bool _inited = false;
    private bool _isActive = false;
    private bool _needSwitchView = false;
    
    UIAnchor[] _anchors = null;
    protected GameObject _background  = null;
    protected TweenScale _tweenScale = null;

    protected AnimationCurve MyCurve
    {
        get
        {
            var node = ConfigManager.Instance.GetComponent<TweenScale>();
            return node != null ? node.animationCurve : null;
        }
    }

    protected static readonly Vector3 ScaleBeginSize = new Vector3(0.5f,0.5f, 1f);
    protected static readonly Vector3 ScaleEndSize = new Vector3(1f,1f, 1f);

    AnimType _animType = AnimType.None;


    protected virtual void Awake()
    {
        // Views register with UIManager as soon as they exist.
        UIManager.Instance.AddView(this);

        Init();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    public bool IsActive()
    {
        return _isActive;
    }

    public virtual bool IsMain()
    {
        return false;
    }

    protected virtual bool NeedAnchorUpdate()
    {
        return false;
    }

    protected void EnableReturn(bool enable)
    {
        if (btnReturn)
        {
            btnReturn.gameObject.SetActive(enable);
        }
    }

    public bool IsInited()
    {
        return _inited;
    }

    protected virtual void Init()
    {
        // Init is idempotent; Awake, Active and InitAndAddToViewManager can all reach it.
        if (_inited)
        {
            return;
        }

        if (IsShowBackground() && UIManager.Instance.uiBackground)
        {
            _background = Instantiate(UIManager.Instance.uiBackground) as GameObject;
            _background.transform.parent = transform;
            _background.transform.localPosition = new Vector3(0,0,10);
        }

        // Opening tween scales from half to full size over 0.2 s. It is disabled here so it plays
        // only when DoAnimation resets it.
        _tweenScale = UITweener.Begin<TweenScale>(gameObject, AnimationTime);
        _tweenScale.animationCurve = MyCurve;
		_tweenScale.from = ScaleBeginSize;
		_tweenScale.to = ScaleEndSize;
        _tweenScale.steeperCurves = true;
        _tweenScale.onFinished = OnAnimationFinish;
        _tweenScale.enabled = false;
        if (btnReturn)
        {
            btnReturn.SetBtnCallback(0, ReturnView);
        }
        if (btnClose)
        {
            btnClose.SetBtnCallback(0, CloseView);
        }

        _inited = true;

        // Every view leaves Init hidden, with listeners unregistered.
        DeActive();

        transform.localPosition = new Vector3(0,0, ZPos);
    }

    public virtual void OnActiveAnimatinStart()
    {
    }

    public virtual void OnActiveAnimationFinish()
    {

    }

    public void InitAndAddToViewManager()
    {
        UIManager.Instance.AddView(this);

        // Anchors are refreshed before the first Init on this path only.
        if (!IsInited())
        {
            RefreshAnchors();
            Init();
        }
    }

    void RefreshAnchors()
    {
        _anchors = gameObject.GetComponentsInChildren<UIAnchor>(true);

        //Hide UIAnchor over time
        if(_anchors != null)
        foreach(UIAnchor anchor in _anchors)
        {
            anchor.Refresh(UIManager.Instance.uiCamera);

            // Anchors are placed once against the UI camera, then disabled unless the view asks
            // for continuous anchoring.
            if (!NeedAnchorUpdate())
            {
                anchor.enabled = false;
            }
        }
    }

    public virtual bool IsShowBackground()
    {
        return true;
    }

    /// <summary>
    ///             compare with the Camera's distance from the object that's camera:zposition: 0
    ///             Heavy Text 70 Shows                         - display below the 50 pieces (,,,0,10,20,30,40,)
    ///             
    /// This node comparison of the camera distance from the object                 - 50
    ///             icon 50
    ///             Text 40 Shows                               - 40 more shows (50,60,70,80,90,100,110,120,130,)
    /// </summary>
    public virtual float ZPos
    {
        get
        {
            return -50f;
        }
    }

    public virtual void Active(bool bSwitchView = true)
    {
        // Init ends hidden, so it runs before the view is shown; the Awake that showing may trigger then finds it done.
        if(!_inited)
        {
            Init();
        }

        _isActive = true;

        RegisterLister();

        if (Level.Instance.interfaceView == this)
        {
            // The main interface view also re-enables every descendant, not only its root.
            gameObject.SetActiveRecursively(true);
        }
        else
        {
            gameObject.SetActive(true);
        }

        if (bSwitchView)
        {
            UIManager.Instance.Switch2View(this);
        }

        if (IsShowBackground())
        {
            FadeInBackground();
        }
        else
        {
            if (_background != null)
                _background.gameObject.SetActive(true);
        }

        EnableReturn(UIManager.Instance.NeedReturn());
    }

    protected virtual void FadeInBackground()
    {
        if (_background == null)
            return;

        _background.SetActive(true);
        TweenAlpha ta = UITweener.Begin<TweenAlpha>(_background.gameObject, 0.15f);
        ta.style = UITweener.Style.Once;
        ta.from = 0F;
        // The background fades to 180/255 ≈ 0.71 alpha over 0.15 s.
        ta.to = 180f/ 255f;
    }

    public virtual void DeActive()
    {
        _isActive = false;

        UnRegisterLister();

        gameObject.SetActive(false);
    }

    protected virtual bool EnableShowHideAnimation
    {
        get
        {
            // Show and hide animations are skipped whenever UIManager wants a return button.
            return !UIManager.Instance.NeedReturn();
        }
    }

    public virtual void ActiveAnim(bool bSwitchView = true,bool immediate = false,bool isReturn = false)
    {
        _needSwitchView = bSwitchView;
        
        _animType = AnimType.Active;

        // Visibility is captured before Active, so a view already on screen does not replay its
        // opening animation.
        bool pre = gameObject.activeSelf;

        Active(bSwitchView);

        RefreshView();

        // A coroutine cannot start on an inactive object.
        if(gameObject.activeSelf)
            StartCoroutine(DelayActive(!pre && !immediate && EnableShowHideAnimation && !isReturn));

    }

    protected virtual void DoAnimation()
    {
        transform.localPosition = new Vector3(0, 0, ZPos);
        _tweenScale.Reset();
        _tweenScale.Play(true);
        OnActiveAnimatinStart();
       
    }



    protected virtual  IEnumerator DelayActive(bool isPlayAnimation)
    {
        // The view is parked 2000 units below the screen for three frames so it is laid out before
        // it is seen.
        transform.localPosition = new Vector3(0, -2000, ZPos);

        int offScreenFrameCount = 3;
        while (offScreenFrameCount > 0)
        {
            offScreenFrameCount--;
            yield return new WaitForEndOfFrame();
        }

        if (isPlayAnimation)
        {
            DoAnimation();
        }
        else
        {
            transform.localPosition = new Vector3(0, 0, ZPos);
        }
    }

    protected virtual IEnumerator DeActiveLater()
    {
        // Deactivation is delayed by four frames.
        var idx = 4;

        while (idx > 0)
        {
            yield return new WaitForEndOfFrame();
            idx--;
        }

        DeActive();
    }

    public virtual void DeActiveAnim()
    {
        if(gameObject.activeSelf)
            StartCoroutine(DeActiveLater());
    }

    void OnAnimationFinish(UITweener tween)
    {

        if(_animType == AnimType.Active)
        {
            _animType = AnimType.None;
            OnActiveAnimationFinish();
        }
        else if(_animType == AnimType.DeActive)
        {
            _animType = AnimType.None;
            DeActive();
        }
    }

    public virtual  void Run()
    {
        // OnUpdate runs only while the view is active.
        if (IsActive())
        {
            OnUpdate();
        }
    }

    protected virtual void OnUpdate()
    {
    }

    protected virtual void RegisterLister()
    {
    }

    protected virtual void UnRegisterLister()
    {
    }

    public virtual void RefreshView()
    {

    }

    protected virtual void ReturnView(int idx)
    {
        UIManager.Instance.ReturnView();
    }

    protected virtual void CloseView(int idx)
    {
        QuestGotoHelp.HideArrow();
        // Closing always goes to the main interface and hides any quest arrow.
        UIManager.Instance.GotoView(Level.Instance.interfaceView, false);
    }
}
