// NGUI stand-in: NGUITools and NGUIMath helpers (activation, colliders, widget bounds, texture rects).
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>The component on the object or the nearest of its parents, else null.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>Gives the object a box collider around its widgets (kept if it has one).</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}
}

public static class NGUIMath
{
	/// <summary>Bounds of the active widgets under t, in t's local space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Matrix4x4 toLocal = t.worldToLocalMatrix;
		bool first = true;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			Vector2 size = w.relativeSize;
			int p = (int)w.pivot;
			float x0 = p % 3 == 0 ? 0f : (p % 3 == 1 ? -0.5f : -1f) * size.x;
			float y0 = p / 3 == 0 ? -size.y : (p / 3 == 1 ? -0.5f * size.y : 0f);
			Matrix4x4 m = w.transform.localToWorldMatrix;
			for (int c = 0; c < 4; c++)
			{
				Vector3 v = new Vector3(x0 + (c % 2) * size.x, y0 + (c / 2) * size.y, 0f);
				v = toLocal.MultiplyPoint(m.MultiplyPoint(v));
				if (first) { b = new Bounds(v, Vector3.zero); first = false; }
				else b.Encapsulate(new Bounds(v, Vector3.zero));
			}
		}
		return b;
	}

	/// <summary>A pixel rect of a width x height texture as 0..1 coordinates (y from the bottom).</summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.x / width, 1f - (rect.y + rect.height) / height, rect.width / width, rect.height / height);
	}

	/// <summary>The reverse of ConvertToTexCoords, optionally rounded to whole pixels.</summary>
	public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
	{
		float x = rect.x * width;
		float y = (1f - rect.y - rect.height) * height;
		float w = rect.width * width;
		float h = rect.height * height;
		if (round) { x = Mathf.Round(x); y = Mathf.Round(y); w = Mathf.Round(w); h = Mathf.Round(h); }
		return new Rect(x, y, w, h);
	}
}
