/*
 * A clickable NGUI button item that reports presses to a callback as an index, draws enabled or
 * disabled visuals, and can repeat the callback while the button is held down. A click arrives
 * through OnClick, which only sets mClicked; FixedUpdate then consumes the flag, invokes the
 * callback, and may invoke a one-shot guide callback once. For holding, OnPress stamps the press
 * time, Update turns a press lasting over 0.5 s into a hold, and it then fires the callback at a
 * rate that speeds up. When a hold ends, the OnClick that NGUI sends next is swallowed, so a hold
 * never adds an extra click.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemButton")]
public class ItemButton : ItemBase
{
    /// <summary>
    /// Background sprite shown while disabled, but only when useDisableSprite is set.
    /// </summary>
    private const string _disableSpriteName = "BtnGray";
    /// <summary>
    /// Shortest repeat interval a hold reaches, in seconds; despite its name, this is where the
    /// fastest repeats end up.
    /// </summary>
    private const float _holdSpeedMax = 0.05f;
    /// <summary>
    /// Repeat interval in seconds when a hold starts; the interval moves from this value towards
    /// _holdSpeedMax.
    /// </summary>
    private const float _holdSpeedMin = 0.25f;
    /// <summary>
    /// Blocks OnClick and Update while false; OnEnable reapplies it, so a button that was disabled
    /// before being deactivated comes back still looking disabled.
    /// </summary>
    private bool _enableClick = true;

    /// <summary>
    /// Receives the idx that was registered in SetBtnCallback, so a single handler can serve
    /// several buttons.
    /// </summary>
    public delegate void OnButtonIdxPressedDelegate(int idx);

    //当前Button信息======================================================
    [HideInInspector]
    public int idx;

    //当前值============================================================
    public UISprite background;
    public UISprite frame;
    public UILabel label;

    public Color enableColor = Color.white;
    public Color disableColor = Color.gray;


    //是否支持长按
    public bool supportHold;
    //是否使用灰态背景图片
    public bool useDisableSprite;

    //可用状态背景图片
    private string _enableSprite;

    /// <summary>
    /// Looked up lazily and can stay null when the object has no BoxCollider; the size and center
    /// setters then do nothing.
    /// </summary>
    private BoxCollider _collider;

    //按钮处理回调
    private OnButtonIdxPressedDelegate _delegateBtnPressed;
    //任务引导按钮回调
    private OnButtonIdxPressedDelegate _eventButtonCallBack;

    //按钮
    private UIButton _btn;
    //按下状态
    private bool _isPressed;
    //长安状态
    private bool _isHold;
    //松开时处于长按状态
    private bool _releasedFromHold;
    //按下时间
    private float _lastPressTime;
    /// <summary>
    /// Time at which the current hold began; Update uses it to shorten the repeat interval as the
    /// hold goes on.
    /// </summary>
    private float _holdStartTime;
    /// <summary>
    /// Current gap between hold repeats; it starts at _holdSpeedMin.
    /// </summary>
    private float _holdSpeed;

    //自身点击状态
    protected bool mClicked = false;
    #region MonoBehaviour
    /// <summary>
    /// Fills any missing references from children named "Background" and "Frame", keeping the first
    /// match for each, and takes the first child UILabel when label is unset.
    /// </summary>
    private void OnEnable()
    {
        if (background == null || frame == null)
        {
            UISprite[] tSpriteList = gameObject.transform.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < tSpriteList.Length; ++i)
            {
                UISprite tSprite = tSpriteList[i];
                if (background == null && tSprite.name == "Background")
                {
                    background = tSprite;
                }
                else if (frame == null && tSprite.name == "Frame")
                {
                    frame = tSprite;
                }
            }
        }

        if (label == null)
        {
            label = gameObject.transform.GetComponentInChildren<UILabel>();
        }

        //初始化背景图片
        if (!_enableClick)
        {
            // Reapplies the disabled look, because the visuals may have been reset while the
            // object was inactive.
            SetClickEnable(false);
        }
    }

    /// <summary>
    /// Drops any press, hold or pending click, so that a repeat or click does not fire after the
    /// object comes back.
    /// </summary>
    private void OnDisable()
    {
        _isPressed = false;
        _isHold = false;
        mClicked = false;
    }
    #endregion

    #region override function
    public override void Reset()
    {

    }
    #endregion

    #region ItemButton
    private void EnsureCollider()
    {
        // Fits a widget collider to the object after its sprite changed size, and caches it for
        // the size and center setters.
        _collider = NGUITools.AddWidgetCollider(gameObject);
    }

    public void SetBackgoundSprite(string name_)
    {
        // Skips the UV rebuild and the collider refit when the sprite name is unchanged.
        if (background != null && name_ != background.spriteName)
        {
            background.spriteName = name_;
            background.UpdateUVs(true);
            EnsureCollider();
        }
    }

    public void SetBackgroundColor(Color color)
    {
        if (background != null)
        {
            background.color = color;
        }
    }

    public void SetLabelText(string text)
    {
        if (label != null && label != null)
        {
            label.text = text;
        }
    }

    public void SetLabelColor(Color color)
    {
        if (label != null && label != null)
        {
            label.color = color;
        }
    }

    public void SetFrameSprite(string name_)
    {
        if (frame != null && name_ != frame.spriteName)
        {
            frame.spriteName = name_;
            frame.UpdateUVs(true);
        }
    }

    public void SetFrameColor(Color color)
    {
        if (frame != null && frame != null)
        {
            frame.color = color;
        }
    }

    /// <summary>
    /// Caches the BoxCollider on the first call; the z part of the size is dropped when it is
    /// returned as a Vector2.
    /// </summary>
    public Vector2 GetButtonSize()
    {
        if (_collider == null)
        {
            _collider = GetComponent<BoxCollider>();
        }
        return _collider.size;
    }

    /// <summary>
    /// Write-only, and it has no effect until _collider has been cached by EnsureCollider,
    /// GetButtonSize, SetClickEnable or GetColliderSize.
    /// </summary>
    public Vector2 SetButtonSize
    {
        set
        {
            if (_collider != null)
            {
                _collider.size = value;
            }
        }
    }

    public Vector2 SetButtonCenter
    {
        set
        {
            if (_collider != null)
            {
                _collider.center = value;
            }
        }
    }

    /// <summary>
    /// Sets the width through the frame's localScale.x; the collider is left as it is.
    /// </summary>
    public void SetButtonWidth(float size)
    {
        if (frame != null)
        {
            Transform tTransform = frame.transform;
            Vector3 v3 = tTransform.localScale;
            v3.x = size;
            tTransform.localScale = v3;
        }
    }
    #endregion

    #region public function
    /// <summary>
    /// Changes only the visuals, never _enableClick. The first case that applies wins: in a running
    /// event guide with a PICID icon, every child sprite is tinted; otherwise with useDisableSprite
    /// the background sprite is swapped; otherwise a UIButtonColor gets all three state colors;
    /// otherwise only the background is tinted.
    /// </summary>
    public void SetButtonEnable(bool enable)
    {
        //当事件引导执行时，彩色类型
        if (EventManage.Instance.GetEventRun)
        {
            // Tints every child sprite and returns at once, so the sprite-swap and UIButtonColor
            // paths are skipped during the guide.
            EventButton _eventButton = GetComponent<EventButton>();
            if (null != _eventButton && _eventButton.MenuIconType == ConstDefine.TutorialTableIconType.PICID)
            {
                UISprite[] uis = GetComponentsInChildren<UISprite>();
                foreach (var ui in uis)
                {
                    ui.color = enable ? enableColor : disableColor;
                }
                return;
            }
        }

        UIButtonColor _btn = gameObject.GetComponent<UIButtonColor>();
        if (useDisableSprite)
        {
            if (background != null)
            {
                // Records the enabled sprite on the first call, so that it can be restored after
                // _disableSpriteName has been shown.
                if (string.IsNullOrEmpty(_enableSprite))
                {
                    _enableSprite = background.spriteName;
                }
                if (!string.IsNullOrEmpty(_enableSprite))
                {
                    background.spriteName = enable ? _enableSprite : _disableSpriteName;
                }
            }
        }
        else if (_btn != null)
        {
            if (enable)
            {
                _btn.defaultColor = enableColor;
                _btn.pressed = enableColor;
                _btn.hover = enableColor;
            }
            else
            {
                _btn.defaultColor = disableColor;
                _btn.pressed = disableColor;
                _btn.hover = disableColor;
            }
            // Applies the new default color right away instead of waiting for the next hover or
            // press.
            _btn.ResetTarget();
        }
        else if (background != null)
        {
            background.color = enable ? enableColor : disableColor;
        }
    }

    /// <summary>
    /// Turns off NGUI's offset, scale, rotation and color press feedback, so a blocked button does
    /// not animate, then stores the flag and updates the visuals.
    /// </summary>
    public void SetClickEnable(bool enable)
    {
        if (_collider == null)
        {
            _collider = GetComponent<BoxCollider>();
        }
        UIButtonOffset _offset = gameObject.GetComponent<UIButtonOffset>();
        if (_offset != null)
        {
            _offset.enabled = enable;
        }
        UIButtonScale _scale = gameObject.GetComponent<UIButtonScale>();
        if (_scale != null)
        {
            _scale.enabled = enable;
        }
        UIButtonRotation _rotation = gameObject.GetComponent<UIButtonRotation>();
        if (_rotation != null)
        {
            _rotation.enabled = enable;
        }
        UIButtonColor _color = gameObject.GetComponent<UIButtonColor>();
        if (_color != null)
        {
            _color.enabled = enable;
        }
        _enableClick = enable;
        SetButtonEnable(enable);
    }

    /// <summary>
    /// Turning hold off also clears any leftover hold state, so the next OnClick is not swallowed
    /// as the end of a hold.
    /// </summary>
    public void EnableHold(bool enable)
    {
        supportHold = enable;
        if (!supportHold)
        {
            _isHold = false;
            _releasedFromHold = false;
        }
    }

    /// <summary>
    /// Also resets disableColor to gray, which overrides any value set in the inspector.
    /// </summary>
    public void SetBtnCallback(int iIdx, OnButtonIdxPressedDelegate iDelegate)
    {
        idx = iIdx;
        _delegateBtnPressed = iDelegate;
        disableColor = Color.gray;
    }

    /// <summary>
    /// Runs at most once: FixedUpdate clears it after the first click during building.
    /// </summary>
    public void SetEventButtonCallBack(OnButtonIdxPressedDelegate iDelegate)
    {
        _eventButtonCallBack = iDelegate;
    }
    #endregion

    #region MSG CallBack
    /// <summary>
    /// Only marks the click; FixedUpdate invokes the callback. Several clicks between two physics
    /// steps therefore merge into one.
    /// </summary>
    private void OnClick()
    {
        _isPressed = false;
        // This is the release that ended a hold; the repeats already served it, so no extra press
        // is sent.
        if (_isHold || _releasedFromHold)
        {
            _isHold = false;
            _releasedFromHold = false;
            return;
        }

        if (!_enableClick)
        {
            DebugLog.LogWarningFilter(DebugFilter.ui, "Clicked on button NOT set click enabled!");
            return;
        }

        mClicked = true;
    }

    /// <summary>
    /// Ignored unless supportHold is set. A press stamps its time for Update's 0.5 s check, and a
    /// release records whether a hold was in progress so that OnClick can tell.
    /// </summary>
    private void OnPress(bool bIsPressed)
    {
        if (!supportHold)
        {
            return;
        }

        if (bIsPressed)
        {
            _isPressed = true;
            _isHold = false;
            _releasedFromHold = false;
            _lastPressTime = Time.time;
        }
        else
        {
            _isPressed = false;
            // Must be copied before _isHold is cleared, because OnClick runs after this release.
            _releasedFromHold = _isHold;
            _isHold = false;
        }
    }
    #endregion

    /// <summary>
    /// Repeats a held button's callback and promotes a long press to a hold; nothing happens while
    /// clicks are disabled.
    /// </summary>
    private void Update()
    {
        //不能点击时，直接返回
        if (!_enableClick)
        {
            return;
        }

        if (_isHold)
        {
            float tCurTime = Time.time;
            if (tCurTime - _lastPressTime > _holdSpeed)
            {
                // Lerp clamps t to 0..1, so after 0 s of holding the gap is 0.25 s, after 1 s it
                // is 0.15 s, and from 2 s on it stays at 0.05 s.
                _holdSpeed = Mathf.Lerp(_holdSpeedMin, _holdSpeedMax, (tCurTime - _holdStartTime) / 2);
                _lastPressTime = tCurTime;

                if (_delegateBtnPressed != null)
                {
                    _delegateBtnPressed(idx);
                }
            }
        }
        else if (_isPressed)
        {
            float tCurTime = Time.time;
            // Press threshold: about 0.5 s after the press the hold begins, and the first repeat
            // comes about 0.25 s after that.
            if (tCurTime - _lastPressTime > 0.5f)
            {
                _isPressed = false;

                if (supportHold)
                {
                    _isHold = true;
                    _lastPressTime = tCurTime;
                    _holdSpeed = _holdSpeedMin;
                    _holdStartTime = tCurTime;
                }
            }
        }
    }

    /// <summary>
    /// Clicks are delivered at the physics step. The guide callback fires with 0, and only when a
    /// press callback exists and EventState reports that building has started.
    /// </summary>
    private void FixedUpdate()
    {
        if (mClicked)
        {
            mClicked = false;
            if (_delegateBtnPressed != null)
            {
                _delegateBtnPressed(idx);
                if (_eventButtonCallBack != null && EventState.Instance.GetisStartBuilding)
                {
                    _eventButtonCallBack(0);
                    _eventButtonCallBack = null;
                }
            }
        }
    }

    public bool GetEnableClick
    {
        get { return _enableClick; }
    }

    /// <summary>
    /// Returns the background's localScale, which is used as its size here, or zero when there is
    /// no background.
    /// </summary>
    public Vector2 GetBackgroundSize
    {
        get
        {
            if (background != null)
            {
                return background.transform.localScale;
            }
            return Vector2.zero;
        }
    }

    /// <summary>
    /// Returns Vector2.one when there is no BoxCollider.
    /// </summary>
    public Vector2 GetColliderSize()
    {
        if (_collider == null)
        {
            _collider = GetComponent<BoxCollider>();
        }
        if (_collider != null)
        {
            return _collider.size;
        }
        return Vector2.one;
    }

}
