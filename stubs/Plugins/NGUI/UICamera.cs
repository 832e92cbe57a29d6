// NGUI stand-in: UICamera and MouseOrTouch, delivering the host's clicks, presses and drags through SendMessage.
using System.Collections.Generic;
using UnityEngine;

public class MouseOrTouch
{
	public Vector2 pos;
	public Vector2 delta;
	public Vector2 totalDelta;
	/// <summary>Seconds between the last two moves of this touch.</summary>
	public float deltaTime;
	public GameObject current;
	public GameObject pressed;
	public float lastMoveTime;
}

public class UICamera : MonoBehaviour
{
	/// <summary>Receives what hits no object (the world under the UI).</summary>
	public static GameObject fallThrough;
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;

	/// <summary>Movement (in pixels) under which a release still counts as a click.</summary>
	public static float touchClickThreshold = 40f;

	static readonly Dictionary<int, MouseOrTouch> sTouches = new Dictionary<int, MouseOrTouch>();
	static bool sEnabled = true;
	static Camera sCamera;

	public static Camera currentCamera
	{
		get { return sCamera != null ? sCamera : Camera.mainCamera; }
		set { sCamera = value; }
	}

	public static bool isEnabled { get { return sEnabled; } }

	/// <summary>Turns event delivery on or off (off while a level is torn down).</summary>
	public static void EnableUICamera(bool enable)
	{
		sEnabled = enable;
		if (!enable) sTouches.Clear();
	}

	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!sTouches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			sTouches[id] = touch;
		}
		return touch;
	}

	/// <summary>A click on the object, as NGUI delivers it: OnPress(true), OnPress(false), OnClick. False when off or no target.</summary>
	public static bool Click(GameObject target)
	{
		Vector2 center = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		if (!Press(0, center, target)) return false;
		Release(0, center);
		return true;
	}

	/// <summary>Touch id goes down at pos on target (fallThrough when null).</summary>
	public static bool Press(int id, Vector2 pos, GameObject target)
	{
		if (target == null) target = fallThrough;
		if (!sEnabled || target == null || !target.activeInHierarchy) return false;
		MouseOrTouch touch = GetTouch(id);
		touch.pos = pos;
		touch.delta = Vector2.zero;
		touch.totalDelta = Vector2.zero;
		touch.deltaTime = 0f;
		touch.lastMoveTime = Time.realtimeSinceStartup;
		touch.current = target;
		touch.pressed = target;
		Send(id, touch, "OnPress", true);
		return true;
	}

	/// <summary>Touch id moves to pos: OnDrag(delta) to the pressed object.</summary>
	public static void Drag(int id, Vector2 pos)
	{
		MouseOrTouch touch = GetTouch(id);
		if (!sEnabled || touch.pressed == null) return;
		float now = Time.realtimeSinceStartup;
		touch.delta = pos - touch.pos;
		touch.totalDelta = touch.totalDelta + touch.delta;
		touch.deltaTime = Mathf.Max(now - touch.lastMoveTime, Mathf.Max(Time.deltaTime, 0.001f));
		touch.lastMoveTime = now;
		touch.pos = pos;
		Send(id, touch, "OnDrag", touch.delta);
	}

	/// <summary>Touch id goes up: OnPress(false), then OnClick if it moved less than the threshold.</summary>
	public static void Release(int id, Vector2 pos)
	{
		MouseOrTouch touch = GetTouch(id);
		GameObject pressed = touch.pressed;
		if (!sEnabled || pressed == null) return;
		touch.pos = pos;
		Send(id, touch, "OnPress", false);
		if (touch.totalDelta.magnitude < touchClickThreshold && pressed != null && pressed.activeInHierarchy)
			Send(id, touch, "OnClick", null);
		touch.pressed = null;
		touch.current = null;
	}

	static void Send(int id, MouseOrTouch touch, string message, object arg)
	{
		GameObject target = touch.pressed;
		if (target == null) return;
		currentTouchID = id;
		currentTouch = touch;
		if (arg == null) target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		currentTouch = null;
		currentTouchID = -1;
	}
}
