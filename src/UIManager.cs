/*
 * Scene-wide view manager. On Awake it hides the background, resets its state, runs the adjusters
 * and initialises every ViewBase found under uiRoot. Registered views are kept in a list and
 * ticked each frame. Navigation uses a back stack plus the current view: Switch2View pushes the
 * outgoing view, ReturnView pops back, and GotoView animates out the current and stacked views and
 * discards the history. None of these methods calls DeActiveAnim on Level.Instance.interfaceView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Root/UIManager")]
internal class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set lazily by Instance with double-checked locking around FindObjectOfType. It stays null
    /// while no UIManager is in the scene, so callers can receive null.
    /// </summary>
    private static volatile UIManager _instance;
    private static readonly object Lock;

    private readonly List<ViewBase> _viewList = new List<ViewBase>();
    private readonly Stack<ViewBase> _viewStack = new Stack<ViewBase>();

    public Camera uiCamera;
    public UIRoot uiRoot;
    public GameObject uiBackground;

    private ViewBase _curActivedView;

    private UIManager()
    {
    }

    static UIManager()
    {
        Lock = new object();
    }

    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (Lock)
                {
                    if (_instance == null)
                    {
                        var mInstance = FindObjectOfType(typeof(UIManager)) as UIManager;
                        if (mInstance != null)
                        {
                            _instance = mInstance;
                        }
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Destroys this object whenever a different instance is already cached.
    /// </summary>
    public void OnStart()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Awake()
    {
        if (uiBackground)
        {
            uiBackground.gameObject.SetActive(false);
        }

        CleanViews();

        var uiObject = uiRoot.gameObject;

        // Adjusters run before the views are initialised. Passing true includes inactive children,
        // so hidden adjusters and views are found too.
        var adjustors = uiObject.GetComponentsInChildren<ItemAdjusterBase>(true);
        foreach (var adjustor in adjustors)
        {
            adjustor.StartAdjust();
        }

        var viewBases = uiObject.GetComponentsInChildren<ViewBase>(true);
        foreach (var viewbase in viewBases)
        {
            viewbase.InitAndAddToViewManager();
        }
    }

    public void CleanViews()
    {
        _viewList.Clear();
        _viewStack.Clear();
        _curActivedView = null;
    }

    public void AddView(ViewBase viewBase)
    {
        // Duplicates are ignored, so a view registered twice is stored once.
        if (_viewList.Contains(viewBase))
        {
            return;
        }

        _viewList.Add(viewBase);
    }

    public ViewBase GetViewByType(Type type)
    {
        // Matches the exact runtime type, so a subclass of the requested type is not returned. The
        // first match wins, and null is returned when nothing matches.
        var viewBase = _viewList.Find((ViewBase tmp) => tmp.GetType() == type);
        return viewBase;
    }

    public ViewBase GetViewByName(string name)
    {
        // Matches on the GameObject name.
        var viewBase = _viewList.Find(tmp => tmp.name == name);
        return viewBase;
    }

    public void GotoView(Type type, bool immediate = false)
    {
        var viewBase = GetViewByType(type);
        GotoView(viewBase, immediate);
    }

    public void GotoView(ViewBase view, bool immediate = false)
    {
        if (view != null)
        {
            if (_curActivedView != null)
            {
                if (_curActivedView.IsActive())
                {
                    if (_curActivedView != Level.Instance.interfaceView)
                    {
                        _curActivedView.DeActiveAnim();
                    }
                }
            }

            // Every stacked view other than the outgoing current one and the target is animated
            // out.
            foreach (var viewBase in _viewStack)
            {
                if (viewBase == _curActivedView || viewBase == view)
                    continue;

                if (viewBase != Level.Instance.interfaceView)
                {
                    viewBase.DeActiveAnim();
                }
            }

            // Unlike Switch2View, the outgoing view is not pushed, so ReturnView cannot come back
            // past this point.
            _viewStack.Clear();

            _curActivedView = view;
            // The target is animated in only if its GameObject is inactive; an already visible
            // target simply becomes current.
            if (!_curActivedView.gameObject.activeSelf)
            {
                _curActivedView.ActiveAnim(true, immediate);
            }
        }
    }

    public void EnterView(Type type)
    {
        var viewBase = GetViewByType(type);
        if (viewBase != null && !viewBase.gameObject.activeSelf)
        {
            viewBase.ActiveAnim(true);
        }
    }

    /// <summary>
    /// 验证是否可以返回
    /// </summary>
    public bool NeedReturn()
    {
        // Peeks at the top entry and returns true when it is not a main view. A top entry that
        // tests false, such as a destroyed Unity object, is popped and not pushed back.
        if (_viewStack.Count == 0)
        {
            return false;
        }
        bool needReturn = false;
        var view = _viewStack.Pop();
        if (view)
        {
            if (!view.IsMain())
            {
                needReturn = true;
            }
            _viewStack.Push(view);
        }

        return needReturn;
    }

    private ViewBase GetReturnView()
    {
        if (_viewStack.Count == 0)
        {
            return null;
        }

        var popView = _viewStack.Pop();

        return popView;
    }

    public void ReturnView()
    {
        var returnView = GetReturnView();

        if (returnView != null)
        {
            // Skips stack entries equal to the current view. Example: with stack [A, B], B on top
            // and B current, B is popped and discarded, then A is returned.
            while (returnView != null)
            {
                if (_curActivedView != returnView)
                {
                    break;
                }
                returnView = GetReturnView();
            }

            if (_curActivedView != null && _curActivedView != Level.Instance.interfaceView)
            {
                _curActivedView.DeActiveAnim();
            }

            // This is null when every popped entry was the current view; the current view is then
            // animated out and nothing else is shown.
            _curActivedView = returnView;

            if (_curActivedView != null)
            {
                if (!_curActivedView.gameObject.activeSelf)
                {
                    _curActivedView.ActiveAnim(true, false, true);
                }
            }
        }
        else
        {
            // An empty history falls back to the main interface view through GotoView, which also
            // clears the stack.
            GotoView(typeof(ViewInterface));
        }
    }

    public bool HasPopMenu()
    {
        // True when any stacked view other than the interface view shows a background.
        foreach (var viewBase in _viewStack)
        {
            if (viewBase != Level.Instance.interfaceView && viewBase.IsShowBackground())
            {
                return true;
            }
        }
        return false;
    }

    public void Switch2View(ViewBase view)
    {
        // The outgoing view is pushed onto the history for ReturnView. The new view is only
        // recorded as current and is not activated here.
        if (_curActivedView == view)
        {
            return;
        }

        if (_curActivedView != null)
        {
            if (_curActivedView != Level.Instance.interfaceView)
            {
                _curActivedView.DeActiveAnim();
            }
            _viewStack.Push(_curActivedView);
        }
        _curActivedView = view;
    }

    private void Update()
    {
        // Run is called on every registered view, in registration order.
        for (int i = 0; i < _viewList.Count; i++)
        {
            _viewList[i].Run();
        }
    }

    public bool IsInterFaceView()
    {
        if(_curActivedView != null && Level.Instance != null)
            return _curActivedView == Level.Instance.interfaceView;
            
        return false;
    }

    /// <summary>
    /// Like the two checks after it, this compares the current view with the registered view of one
    /// type and gives false when either one is missing.
    /// </summary>
    public bool IsEnemyRaidView()
    {
        var viewEnemyRaid = GetViewByType(typeof (ViewEnemyRaid)) as ViewEnemyRaid;
        if (_curActivedView != null && viewEnemyRaid != null)
            return _curActivedView == viewEnemyRaid;

        return false;
    }

    public bool IsBattleEndRepor()
    {
        var viewEnemyRaid = GetViewByType(typeof(ViewBattleEndReport)) as ViewBattleEndReport;
        if (_curActivedView != null && viewEnemyRaid != null)
            return _curActivedView == viewEnemyRaid;

        return false;
    }

    public bool IsGetInventry()
    {
        Debug.LogWarning("_curActivedView == " + (_curActivedView != null ? _curActivedView.name : "null"));
        var viewEnemyRaid = GetViewByType(typeof(ViewGamble)) as ViewGamble;
        if (_curActivedView != null && viewEnemyRaid != null)
            return _curActivedView == viewEnemyRaid;

        return false;
    }
}
