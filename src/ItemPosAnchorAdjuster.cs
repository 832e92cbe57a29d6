using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// angular gui anchor adjuster: similar for ItemPosAdjuster, but make items fit together [Useful for button groups]
/// </summary>
[ExecuteInEditMode]
class ItemPosAnchorAdjuster : ItemAdjusterBase
{
    public enum Direction
    {
        Down,
        Up,
    }
    public enum Anchor
    {
        Left,
        Center,
        Right,
    }
    /// <summary>
    /// The number of columns before wrapping around.
    /// </summary>

    public int columns;
    /// <summary>
    /// Anchor to be used on items
    /// </summary>
    public Anchor anchor = Anchor.Center;
    /// <summary>
    /// Listing direction along the Y axis.
    /// </summary>
    public Direction direction;
	/// <summary>
	/// Should we account for inactive objects? If so, performance will be reduced due to constant checking
	/// </summary>
    public bool hideInactive = true;
    /// <summary>
    /// Whether the child controls will be sorted by name.
    /// For example you may wish to name items 1, 2, 3, etc.
    /// </summary>
    public bool sorted;
    /// <summary>
    /// Padding between the elements.
    /// </summary>
    public Vector2 padding = Vector2.zero;

    /// <summary>
    /// Whether to re-position items now.
    /// </summary>
    public bool repositionNow;
    /// <summary>
    /// Callback triggered after the positions have been updated.
    /// </summary>
    public OnReposition onReposition;
    /// <summary>
    /// Delegate type declaration
    /// </summary>
    public delegate void OnReposition();

    // Changed children metric
    List<Transform> mChildren = new List<Transform>();
    public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }
    /// <summary>
    /// The list is cached and rebuilt only while it is empty. Reposition clears it so that changes
    /// to active state and sorting take effect.
    /// </summary>
    public List<Transform> children
    {
        get
        {
            if (mChildren.Count == 0)
            {
                Transform t = transform;
                mChildren.Clear();

                for (int i = 0; i < t.childCount; ++i)
                {
                    Transform child = t.GetChild(i);

                    if (child && child.gameObject)
                    {
                        // With hideInactive set, inactive children are left out and take no grid
                        // cell.
                        if (!hideInactive || NGUITools.GetActive(child.gameObject))
                        {
                            mChildren.Add(child);
                        }
                    }
                }

                if (sorted) mChildren.Sort(SortByName);
            }
            return mChildren;
        }
    }

    /// <summary>
    /// Re-position the items.
    /// </summary>
    void RepositionVariableSize(List<Transform> children)
    {
        float xOffset = 0f;
        float yOffset = 0f;

        // One extra row is reserved so a partial last row fits; for example, 7 items in 3 columns
        // give 3 rows. With columns <= 0, everything goes in a single row.
        int maxRowNum = columns > 0 ? children.Count / columns + 1 : 1;
        int maxColNum = columns > 0 ? columns : children.Count;

        Bounds[,] maxBounds = new Bounds[maxRowNum, maxColNum];
        Bounds[] maxColBounds = new Bounds[maxColNum];
        Bounds[] maxRowBounds = new Bounds[maxRowNum];

        int x = 0, y = 0;
        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];

            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);

            Vector3 scale = t.localScale;
            b.min = Vector3.Scale(b.min, scale);
            b.max = Vector3.Scale(b.max, scale);

            maxBounds[y, x] = b;
            // The column and row bounds start as the default zero bounds, so each one also
            // contains the local origin.
            maxColBounds[x].Encapsulate(b);
            maxRowBounds[y].Encapsulate(b);

            // With columns <= 0, x keeps increasing and y stays at 0.
            if (++x >= columns && columns > 0) { x = 0; ++y; }
        }

        // later process
        x = 0;
        y = 0;

        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];

            Bounds b = maxBounds[y, x];
            Bounds maxColBound = maxColBounds[x];
            Bounds maxRowBound = maxRowBounds[y];

            Vector3 pos = t.localPosition;
            pos.x = xOffset + b.extents.x - b.center.x;
            // Aligns each item to the left edge of the widest item in its column, then adds the
            // padding.
            pos.x += (b.min.x - maxColBound.min.x + padding.x);

            switch (anchor)
            {
                case Anchor.Left:
                    break;
                case Anchor.Center:
                    // Centering uses the width of the current row's bounds, not the total width of
                    // the grid.
                    pos.x -= 0.5f * (maxRowBound.size.x);
                    break;
                case Anchor.Right:
                    pos.x -= (maxRowBound.size.x);
                    break;
            }

            if (direction == Direction.Down)
            {
                pos.y = -yOffset - b.extents.y - b.center.y;
                // Now add padding minus half the difference of the heights from this cell and max cell to make functionality as EvenRow aligment
                pos.y += ((b.max.y - b.min.y) - (maxRowBound.max.y - maxRowBound.min.y)) * 0.5f - padding.y;
            }
            else
            {
                pos.y = yOffset + b.extents.y - b.center.y;
                // Now add padding plus half the difference of the heights from max cell and this cell to make functionality as EvenRow aligment
                pos.y -= ((b.max.y - b.min.y) - (maxRowBound.max.y - maxRowBound.min.y)) * 0.5f - padding.y;
            }
            // Each column step is the column width plus padding on both sides.
            xOffset += (maxColBound.max.x - maxColBound.min.x + padding.x * 2f);
            t.localPosition = pos;

            if (++x >= columns && columns > 0)
            {
                x = 0;
                ++y;

                xOffset = 0;
                // The next row moves down by the row height plus padding on both sides.
                yOffset += maxRowBound.size.y + padding.y * 2f;
            }
        }
    }

	/// <summary>
	/// Calling Reposition will force the table to update its contents
	/// </summary>
    public void Reposition()
    {
        // Calls made before Start are deferred to LateUpdate through repositionNow.
        if (mStarted)
        {
            mChildren.Clear();
            List<Transform> ch = children;

            if (ch.Count > 0)
            {
                RepositionVariableSize(ch);
            }

            if (onReposition != null)
            {
                onReposition();
            }
        }
        else repositionNow = true;
    }

    bool mStarted = false;

    void Start()
    {
        mStarted = true;
        Reposition();
    }

	/// <summary>
	/// Its better to acheive static adjusting 
	/// </summary>
    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }
}
