// NGUI stand-in: UITweener and the Tween* components, run over their duration in Update.
using System;
using UnityEngine;

/// <summary>
/// Runs a factor from 0 to 1 over duration in Update, wraps or clamps it by style, eases it by
/// method and an optional curve, and passes it to each subclass's OnUpdate, which sets scale,
/// position, rotation, colour or alpha. A Once tween disables itself on reaching an end, then calls
/// onFinished, the SendMessage receiver and Finished in that order. Begin reuses or adds the
/// component and resets its state.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public float duration = 1f;
	public bool steeperCurves;
	public OnFinished onFinished;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;

	/// <summary>The current tween position, 0 at the start and 1 at the end.</summary>
	public float tweenFactor { get { return mFactor; } }

	void Update()
	{
		// This stub always uses Time.deltaTime, so its tweens follow the time scale, unlike NGUI
		// tweens, which by default ignore it.
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += step * mDirection;
		bool finished = false;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - 1f); mDirection = -1f; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1f; }
		}
		else if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			finished = true;
		}
		Sample(mFactor, finished);
		if (finished)
		{
			// Disabled first, so a callback that plays the tween again keeps it running.
			enabled = false;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			Finished();
		}
	}

	/// <summary>Called once the tween reached its end, after onFinished.</summary>
	protected virtual void Finished() { }

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn:
				val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
				if (steeperCurves) val *= val;
				break;
			case Method.EaseOut:
				val = Mathf.Sin(0.5f * Mathf.PI * val);
				if (steeperCurves) { val = 1f - val; val = 1f - val * val; }
				break;
			case Method.EaseInOut:
				val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
				break;
			case Method.BounceIn: val = Bounce(val); break;
			case Method.BounceOut: val = 1f - Bounce(1f - val); break;
		}
		if (animationCurve != null) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.909090f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	/// <summary>Plays forward (true) or backward (false) from where the tween stands.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Back to the start of the current direction.</summary>
	public void Reset()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.onFinished = null;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public bool updateTable;

	UITable mTable;

	public Transform cachedTransform { get { return transform; } }
	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		scale = from * (1f - factor) + to * factor;
		if (updateTable)
		{
			if (mTable == null) mTable = NGUITools.FindInParents<UITable>(gameObject);
			if (mTable == null) updateTable = false;
			else mTable.repositionNow = true;
		}
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenRotation : UITweener
{
	Quaternion mFrom = Quaternion.identity;
	Quaternion mTo = Quaternion.identity;
	int mCallbackId;
	Action<int> mOnComplete;

	/// <summary>Start and end as Euler angles.</summary>
	public Vector3 from { set { mFrom = Quaternion.Euler(value); } }
	public Vector3 to { set { mTo = Quaternion.Euler(value); } }
	public Quaternion rotation { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		rotation = Slerp(mFrom, mTo, factor);
	}

	/// <summary>Calls onComplete(id) once, when this tween reaches its end.</summary>
	public void SetCompleteCallBack(int id, Action<int> onComplete)
	{
		mCallbackId = id;
		mOnComplete = onComplete;
	}

	public void RemoveCompleteCallBack()
	{
		mOnComplete = null;
	}

	protected override void Finished()
	{
		Action<int> call = mOnComplete;
		mOnComplete = null;
		if (call != null) call(mCallbackId);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.mFrom = comp.rotation;
		comp.mTo = rot;
		return comp;
	}

	static Quaternion Slerp(Quaternion a, Quaternion b, float t)
	{
		float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		if (dot < 0f) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
		float wa = 1f - t, wb = t;
		if (dot < 0.9995f)
		{
			float angle = (float)Math.Acos(dot);
			float sin = (float)Math.Sin(angle);
			wa = (float)Math.Sin(wa * angle) / sin;
			wb = (float)Math.Sin(wb * angle) / sin;
		}
		Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		float len = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	Color mColor = Color.white;

	/// <summary>The colour of the widget on this object (kept here when it has none).</summary>
	public Color color
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : mColor; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; mColor = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		color = from * (1f - factor) + to * factor;
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w == null) return;
		Color c = w.color;
		c.a = from * (1f - factor) + to * factor;
		w.color = c;
	}
}
