// NGUI stand-in: UIGrid and UITable (reposition their children), UIDraggablePanel and UIDragPanelContents.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	public bool hideInactive = true;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	/// <summary>Lays the (active) children out in cells, line after line of maxPerLine.</summary>
	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in UITable.Children(transform, sorted, hideInactive))
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UITable : MonoBehaviour
{
	/// <summary>Children per row; 0 puts them all in one row.</summary>
	public int columns = 1;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void LateUpdate()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	/// <summary>Stacks the children by their widget bounds: columns as wide as their widest, rows as tall as their tallest.</summary>
	public void Reposition()
	{
		List<Transform> list = Children(transform, sorted, hideInactive);
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
		Bounds[] b = new Bounds[list.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[(list.Count + cols - 1) / cols];
		for (int i = 0; i < list.Count; i++)
		{
			b[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
			Vector3 s = list[i].localScale;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b[i].size.x * s.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b[i].size.y * s.y);
		}
		float y = 0f;
		for (int r = 0; r < rowHeight.Length; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; c++)
			{
				int i = r * cols + c;
				Vector3 s = list[i].localScale;
				Vector3 pos = list[i].localPosition;
				pos.x = x + padding.x - b[i].min.x * s.x;
				pos.y = -y - padding.y - b[i].max.y * s.y;
				list[i].localPosition = pos;
				x += colWidth[c] + padding.x * 2f;
			}
			y += rowHeight[r] + padding.y * 2f;
		}
	}

	internal static List<Transform> Children(Transform parent, bool sorted, bool hideInactive)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public Vector3 scale = Vector3.one;
	public bool disableDragIfFits;
	public float momentumAmount = 35f;
	public OnDragFinished onDragFinished;
	public OnDragFinished OnDragStartCallback;

	UIPanel mPanel;
	bool mPressed;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>The content's bounds in the panel's space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform); } }

	/// <summary>Moves the content, keeping the clip area where it is on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(transform.worldToLocalMatrix.MultiplyVector(absolute));
	}

	/// <summary>Scrolls so the clip area shows the content from 0 (left/top) to 1 (right/bottom).</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		Vector3 move = Vector3.zero;
		if (scale.x != 0f && b.size.x > cr.z) move.x = cr.x - Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		if (scale.y != 0f && b.size.y > cr.w) move.y = cr.y - Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		MoveRelative(move);
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	/// <summary>No spring runs here; moves are applied at once.</summary>
	public void DisableSpring() { }

	/// <summary>Pulls the content back so the clip area stays inside it; true if it moved.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		Vector3 move = Vector3.zero;
		if (scale.x != 0f) move.x = Overflow(cr.x - cr.z * 0.5f, cr.x + cr.z * 0.5f, b.min.x, b.max.x);
		if (scale.y != 0f) move.y = Overflow(cr.y - cr.w * 0.5f, cr.y + cr.w * 0.5f, b.min.y, b.max.y);
		if (move.x == 0f && move.y == 0f) return false;
		MoveRelative(move);
		return true;
	}

	static float Overflow(float clipMin, float clipMax, float min, float max)
	{
		if (max - min <= clipMax - clipMin) return clipMax - max;
		if (min > clipMin) return clipMin - min;
		if (max < clipMax) return clipMax - max;
		return 0f;
	}

	/// <summary>A press or release on the content (from UIDragPanelContents).</summary>
	public void Press(bool pressed)
	{
		if (!enabled) return;
		if (pressed && !mPressed && OnDragStartCallback != null) OnDragStartCallback();
		if (!pressed && mPressed)
		{
			RestrictWithinBounds(true);
			if (onDragFinished != null) onDragFinished();
		}
		mPressed = pressed;
	}

	/// <summary>A drag on the content by a screen delta, along the panel's axes.</summary>
	public void Drag(Vector2 delta)
	{
		if (!enabled) return;
		if (disableDragIfFits)
		{
			Bounds b = bounds;
			Vector4 cr = panel.clipRange;
			if (b.size.x <= cr.z && b.size.y <= cr.w) return;
		}
		MoveRelative(new Vector3(delta.x * scale.x, delta.y * scale.y, 0f));
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void OnPress(bool pressed)
	{
		if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
	}
}
