/*
 * Lays out a pool of reusable item objects in a child grid and turns on dragging and clipping only
 * when the items overflow the clip size. A caller passes item data to RefreshItemsByData, which
 * grows or hides pooled items through EnsureCapacity and lets a subclass fill them in
 * FillDataByItemData. When the item count has changed it then runs RePosition and CheckIfDragable;
 * otherwise it only resets the position and clip origin. Layout work sets _needReset, and
 * LateUpdate finishes once the grid has no reposition pending: it restores the scroll offset or
 * jumps to a requested item, adds a drag collider, and resets the active items. A grid flagged as
 * a sub-grid registers itself with its parent, and the parent then lays it out during its own
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelGrid")]
class PanelGrid : PanelBase
{
    public enum Side
    {
        Left,
        Center,
        Right,
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
    public bool bSubGrid = false;       //是否为sub
    /// <summary>
    /// Anchor RePosition uses to offset the grid child, for both the horizontal and the vertical
    /// arrangement.
    /// </summary>
    public Side side = Side.Center;
    public UIDrawCall.Clipping clippingType = UIDrawCall.Clipping.None;
    /// <summary>
    /// Clip size along the arrangement axis. Zero skips the overflow check on that axis, so the
    /// grid never becomes draggable there.
    /// </summary>
    public int clipW = 0;
    public int clipH = 0;
    /// <summary>
    /// When positive, RefreshItemsByData derives the grid's per-line count from it and overrides
    /// maxPerLine.
    /// </summary>
    public int maxLine = 0;
    /// <summary>
    /// Copied into the grid in RebuidGrid. Zero leaves the per-line count unlimited in the layout
    /// math, so all active items count as one line.
    /// </summary>
    public int maxPerLine = 0;
    /// <summary>
    /// Overwritten with the first item's measured size in RePosition when autoCalcCellSize is set.
    /// </summary>
    public float cellWidth = 32;
    public float cellHeight = 32;
    /// <summary>
    /// Gap between cells, used in every full-width and full-height sum and added to the grid's cell
    /// pitch when sizes are auto-calculated.
    /// </summary>
    public float blankSize = 4;
    public bool autoCalcCellSize = true;
    public  UIGrid.Arrangement arrangement = UIGrid.Arrangement.Horizontal;
    /// <summary>
    /// Instantiated once for each new pooled item and must carry an ItemBase component.
    /// </summary>
    public GameObject btnPrefabs = null;

    protected UIGrid gridScript = null;
    protected Transform gridTrans = null;
    protected UIDraggablePanel draggablePanelScript = null;
    protected UIPanel panelScript = null;

    /// <summary>
    /// Pool of item objects. Entries below _dataNumber show the current data, and entries at or
    /// past it are hidden.
    /// </summary>
    protected readonly List<ItemBase> _buttons = new List<ItemBase>();

    private bool _isDragable = false;
    /// <summary>
    /// Home local position captured in RebuidGrid. Layout returns the panel here, and the panel's
    /// offset from it is the scroll position that gets saved.
    /// </summary>
    private Vector3 _originalPos;

    /// <summary>
    /// Rebuilt on each refresh from sub-grids that call back through parentGrid while this grid
    /// fills its items.
    /// </summary>
    public List<PanelGrid> subGridList = new List<PanelGrid>();
    public PanelGrid parentGrid = null;
    /// <summary>
    /// Position a sub-grid is put back to before its parent lays it out.
    /// </summary>
    public Vector3 subGridOriginalPos;

    private bool _inited = false;
    /// <summary>
    /// Item count of the last non-empty refresh. It is used to detect an unchanged count and marks
    /// where LateUpdate starts hiding items.
    /// </summary>
    private int _dataNumber = 0;
    /// <summary>
    /// Clip size worked out in CheckIfDragable and reused when the count is unchanged.
    /// </summary>
    private float _clipRangeW = 0;
    private float _clipRangeH = 0;
    private bool _needReset = false;
    /// <summary>
    /// Offset LateUpdate applies with MoveRelative after a reset, so the panel returns to its
    /// earlier scroll position.
    /// </summary>
    public Vector3 _currentMomentum = Vector3.zero;

    /// <summary>
    /// Index to scroll to on the next deferred reset of a draggable grid. -1 means none, and the
    /// value is consumed once used.
    /// </summary>
    public int jumpToItemNow = -1;

    void Awake()
    {
        Init();
		_isDragable = false;
    }

    public void EnableUiPanel(bool bEnable)
    {
		if(panelScript != null)
		{
        }
    }

    /// <summary>
    /// The _inited guard makes the build happen once, even though both Awake and a parent grid's
    /// refresh call this.
    /// </summary>
    protected override  void Init()
    {
        if(!_inited)
        {
            RebuidGrid();
            _inited = true;
        }
    }

    /// <summary>
    /// Creates the child grid object on the first call only and copies the layout settings into it
    /// on every call. Only top-level grids get a drag component; it is limited to the arrangement
    /// axis and left disabled until CheckIfDragable finds overflow. Sub-grids keep a null
    /// draggablePanelScript.
    /// </summary>
    public void RebuidGrid()
    {
        if (gridScript == null)
        {
            GameObject _gridObj = new GameObject("grid");
            _gridObj.transform.parent = transform;
            _gridObj.transform.localPosition = Vector3.zero;
            _gridObj.transform.localScale = Vector3.one;
            gridScript = _gridObj.AddComponent<UIGrid>();
            gridTrans = gridScript.transform;
        }

        gridScript.maxPerLine = maxPerLine;
        gridScript.arrangement = arrangement;
        gridScript.cellWidth = cellWidth;
        gridScript.cellHeight = cellHeight;
		if(!bSubGrid)
		{
            if(draggablePanelScript == null)
            {
                draggablePanelScript = gameObject.AddComponent<UIDraggablePanel>();
            }
            // A scale of (1,0,0) lets drags move the content along x only, and (0,1,0) along y
            // only.
            draggablePanelScript.scale = arrangement == UIGrid.Arrangement.Horizontal ? new Vector3(1, 0, 0) : new Vector3(0, 1, 0);
            draggablePanelScript.disableDragIfFits = true;
            draggablePanelScript.enabled = false;
        }
        // The current position becomes home, so a rebuild after the panel has moved records the
        // moved position.
        _originalPos = transform.localPosition;
    }

    public void RefreshItemsByData(List<ItemDataBase> data, bool bRecordLastPos = false)
    {
        // With bRecordLastPos, the scroll offset from home is kept so LateUpdate can move back to
        // it after the layout resets the position.
        if(bRecordLastPos)
        {
            _currentMomentum = transform.localPosition - _originalPos;
        }
        else
        {
            _currentMomentum = Vector3.zero;
        }
        // Cleared before FillDataByItemData so that sub-grids refreshed inside it can add
        // themselves again through parentGrid.
        subGridList.Clear();
        // Empty data hides every pooled item and returns early, leaving _dataNumber and the layout
        // as they were.
        if(data.Count == 0)
        {
            for (int i = 0; i < _buttons.Count; i++)
            {
                _buttons[i].DeActive();
            }
            return;
        }
        if (maxLine > 0)
        {
            // Ceiling division into maxLine lines. For example, 7 items with maxLine 2 gives 7/2 +
            // 1 = 4 per line, and 8 items give 4.
            gridScript.maxPerLine = data.Count / maxLine + (data.Count % maxLine > 0 ? 1 : 0);
        }

        // Must run before the fill, because subclasses index _buttons by data index.
        EnsureCapacity(data.Count);
        FillDataByItemData(data);


        ///填充子Grid
        if (!bSubGrid)
        {
            // Each registered sub-grid is put back to its saved position, built if needed and laid
            // out. CheckIfDragable stops early for sub-grids.
            for (int j = 0; j < subGridList.Count; j++)
            {
                PanelGrid subScript = subGridList[j];
                if (subScript != null)
                {
                    subScript.transform.localPosition = subScript.subGridOriginalPos;
                    subScript.Init();
                    subScript.RePosition();
                    subScript.CheckIfDragable();
                }
            }
        }
        else if(parentGrid != null)
        {
            // Registration depends on the parent having cleared its list before its own fill step,
            // which the parent's refresh does.
            parentGrid.subGridList.Add(this);
        }
        // A changed count needs a full layout. With the same count, the cell sizes and clip range
        // from the last layout are kept, and only the position, grid and clip origin are reset.
        if (_dataNumber != data.Count)
        {
            RePosition();
            CheckIfDragable();
        }
        else
        {
            transform.localPosition = _originalPos;
            gridScript.Reposition();

            if (_isDragable && panelScript != null && draggablePanelScript != null)
            {
                // The clip rectangle starts at the content's left bound and is centred on y 0. For
                // example, width 400, height 100 and a bounds min x of -30 give a centre of (170,
                // -50).
                UnityEngine.Bounds bound = draggablePanelScript.bounds;
                float halfSpacing = _clipRangeW * 0.5f;
                float halfHeight = _clipRangeH * 0.5f;
                float x = bound.min.x + halfSpacing;
                float y = -1 * halfHeight;
                panelScript.clipRange = new Vector4(x, y, _clipRangeW, _clipRangeH);

                draggablePanelScript.ResetPosition();
            }
            // Lets LateUpdate restore the scroll offset and reset the items once the grid has
            // finished repositioning.
            _needReset = true;
        }
        _dataNumber = data.Count;
    }

    /// <summary>
    /// Deactivates and destroys the item at idx, so later items shift down one index, and lowers
    /// the data count. Indexes outside the pool are ignored. The grid is flagged to reposition, and
    /// the deferred reset runs in LateUpdate once repositionNow is false.
    /// </summary>
    public void RemoveItem(int idx)
    {
        if (idx < 0 || idx >= _buttons.Count)
        {
            return;
        }
        _dataNumber--;
        ItemBase btn = _buttons[idx];
        _buttons[idx].DeActive();
        _buttons.RemoveAt(idx);
        GameObject.Destroy(btn.gameObject);
        gridScript.repositionNow = true;
        _needReset = true;
    }

    public void JumpToItemImmediately(int idx)
    {
        JumpToItem(idx);
    }
    /// <summary>
    /// Aligns the chosen item with the camera's viewport centre along the arrangement axis.
    /// Replacing one coordinate of the item position with the centre's gives the world offset to
    /// move. For example, an item at x 2.5 with the centre at 0 moves the content by -2.5. The
    /// panel is then kept within its bounds. Nothing happens without a drag component or for an
    /// index outside the pool.
    /// </summary>
    protected void JumpToItem(int idx)
    {
        if (draggablePanelScript == null)
        {
            return;
        }

        if (idx < 0 || idx >= _buttons.Count)
        {
            return;
        }
        Vector3 center = UIManager.Instance.uiCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));
        Vector3 itemPos = _buttons[idx].transform.position;
        if (arrangement == UIGrid.Arrangement.Horizontal)
        {
            itemPos.x = center.x;
        }
        else
        {
            itemPos.y = center.y;
        }
        draggablePanelScript.MoveAbsolute(itemPos - _buttons[idx].transform.position);
        draggablePanelScript.RestrictWithinBounds(true);
    }

    /// <summary>
    /// Compares the length of one line of active items with the clip size on the arrangement axis.
    /// On overflow it enables dragging, clipping and item drag hooks; otherwise it turns clipping
    /// and dragging off.
    /// </summary>
    protected void CheckIfDragable()
    {
        if (draggablePanelScript == null)
        {
            return;
        }
        // Any running spring is stopped before the sub-grid early return, so sub-grids with a drag
        // component get this too.
        draggablePanelScript.DisableSpring();

        if (bSubGrid)
        {
            return;     //subGrid不处理
        }
        _isDragable = false;
        // Counts active items only, so hidden pooled items do not make the grid draggable.
        int dataNumber = ButtonCount();
        _clipRangeW = clipW;
        _clipRangeH = clipH;
        if (arrangement == UIGrid.Arrangement.Horizontal)
        {
            if (clipW > 0)
            {
                int buttonCount = dataNumber;
                if (gridScript.maxPerLine > 0)
                {
                    buttonCount = Mathf.Min(buttonCount, gridScript.maxPerLine);
                }
                // Only one line is measured. For example, 6 items, maxPerLine 4, cell 32 and gap 4
                // give 4*32 + 3*4 = 140, so a clipW of 120 overflows.
                float fullW = cellWidth * buttonCount + blankSize * (buttonCount - 1); 
                if (fullW > clipW)
                {
                    _isDragable = true;
                    draggablePanelScript.enabled = true;
                    if (maxLine > 0)
                    {
                        // Cross-axis clip spans maxLine rows. For example, 2 rows of 32 with a gap
                        // of 4 give 68; without maxLine it is a single cell.
                        _clipRangeH = cellHeight * maxLine + blankSize * (maxLine - 1);
                    }
                    else
                    {
                        _clipRangeH = cellHeight;
                    }
                }
            }
        }
        else
        {
            if (clipH > 0)
            {
                int buttonCount = dataNumber;
                if (gridScript.maxPerLine > 0)
                {
                    buttonCount = Mathf.Min(buttonCount, gridScript.maxPerLine);
                }
                float fullH = cellHeight  * buttonCount + blankSize * (buttonCount - 1);
                if (fullH > clipH)
                {
                    _isDragable = true;
                    draggablePanelScript.enabled = true;
                    if (maxLine > 0)
                    {
                        _clipRangeW = cellWidth * maxLine + blankSize * (maxLine - 1);
                    }
                    else
                    {
                        _clipRangeW = cellWidth;
                    }
                }
            }
        }

        if (panelScript == null)
        {
            panelScript = gameObject.GetComponent<UIPanel>();
        }

        if (_isDragable)
        {
            if (panelScript != null)
            {
                // Soft clipping is swapped for hard clipping with no softness, and the field
                // itself is changed, so later calls also use hard clipping.
                if (clippingType == UIDrawCall.Clipping.SoftClip)
                {
                    clippingType = UIDrawCall.Clipping.HardClip;
                    panelScript.clipSoftness = Vector2.zero;
                }
                panelScript.clipping = clippingType;
                UnityEngine.Bounds bound = draggablePanelScript.bounds;
                float halfSpacing = _clipRangeW * 0.5f;;
                float halfHeight = _clipRangeH * 0.5f;
                float x = bound.min.x + halfSpacing;
                float y = -1 * halfHeight;
                panelScript.clipRange = new Vector4(x, y, _clipRangeW, _clipRangeH);
            }

            // Every collider under each pooled item, including inactive ones, gets drag contents
            // that point at this panel, so drags that start on an item scroll the grid. Items with
            // no collider only log a warning.
            for (int i = 0; i < _buttons.Count; i++)
            {
                GameObject go = _buttons[i].gameObject;
                var boxColliders = go.GetComponentsInChildren<BoxCollider>(true);
                if (boxColliders == null || boxColliders.Length == 0)
                {
                    DebugLog.LogWarningFilter(DebugFilter.ui, "ui " + name + " UIDraggablePanel add UIDragPanelContents not found BoxCollider!");
                }
                else
                {
                    foreach (BoxCollider b in boxColliders)
                    {
                        UIDragPanelContents dc = b.gameObject.GetComponent<UIDragPanelContents>();
                        if (dc == null)
                        {
                            dc = b.gameObject.AddComponent<UIDragPanelContents>();
                        }
                        dc.draggablePanel = draggablePanelScript;
                    }
                }
                
            }

            draggablePanelScript.ResetPosition();
            draggablePanelScript.momentumAmount = 70;
        }
        else
        {
            // No overflow: clipping is switched off and the drag component disabled, whatever
            // clippingType is set to.
            if (panelScript != null)
            {
                panelScript.clipping = UIDrawCall.Clipping.None;
            }
            draggablePanelScript.enabled = false;
        }
    }

    /// <summary>
    /// Hook for subclasses to map data[i] onto _buttons[i]. It runs after EnsureCapacity, so the
    /// pool holds at least data.Count items. The base version does nothing.
    /// </summary>
    protected virtual void FillDataByItemData(List<ItemDataBase> data)
    {
       
    }

    /// <summary>
    /// Uses the drag component, which RebuidGrid creates only for grids that are not sub-grids.
    /// </summary>
    public void SetOnDragFinishCallback(UIDraggablePanel.OnDragFinished onDragFinish)
    {
        draggablePanelScript.onDragFinished = onDragFinish;
    }

	/// <summary>
	/// Moves the grid child so the cell block lines up with side, then has the grid lay out its
	/// children. With no children it only restores the home position.
	/// </summary>
	protected void RePosition()
    {
        transform.localPosition = _originalPos;
        if (gridScript.transform.GetChildCount() <= 0)
        {
            return;
        }

        if (autoCalcCellSize)
        {
            // Cell size is taken from the first child alone. The grid's pitch adds blankSize,
            // while cellWidth and cellHeight keep the bare size for the sums below.
            UnityEngine.Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(gridScript.transform.GetChild(0));
            cellWidth = bounds.size.x;
            cellHeight = bounds.size.y;
            gridScript.cellWidth = cellWidth + blankSize;
            gridScript.cellHeight = cellHeight + blankSize;
        }

        int buttonCount = ButtonCount();
        if (arrangement == UIGrid.Arrangement.Horizontal)
        {
            int maxPerLineCount = buttonCount;
            if (gridScript.maxPerLine > 0)
            {
                maxPerLineCount = Mathf.Min(maxPerLineCount, gridScript.maxPerLine);
            }
            // Ceiling division into lines. For example, 10 active items at 4 per line give 2, plus
            // 1 for the remainder, so 3 lines.
            int maxLineNumber = buttonCount / maxPerLineCount;
            if (buttonCount % maxPerLineCount > 0)
            {
                maxLineNumber++;
            }
            float fullW = cellWidth * maxPerLineCount + blankSize * (maxPerLineCount - 1);
            float fullH = cellHeight * maxLineNumber + blankSize * (maxLineNumber - 1);      //全高
            float posX;
            switch (side)
            {
                case Side.Center:
                case Side.Top:
                case Side.Bottom:
                    // Centres the row. With 4 cells of 32, a gap of 4 and a pitch of 36, fullW is
                    // 140 and posX is -70 + 16 = -54, so the cell centres fall at -54, -18, 18 and
                    // 54.
                    posX = -fullW * 0.5f + cellWidth * 0.5f;
                    break;
                case Side.Right:
                case Side.TopRight:
                case Side.BottomRight:
                    posX = -fullW;
                    break;
                case Side.Left:
                case Side.TopLeft:
                case Side.BottomLeft:
                    posX = 0;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            float posY;
            switch (side)
            {
        
                case Side.Left:
                case Side.Center:
                case Side.Right:
                    posY = 0;
                    break;
                case Side.Top:
                case Side.TopLeft:
                case Side.TopRight:
                    // Shifts the row by half a cell so its top or bottom edge, not its centre,
                    // sits on y 0.
                    posY = -cellHeight * 0.5f;
                    break;
                case Side.Bottom:
                case Side.BottomLeft:
                case Side.BottomRight:
                    posY = cellHeight * 0.5f;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            gridTrans.localPosition = new Vector3(posX, posY, -2);

        }
        else
        {
            int maxPerLineCount = buttonCount;
            if (gridScript.maxPerLine > 0)
            {
                maxPerLineCount = Mathf.Min(maxPerLineCount, gridScript.maxPerLine);
            }
            int maxLineNumber = buttonCount / maxPerLineCount;
            if (buttonCount % maxPerLineCount > 0)
            {
                maxLineNumber++;
            }
            // Vertical layout swaps roles: lines run across x and the per-line count runs down y.
            float fullW = cellWidth * maxLineNumber + blankSize * (maxLineNumber - 1);
            float fullH = cellHeight * maxPerLineCount + blankSize * (maxPerLineCount - 1); 
            float posX;
            switch (side)
            {
                case Side.Left:
                case Side.TopLeft:
                case Side.BottomLeft:
                    posX = cellWidth * 0.5f;
                    break;
                case Side.Center:
                case Side.Top:
                case Side.Bottom:
                    posX = 0;
                    break;
                case Side.Right:
                case Side.TopRight:
                case Side.BottomRight:
                    posX = -cellWidth * 0.5f;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            float posY;
            switch (side)
            {
                case Side.Top:
                case Side.TopLeft:
                case Side.TopRight:
                    posY = 0;
                    break;
                case Side.Left:
                case Side.Center:
                case Side.Right:
                    // The first cell starts half the column height minus half a cell above 0. For
                    // example, fullH 140 with cell 32 gives 54.
                    posY = fullH * 0.5f - cellHeight * 0.5f;
                    break;
                case Side.Bottom:
                case Side.BottomLeft:
                case Side.BottomRight:
                    posY = fullH - cellHeight;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            gridTrans.localPosition = new Vector3(posX, posY, -2);
        }
        gridScript.Reposition();
        // The scroll offset and item resets wait for LateUpdate.
        _needReset = true;
    }

    /// <summary>
    /// Deferred work runs only when a reset is pending and the grid is not repositioning. A
    /// draggable grid either jumps to jumpToItemNow or reapplies the saved offset, then gets a
    /// widget collider with drag contents on the panel object itself. Active items are then reset.
    /// </summary>
    void LateUpdate()
    {
        if (_needReset && !gridScript.repositionNow)
        {
            if (_isDragable)
            {
				if (jumpToItemNow >= 0)
				{
					JumpToItem(jumpToItemNow);
					jumpToItemNow = -1;
				}
				else if (draggablePanelScript)
				{
					draggablePanelScript.MoveRelative(_currentMomentum);
					draggablePanelScript.RestrictWithinBounds(true);
				}
                BoxCollider bd = NGUITools.AddWidgetCollider(gameObject);
                if (bd != null)
                {
                    // The collider centre's z is set to 0, keeping its x and y.
                    bd.center = new Vector3(bd.center.x, bd.center.y, 0);
                    UIDragPanelContents surface = gameObject.GetComponent<UIDragPanelContents>();
                    if (surface == null) surface = gameObject.AddComponent<UIDragPanelContents>();
                    surface.draggablePanel = draggablePanelScript;
                }
			}
            _needReset = false;
            for (int i = 0; i < _buttons.Count; i++)
            {
                if (_buttons[i].gameObject.activeSelf)
                {
                    _buttons[i].Reset();
                }
            }
        }
        // Runs every frame, whether or not a reset is pending, and hides any active item at or
        // past the data count.
        for (int i = _dataNumber; i < _buttons.Count; i++)
        {
            if (_buttons[i].gameObject.activeSelf)
            {
                _buttons[i].DeActive();
            }
        }
    }

    /// <summary>
    /// Grows the pool to count, activates the first count items and deactivates the rest. For
    /// example, with a pool of 5 and count 3, need is -2: nothing is created, items 0 to 2 are
    /// active and 3 to 4 hidden. With a pool of 2 and count 5, three items are created. A count
    /// below 1 does nothing.
    /// </summary>
    private  void EnsureCapacity(int count)
    {
        if (count < 1)
        {
            return;
        }
        int need = count - _buttons.Count;
        while (need > 0)
        {
            CreateNewButton();
            need--;
        }

        for (int i = 0; i < count; i++)
        {
            _buttons[i].Active();
        }
        if (need < 0)
        {
            for (int i = count; i < _buttons.Count; i++)
            {
                _buttons[i].DeActive();
            }
        }
    }

    /// <summary>
    /// Returns the live pool list rather than a copy.
    /// </summary>
    public List<ItemBase> GetItemButtons
    {
        get { return _buttons; }
    }

    private int ButtonCount()
    {
        int count = 0;
        foreach (ItemBase button in _buttons)
        {
            if (button.IsActive())
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Instantiates the prefab under the grid child at unit scale and zero position, and removes
    /// any UIPanel on the copy at once. The new item is appended, so its index is its creation
    /// order. A missing ItemBase only trips the assert.
    /// </summary>
    private ItemBase CreateNewButton()
    {
        GameObject go = UnityEngine.Object.Instantiate(btnPrefabs) as GameObject;
        Transform goT = go.transform;
        goT.parent = gridTrans;
        goT.localScale = Vector3.one;
        goT.localPosition = Vector3.zero;
        UIPanel uiPanel = go.GetComponent<UIPanel>();
        if (uiPanel != null)
        {
            UnityEngine.Object.DestroyImmediate(uiPanel);
        }
        ItemBase itemSript = go.GetComponent<ItemBase>();
        DebugLog.Assert(itemSript != null);
        _buttons.Add(itemSript);
        return itemSript;
    }
}
