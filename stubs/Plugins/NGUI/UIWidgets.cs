// NGUI stand-in: widgets (label, sprite, texture, slider, checkbox, input, buttons), panel, root, anchor and atlas, keeping their state.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;

	/// <summary>Size in units of the local scale (NGUI: one for a plain widget).</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public int lineWidth;

	/// <summary>Printed size in glyphs: the widest line and the number of lines.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			if (string.IsNullOrEmpty(text)) return Vector2.zero;
			string[] lines = text.Split('\n');
			int width = 0;
			foreach (string line in lines) width = Mathf.Max(width, line.Length);
			return new Vector2(width, lines.Length);
		}
	}
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";

	/// <summary>No atlas geometry here: the sprite keeps only its name.</summary>
	public void UpdateUVs(bool force) { }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
	public int numberOfSteps;

	Transform mForeground;
	float mValue = 1f;

	/// <summary>The bar; a slider standing for missing art finds (makes) it by name.</summary>
	public Transform foreground
	{
		get { return mForeground != null ? mForeground : (mForeground = transform.Find("Foreground")); }
		set { mForeground = value; }
	}

	/// <summary>0 to 1, snapped to numberOfSteps when that is above 1.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			mValue = v;
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	bool mChecked = true;
	bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set { Set(value); }
	}

	void Start()
	{
		if (!mStarted) { mStarted = true; mChecked = startsChecked; }
	}

	void OnClick()
	{
		if (!enabled) return;
		// A radio button is switched off only by checking another one in its group.
		if (mChecked && radioButtonRoot != null && !optionCanBeNone) return;
		isChecked = !mChecked;
	}

	void Set(bool state)
	{
		mStarted = true;
		if (mChecked == state) return;
		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (other != this && other.mChecked) other.Set(false);
		}
		mChecked = state;
		if (checkSprite != null)
		{
			Color c = checkSprite.color;
			c.a = state ? 1f : 0f;
			checkSprite.color = c;
		}
		if (onStateChange != null) onStateChange(state);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int maxChars;

	string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
			if (label != null) label.text = mText;
		}
	}
}

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public Color defaultColor = Color.white;
	public float duration = 0.2f;

	protected GameObject Target { get { return tweenTarget != null ? tweenTarget : gameObject; } }

	/// <summary>Puts the target back to its default colour at once.</summary>
	public void ResetTarget()
	{
		TweenColor tc = Target.GetComponent<TweenColor>();
		if (tc != null) tc.enabled = false;
		UIWidget w = Target.GetComponent<UIWidget>();
		if (w != null) w.color = defaultColor;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled) TweenColor.Begin(Target, duration, isPressed ? pressed : defaultColor);
	}
}

public class UIButton : UIButtonColor
{
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return c == null || c.enabled; }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
	}
}

public class UIButtonScale : MonoBehaviour { }

public class UIButtonOffset : MonoBehaviour { }

public class UIButtonRotation : MonoBehaviour { }

public class UIDrawCall
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	/// <summary>Centre x, y and size z (width), w (height) of the clip area, in the panel's space.</summary>
	public Vector4 clipRange;
	public Vector2 clipSoftness = new Vector2(40f, 40f);
}

public class UIRoot : MonoBehaviour
{
	/// <summary>True on a tablet-shaped screen (4:3 or squarer).</summary>
	public static bool IsPadRatios
	{
		get { return Screen.height > 0 && (float)Screen.width / Screen.height < 1.4f; }
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;

	/// <summary>Places the object on its side of the camera's view.</summary>
	public void Refresh(Camera cam)
	{
		uiCamera = cam;
		if (cam == null) return;
		float x = 0.5f, y = 0.5f;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) x = 0f;
		if (side == Side.TopRight || side == Side.Right || side == Side.BottomRight) x = 1f;
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) y = 0f;
		if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) y = 1f;
		Vector3 pos = cam.ViewportToWorldPoint(new Vector3(x + relativeOffset.x, y + relativeOffset.y, 0f));
		pos.z = transform.position.z;
		transform.position = pos;
	}
}
