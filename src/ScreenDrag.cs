/// <summary>
/// Turns NGUI fall-through touch and mouse events into orthographic camera control over a
/// background plane: one-finger dragging pans with fling inertia, pinching and the scroll wheel
/// zoom around a focus point, and queued CameraAnimBase animations can take over the camera. Awake
/// and Start derive zoom limits and pan bounds from bg and screenSize in the camera frame captured
/// at Start, and every camera move is mapped into that frame, clamped so the view stays inside the
/// background, and mapped back. A state machine driven by OnPress, OnDrag and Update raises the
/// begin, drag, hold and end callbacks with points on the y = 0 plane. Playing animations disable
/// touch until the queue empties.
/// </summary>
internal class ScreenDrag : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Sel is entered on the first press, Drag on that finger's first drag, Hold after holdTimer in
	/// Sel without a second finger, Rel once no finger is down.
	/// </summary>
	private enum StateType
	{
		Sel,
		Drag,
		Hold,
		Rel
	}

	public delegate void MapSelOnEvent(UnityEngine.Vector3 selPos);

	private const float _cameraInitSize = 40f;

	/// <summary>
	/// Background size in bg's local units; its half, scaled by bg's scale, gives the pan bounds
	/// and the zoom-out limit.
	/// </summary>
	public UnityEngine.Vector2 screenSize;

	public UnityEngine.Transform bg;

	private float _cameraMinScale;

	private float _cameraMaxScale;

	public ScreenDrag.MapSelOnEvent touchBeginCallBack;

	public ScreenDrag.MapSelOnEvent dragCallBack;

	public ScreenDrag.MapSelOnEvent touchEndCallBack;

	public ScreenDrag.MapSelOnEvent touchHoldCallBack;

	public float selCellSize;

	public float holdTimer = 0.5f;

	public UnityEngine.AnimationCurve enterSceneAnimationCurve;

	/// <summary>
	/// Needed for zoom, fling capture and the begin, hold and end callbacks; single-finger panning
	/// and dragCallBack do not check it.
	/// </summary>
	private bool _bEnable;

	private ScreenDrag.StateType _state;

	private UnityEngine.Vector3 _startScreenPos;

	private UnityEngine.Vector3 _curScreenPos;

	private float _startTime;

	private float _cameraMinSize;

	private float _cameraMaxSize;

	/// <summary>
	/// Touch ids of the first and second finger, -1 when the slot is empty.
	/// </summary>
	private int _touchFinger1;

	private int _touchFinger2;

	private UnityEngine.Vector3 _touchScreenPos1;

	private UnityEngine.Vector3 _touchScreenPos2;

	/// <summary>
	/// Camera transform captured in Start; the pan bounds are in this fixed frame, so clamping
	/// stays consistent after the camera moves.
	/// </summary>
	private UnityEngine.Matrix4x4 _originL2WMatrix;

	private UnityEngine.Matrix4x4 _originW2LMatrix;

	private UnityEngine.Vector3 _cameraMaxPos;

	private UnityEngine.Vector3 _cameraMinPos;

	private bool _multiTouch;

	private float _pressStartTime;

	/// <summary>
	/// Set after one pinch step and cleared in LateUpdate, so the OnDrag call for each finger in a
	/// frame zooms only once.
	/// </summary>
	private bool _hasScaleCamera;

	/// <summary>
	/// Fling speed in world units per second along _dragDir, decayed by Update after release.
	/// </summary>
	private float _dragSpeed;

	private UnityEngine.Vector3 _dragDir;

	private bool _bEnableEvent = true;

	private UnityEngine.AnimationCurve _cameraDragAnimationCurve;

	private bool _bCameraPlayAnim;

	private float _backupCameraSize;

	private UnityEngine.Vector3 _backupCameraPosition;

	private UnityEngine.Vector3 _focus = UnityEngine.Vector3.zero;

	private bool _enableDragCamera = true;

	/// <summary>
	/// PlayCameraAnim starts every queued animation; UpdateCameraAnim drops each one that stops
	/// playing.
	/// </summary>
	private readonly System.Collections.Generic.List<CameraAnimBase> _cameraAnimList = new System.Collections.Generic.List<CameraAnimBase>();

	public void EnableDragCamera(bool value)
	{
		// Ignored while events are disabled.
		if (!this._bEnableEvent)
		{
			return;
		}
		this._enableDragCamera = value;
	}

	public void EnableTouch(bool bEnable)
	{
		this._bEnable = bEnable;
	}

	public bool IsEnable()
	{
		return this._bEnable;
	}

	public void EnableEvent(bool bEnable)
	{
		this._bEnableEvent = bEnable;
	}

	private void Awake()
	{
		this.EnableTouch(false);
		// NGUI sends presses, drags and scrolls that hit no widget to this object.
		UICamera.fallThrough = base.gameObject;
		UnityEngine.Camera.mainCamera.orthographicSize = 40f;
		this._cameraMinScale = 0.5f;
		// The maximum size is the one whose view is as wide as the background: half the bg width
		// in world units times height/width, over 40. A half width of 100 on 1920x1080 gives
		// 56.25, so _cameraMaxScale is about 1.41.
		UnityEngine.Vector3 vector = this.bg.localToWorldMatrix.MultiplyPoint(new UnityEngine.Vector3(0f, 0f, 0f));
		UnityEngine.Vector3 vector2 = this.bg.localToWorldMatrix.MultiplyPoint(new UnityEngine.Vector3(this.screenSize.x * 0.5f, 0f, 0f));
		float num = UnityEngine.Vector3.Distance(vector, vector2);
		float num2 = num * (float)UnityEngine.Screen.height / (float)UnityEngine.Screen.width;
		this._cameraMaxScale = num2 / 40f;
	}

	private void Start()
	{
		UnityEngine.Vector3 position = UnityEngine.Camera.mainCamera.transform.position;
		UnityEngine.Vector3 zero = UnityEngine.Vector3.zero;
		float num = UnityEngine.Vector3.Distance(zero, position);
		// Puts the camera on its forward line through the world origin at its current distance; bg
		// then sits 200 units ahead on that line.
		UnityEngine.Camera.mainCamera.transform.position = zero - UnityEngine.Camera.mainCamera.transform.forward * num;
		this.bg.position = UnityEngine.Camera.mainCamera.transform.position + UnityEngine.Camera.mainCamera.transform.forward * 200f;
		UnityEngine.Vector3 vector = new UnityEngine.Vector3(this.screenSize.x * 0.5f, this.screenSize.y * 0.5f);
		vector.x *= UnityEngine.Mathf.Abs(this.bg.localScale.x);
		vector.y *= UnityEngine.Mathf.Abs(this.bg.localScale.y);
		UnityEngine.Vector3 position2 = this.bg.position;
		UnityEngine.Matrix4x4 worldToLocalMatrix = UnityEngine.Camera.mainCamera.transform.worldToLocalMatrix;
		position2 = worldToLocalMatrix.MultiplyPoint(position2);
		// Bounds are the bg centre in camera-local space plus and minus the half extents; the
		// clamps use x and y.
		this._cameraMaxPos = position2 + vector;
		this._cameraMinPos = position2 - vector;
		this._originL2WMatrix = UnityEngine.Camera.mainCamera.transform.localToWorldMatrix;
		this._originW2LMatrix = UnityEngine.Camera.mainCamera.transform.worldToLocalMatrix;
		// With size 40 and scale 0.5 the minimum size is 20.
		this._cameraMinSize = UnityEngine.Camera.mainCamera.orthographicSize * this._cameraMinScale;
		this._cameraMaxSize = UnityEngine.Camera.mainCamera.orthographicSize * this._cameraMaxScale;
		this._touchFinger2 = (this._touchFinger1 = -1);
		// The default previous state is not Drag, so no fling is captured here.
		this.GotoState(ScreenDrag.StateType.Rel);
	}

	private void OnPress(bool isPressed)
	{
		if (Level.Instance == null)
		{
			return;
		}
		if (isPressed)
		{
			this._dragSpeed = 0f;
			this._pressStartTime = UnityEngine.Time.realtimeSinceStartup;
			if ((UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) && UnityEngine.Input.touchCount == 1)
			{
				// On mobile a press that is the only touch clears both slots, so leftover ids
				// cannot block it.
				this._touchFinger2 = (this._touchFinger1 = -1);
			}
			if (this._touchFinger1 < 0)
			{
				this._multiTouch = false;
				this._touchFinger1 = UICamera.currentTouchID;
				this._touchScreenPos1 = UICamera.currentTouch.pos;
				this.GotoState(ScreenDrag.StateType.Sel);
				DebugCheatUi.OnPress(UICamera.currentTouch.pos);
			}
			else if (this._touchFinger1 != UICamera.currentTouchID)
			{
				// A second id while the first is held starts multi-touch and fixes the pinch focus
				// at the midpoint.
				this._multiTouch = true;
				this._touchFinger2 = UICamera.currentTouchID;
				this._touchScreenPos2 = UICamera.currentTouch.pos;
				this._focus = (this._touchScreenPos1 + this._touchScreenPos2) * 0.5f;
			}
		}
		else
		{
			if (this._touchFinger1 == UICamera.currentTouchID)
			{
				this._touchFinger1 = -1;
				if (this._touchFinger2 >= 0)
				{
					// The second finger is promoted and _curScreenPos moved to it, so panning
					// continues without a jump.
					this._touchFinger1 = this._touchFinger2;
					this._touchFinger2 = -1;
					this._curScreenPos = this._touchScreenPos2;
				}
			}
			if (this._touchFinger2 == UICamera.currentTouchID)
			{
				this._touchFinger2 = -1;
			}
			if (this._touchFinger1 == -1)
			{
				this.GotoState(ScreenDrag.StateType.Rel);
			}
		}
		if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Editor)
		{
			// Outside Editor mode each press and release is reported to PlayerNetStateManager.
			PlayerNetStateManager.RecordTime();
			PlayerNetStateManager.OnPlayerOperation();
		}
	}

	private void OnDrag(UnityEngine.Vector2 dt)
	{
		if (Level.Instance == null)
		{
			return;
		}
		if (this._touchFinger1 >= 0 && this._touchFinger2 >= 0)
		{
			if (!this._hasScaleCamera)
			{
				// A shrinking finger distance zooms out: going from 200 to 250 pixels gives -5, so
				// size 40 becomes 35.
				float magnitude = (this._touchScreenPos1 - this._touchScreenPos2).magnitude;
				this._touchScreenPos1 = UICamera.GetTouch(this._touchFinger1).pos;
				this._touchScreenPos2 = UICamera.GetTouch(this._touchFinger2).pos;
				float magnitude2 = (this._touchScreenPos1 - this._touchScreenPos2).magnitude;
				float dt2 = (magnitude - magnitude2) * 0.1f;
				this.ScaleCameraSize(this._focus, dt2);
				this._hasScaleCamera = true;
			}
			this._curScreenPos = this._touchScreenPos1;
			return;
		}
		this._touchScreenPos1 = UICamera.GetTouch(this._touchFinger1).pos;
		// Only the first finger pans; another id just refreshes the position above.
		if (this._touchFinger1 == UICamera.currentTouchID)
		{
			if (this._state != ScreenDrag.StateType.Drag)
			{
				this.GotoState(ScreenDrag.StateType.Drag);
			}
			UnityEngine.Vector3 curScreenPos = this._curScreenPos;
			this._curScreenPos = (UnityEngine.Vector3)UICamera.currentTouch.pos;
			if (!this._bCameraPlayAnim && this._enableDragCamera)
			{
				// The camera moves opposite to the finger's world-space motion, keeping the ground
				// under the finger.
				UnityEngine.Vector3 a = UnityEngine.Camera.mainCamera.ScreenToWorldPoint(curScreenPos);
				UnityEngine.Vector3 b = UnityEngine.Camera.mainCamera.ScreenToWorldPoint(this._curScreenPos);
				UnityEngine.Vector3 b2 = b - a;
				UnityEngine.Vector3 position = UnityEngine.Camera.mainCamera.transform.position;
				UnityEngine.Vector3 pos = this._originW2LMatrix.MultiplyPoint(position - b2);
				float orthographicSize = UnityEngine.Camera.mainCamera.orthographicSize;
				float num = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height * orthographicSize;
				// Keeps the view's half width (aspect times size) and half height inside the
				// bounds; Max runs last, so a view larger than the background takes the lower
				// bound.
				pos.x = UnityEngine.Mathf.Min(pos.x, this._cameraMaxPos.x - num);
				pos.x = UnityEngine.Mathf.Max(pos.x, this._cameraMinPos.x + num);
				pos.y = UnityEngine.Mathf.Min(pos.y, this._cameraMaxPos.y - orthographicSize);
				pos.y = UnityEngine.Mathf.Max(pos.y, this._cameraMinPos.y + orthographicSize);
				UnityEngine.Camera.mainCamera.transform.position = this._originL2WMatrix.MultiplyPoint(pos);
				CameraShakeManager.Instance.SetCameraPos(UnityEngine.Camera.mainCamera.transform.position);
			}
			if (this._touchFinger2 < 0 && this._bEnableEvent && this.dragCallBack != null)
			{
				// Uses Input.mousePosition, not the touch position.
				this.dragCallBack(ScreenDrag.GetPickPos(UnityEngine.Input.mousePosition));
			}
		}
	}

	private void Update()
	{
		if (Level.Instance == null)
		{
			return;
		}
		if (this._bCameraPlayAnim)
		{
			this.UpdateCameraAnim(UnityEngine.Time.deltaTime);
			// While an animation plays it owns the camera and any fling is discarded.
			this._dragSpeed = 0f;
		}
		else if (!this._multiTouch && this._state == ScreenDrag.StateType.Rel && this._dragSpeed > 0f)
		{
			UnityEngine.Vector3 vector = this._dragDir * (this._dragSpeed * UnityEngine.Time.deltaTime);
			// Speed drops by eight times itself per second: at 60 fps a speed of 600 moves 10
			// units and falls to 520.
			this._dragSpeed -= this._dragSpeed * 8f * UnityEngine.Time.deltaTime;
			UnityEngine.Vector3 position = UnityEngine.Camera.mainCamera.transform.position;
			UnityEngine.Vector3 pos = this._originW2LMatrix.MultiplyPoint(position + vector);
			float orthographicSize = UnityEngine.Camera.mainCamera.orthographicSize;
			float num = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height * orthographicSize;
			pos.x = UnityEngine.Mathf.Min(pos.x, this._cameraMaxPos.x - num);
			pos.x = UnityEngine.Mathf.Max(pos.x, this._cameraMinPos.x + num);
			pos.y = UnityEngine.Mathf.Min(pos.y, this._cameraMaxPos.y - orthographicSize);
			pos.y = UnityEngine.Mathf.Max(pos.y, this._cameraMinPos.y + orthographicSize);
			UnityEngine.Camera.mainCamera.transform.position = this._originL2WMatrix.MultiplyPoint(pos);
			CameraShakeManager.Instance.SetCameraPos(UnityEngine.Camera.mainCamera.transform.position);
		}
		switch (this._state)
		{
		case ScreenDrag.StateType.Sel:
			if (Level.Instance.levelTime - this._startTime > this.holdTimer && !this._multiTouch)
			{
				this.GotoState(ScreenDrag.StateType.Hold);
			}
			break;
		case ScreenDrag.StateType.Hold:
			if (this._bEnable && this._bEnableEvent && this.touchHoldCallBack != null)
			{
				// Hold fires the callback every frame, besides the call on entering Hold.
				this.touchHoldCallBack(ScreenDrag.GetPickPos(this._curScreenPos));
			}
			break;
		}
	}

	private void LateUpdate()
	{
		this._hasScaleCamera = false;
	}

	private void GotoState(ScreenDrag.StateType st)
	{
		// Entry actions run before _state is stored, so the Rel branch can still see whether the
		// old state was Drag.
		switch (st)
		{
		case ScreenDrag.StateType.Sel:
			this._startTime = Level.Instance.levelTime;
			this._startScreenPos = UICamera.currentTouch.pos;
			this._curScreenPos = this._startScreenPos;
			if (this._bEnable && this._bEnableEvent && this.touchBeginCallBack != null)
			{
				this.touchBeginCallBack(ScreenDrag.GetPickPos(this._startScreenPos));
			}
			break;
		case ScreenDrag.StateType.Drag:
			break;
		case ScreenDrag.StateType.Hold:
			if (this._bEnable && this._bEnableEvent && this.touchHoldCallBack != null)
			{
				this.touchHoldCallBack(ScreenDrag.GetPickPos(this._curScreenPos));
			}
			break;
		case ScreenDrag.StateType.Rel:
			// After a drag, the last touch delta becomes a fling: the direction is from the world
			// point under the finger to where it was one event earlier, the speed that distance
			// over the touch's deltaTime, capped at 2000.
			if (this._bEnable && this._enableDragCamera && UICamera.currentTouch != null && this._state == ScreenDrag.StateType.Drag)
			{
				float deltaTime = UICamera.currentTouch.deltaTime;
				UnityEngine.Vector2 delta = UICamera.currentTouch.delta;
				UnityEngine.Vector3 a = UnityEngine.Camera.mainCamera.ScreenToWorldPoint(this._curScreenPos);
				UnityEngine.Vector3 b = UnityEngine.Camera.mainCamera.ScreenToWorldPoint(this._curScreenPos - new UnityEngine.Vector3(delta.x, delta.y));
				this._dragDir = b - a;
				this._dragSpeed = this._dragDir.magnitude / deltaTime;
				this._dragSpeed = UnityEngine.Mathf.Clamp(this._dragSpeed, 0f, 2000f);
				this._dragDir.Normalize();
			}
			if (this._bEnable && this._bEnableEvent && this.touchEndCallBack != null)
			{
				this.touchEndCallBack(ScreenDrag.GetPickPos(this._curScreenPos));
			}
			break;
		}
		this._state = st;
	}

	private void OnScroll(float delta)
	{
		if (!this._bEnable)
		{
			return;
		}
		// Scrolling by +0.1 lowers the size by 1, zooming in about the mouse.
		delta *= 10f;
		this.ScaleCameraSize(UnityEngine.Input.mousePosition, -delta);
	}

	private void ScaleCameraSize(UnityEngine.Vector3 focus, float dt)
	{
		if (!this._bEnable)
		{
			return;
		}
		this._dragSpeed = 0f;
		// The world point under focus is recorded before resizing so the camera can be shifted
		// back by how far it moved, keeping it under focus.
		UnityEngine.Vector3 a = UnityEngine.Camera.mainCamera.ScreenToWorldPoint(focus);
		float num = UnityEngine.Camera.mainCamera.orthographicSize;
		num += dt;
		num = UnityEngine.Mathf.Min(this._cameraMaxSize, num);
		num = UnityEngine.Mathf.Max(this._cameraMinSize, num);
		// t runs from 0 at minimum size to 1 at maximum; the near clip plane goes from -2000 to
		// -2500 across it.
		float num2 = (num - this._cameraMinSize) / (this._cameraMaxSize - this._cameraMinSize);
		UnityEngine.Camera.mainCamera.nearClipPlane = -2000f - num2 * 500f;
		if (FxPool.Instance.Cloud != null)
		{
			// Clouds are hidden in the nearer half of the range and fade in to full at maximum; t
			// = 0.75 gives alpha 0.5.
			float num3 = num2 * 2f - 1f;
			if (num3 < 0f)
			{
				num3 = 0f;
			}
			FxPool.Instance.Cloud.material.SetColor("_Color", new UnityEngine.Color(1f, 1f, 1f, num3));
		}
		UnityEngine.Camera.mainCamera.orthographicSize = num;
		UnityEngine.Vector3 b = UnityEngine.Camera.mainCamera.ScreenToWorldPoint(focus);
		UnityEngine.Vector3 b2 = b - a;
		UnityEngine.Vector3 position = UnityEngine.Camera.mainCamera.transform.position;
		UnityEngine.Vector3 pos = this._originW2LMatrix.MultiplyPoint(position - b2);
		float orthographicSize = UnityEngine.Camera.mainCamera.orthographicSize;
		float num4 = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height * orthographicSize;
		pos.x = UnityEngine.Mathf.Min(pos.x, this._cameraMaxPos.x - num4);
		pos.x = UnityEngine.Mathf.Max(pos.x, this._cameraMinPos.x + num4);
		pos.y = UnityEngine.Mathf.Min(pos.y, this._cameraMaxPos.y - orthographicSize);
		pos.y = UnityEngine.Mathf.Max(pos.y, this._cameraMinPos.y + orthographicSize);
		UnityEngine.Camera.mainCamera.transform.position = this._originL2WMatrix.MultiplyPoint(pos);
		CameraShakeManager.Instance.SetCameraPos(UnityEngine.Camera.mainCamera.transform.position);
	}

	public static UnityEngine.Vector3 GetPickPos(UnityEngine.Vector3 screenPos)
	{
		// Returns zero when the main camera renders no layers.
		if (UnityEngine.Camera.mainCamera.cullingMask == 0)
		{
			return UnityEngine.Vector3.zero;
		}
		UnityEngine.Vector3 pos = screenPos;
		UnityEngine.Ray ray = UnityEngine.Camera.mainCamera.ScreenPointToRay(pos);
		// d solves origin.y + d * direction.y = 0, giving where the ray meets the y = 0 plane.
		float d = -ray.origin.y / ray.direction.y;
		pos = ray.origin + ray.direction * d;
		return pos;
	}

	public void BackupCamera()
	{
		this._backupCameraPosition = UnityEngine.Camera.mainCamera.transform.position;
		this._backupCameraSize = UnityEngine.Camera.mainCamera.orthographicSize;
	}

	public void ResumeCamera()
	{
		// Writes back position and size directly, without the clamp, clip plane or cloud updates
		// done elsewhere.
		UnityEngine.Camera.mainCamera.orthographicSize = this._backupCameraSize;
		UnityEngine.Camera.mainCamera.transform.position = this._backupCameraPosition;
	}

	public void SetCameraScaleAnim(float scale, float time, UnityEngine.AnimationCurve curve = null)
	{
		CameraAnimScale cameraAnimScale = new CameraAnimScale(UnityEngine.Camera.mainCamera);
		cameraAnimScale.curve = curve;
		cameraAnimScale.lastTime = time;
		// Queued but not started; scale 1 targets 40, clamped to the zoom limits.
		float a = 40f * scale;
		a = UnityEngine.Mathf.Min(this._cameraMaxSize, a);
		a = UnityEngine.Mathf.Max(this._cameraMinSize, a);
		cameraAnimScale.targetSize = a;
		this._cameraAnimList.Add(cameraAnimScale);
	}

	public void PlayGotoNormalCameraAnim()
	{
		this.SetCameraLookTarget(UnityEngine.Vector3.zero, 0f);
		float orthographicSize = UnityEngine.Camera.mainCamera.orthographicSize;
		// Zooms straight out to the maximum about the screen centre; if nothing gets queued,
		// PlayCameraAnim still disables touch until the next Update finds the queue empty.
		this.ScaleCameraSize(new UnityEngine.Vector3((float)UnityEngine.Screen.width * 0.5f, (float)UnityEngine.Screen.height * 0.5f), this._cameraMaxSize - orthographicSize);
		if (!EventManage.Instance.EventFirstAction())
		{
			this.SetCameraScaleAnim(1f, 2f, this.enterSceneAnimationCurve);
		}
		this.PlayCameraAnim();
	}

	public void SetCameraTransAnim(UnityEngine.Vector3 target, float time)
	{
		// A non-positive time moves the camera at once, with no clamp here.
		if (time <= 0f)
		{
			UnityEngine.Camera.mainCamera.transform.position = target;
			return;
		}
		CameraAnimTrans cameraAnimTrans = new CameraAnimTrans(UnityEngine.Camera.mainCamera);
		cameraAnimTrans.lastTime = time;
		cameraAnimTrans.targetPos = target;
		this._cameraAnimList.Add(cameraAnimTrans);
	}

	public void SetCameraLookTarget(UnityEngine.Vector3 target, float time)
	{
		UnityEngine.Vector3 a = target;
		// The world point at the viewport centre at target's z gap; shifting the camera by target
		// minus it centres the target.
		UnityEngine.Vector3 b = UnityEngine.Camera.mainCamera.ViewportToWorldPoint(new UnityEngine.Vector3(0.5f, 0.5f, target.z - UnityEngine.Camera.mainCamera.transform.position.z));
		UnityEngine.Vector3 b2 = b - a;
		UnityEngine.Vector3 position = UnityEngine.Camera.mainCamera.transform.position;
		UnityEngine.Vector3 pos = this._originW2LMatrix.MultiplyPoint(position - b2);
		float orthographicSize = UnityEngine.Camera.mainCamera.orthographicSize;
		float num = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height * orthographicSize;
		pos.x = UnityEngine.Mathf.Min(pos.x, this._cameraMaxPos.x - num);
		pos.x = UnityEngine.Mathf.Max(pos.x, this._cameraMinPos.x + num);
		pos.y = UnityEngine.Mathf.Min(pos.y, this._cameraMaxPos.y - orthographicSize);
		pos.y = UnityEngine.Mathf.Max(pos.y, this._cameraMinPos.y + orthographicSize);
		target = this._originL2WMatrix.MultiplyPoint(pos);
		this.SetCameraTransAnim(target, time);
		// Starts every queued animation, not just this one.
		if (time > 0f)
		{
			this.PlayCameraAnim();
		}
	}

	public void PlayCameraAnim()
	{
		this._bCameraPlayAnim = true;
		this.EnableTouch(false);
		foreach (CameraAnimBase current in this._cameraAnimList)
		{
			current.Play();
		}
	}

	public bool IsPlayCameraAnim()
	{
		return this._bCameraPlayAnim;
	}

	protected void UpdateCameraAnim(float dt)
	{
		if (!this._bCameraPlayAnim)
		{
			return;
		}
		for (int i = 0; i < this._cameraAnimList.Count; i++)
		{
			this._cameraAnimList[i].Update(dt);
			if (!this._cameraAnimList[i].IsPlaying())
			{
				this._cameraAnimList.RemoveAt(i);
				// Steps back so the element that shifts into slot i is not skipped.
				i--;
			}
		}
		UnityEngine.Vector3 position = UnityEngine.Camera.mainCamera.transform.position;
		// The animated position gets the same clamp, clip plane and cloud update as
		// ScaleCameraSize.
		UnityEngine.Vector3 pos = this._originW2LMatrix.MultiplyPoint(position);
		float orthographicSize = UnityEngine.Camera.mainCamera.orthographicSize;
		float num = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height * orthographicSize;
		pos.x = UnityEngine.Mathf.Min(pos.x, this._cameraMaxPos.x - num);
		pos.x = UnityEngine.Mathf.Max(pos.x, this._cameraMinPos.x + num);
		pos.y = UnityEngine.Mathf.Min(pos.y, this._cameraMaxPos.y - orthographicSize);
		pos.y = UnityEngine.Mathf.Max(pos.y, this._cameraMinPos.y + orthographicSize);
		UnityEngine.Camera.mainCamera.transform.position = this._originL2WMatrix.MultiplyPoint(pos);
		CameraShakeManager.Instance.SetCameraPos(UnityEngine.Camera.mainCamera.transform.position);
		float num2 = (UnityEngine.Camera.mainCamera.orthographicSize - this._cameraMinSize) / (this._cameraMaxSize - this._cameraMinSize);
		UnityEngine.Camera.mainCamera.nearClipPlane = -2000f - num2 * 500f;
		if (FxPool.Instance.Cloud != null)
		{
			float num3 = num2 * 2f - 1f;
			if (num3 < 0f)
			{
				num3 = 0f;
			}
			FxPool.Instance.Cloud.renderer.material.SetColor("_Color", new UnityEngine.Color(1f, 1f, 1f, num3));
		}
		if (this._cameraAnimList.Count == 0)
		{
			// Touch comes back on and Update's fling branch is used again.
			this.EnableTouch(true);
			this._bCameraPlayAnim = false;
		}
		CameraShakeManager.Instance.SetCameraPos(UnityEngine.Camera.mainCamera.transform.position);
	}
}
