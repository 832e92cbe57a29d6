/*
 * Manages a scrolling list of ListItemBase rows built from an item prefab under a UIGrid. Awake
 * finds the grid, the draggable panel and the grid transform. The static Create methods
 * instantiate a list widget under a parent and set its item prefab, click delegate and clip size.
 * A refresh hides every row, grows the pool to one row per data entry, fills and activates rows in
 * order with uID equal to the index, then sizes and places the grid. Rows send clicks back through
 * OnGridButtonClicked, which passes the clicked row to the delegate.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerate.Type;

/// <summary>
/// UI列表基类
/// </summary>
[AddComponentMenu("UI/Items/ListBase")]
public class ListBase : ItemBase {

    public delegate void OnListItemClicked(ListItemBase item);
    
    /// <summary>
    /// gridItem预制对应的名称
    /// </summary>
    public string prefabName;

    /// <summary>
    /// gridItem的预制，用来生成新的gridItem实例
    /// </summary>
    public GameObject itemPrefab;

	/// <summary>
	/// 默认ListBase预制路径
	/// </summary>
    private static string defaultListBasePath = "ui_view/items/UIWidget/ListWidget";
    
    /// <summary>
    /// 当ListItem被点击之后要调用的list的回调
    /// </summary>
    public OnListItemClicked delegateOnListItemClicked;

    //变量表
	public bool autoCalcGridHeight = true; //表示是否自动调节Grid的高度，等于Item的高度
    public bool autoAdjustGridPosition = true; //内部是否自动调节UIGrid的位置，以保证第一项从clipping的区域的顶端开始显示
    public bool isDragable = true; //表示内种GridItem能否被拖动，对于排行帮会界面使用了listItem的子控件的状况下，不可拖动

    protected UIGrid gridScript = null;
    protected UIDraggablePanel draggableScript = null;
    protected UIPanel panelScript = null;
	protected Transform gridTrans;

    /// <summary>
    /// This pool only grows. Rows past the current data length are deactivated and given uID -1
    /// rather than destroyed.
    /// </summary>
    protected List<ListItemBase> listItems = new List<ListItemBase>();

	/// <summary>
	/// The default widget prefab is loaded once by CreateListWidgetFromPath and shared by every
	/// list.
	/// </summary>
	private static GameObject defaultListBase = null;

    /// <summary>
    /// 根据数据ItemDataBase来刷新所有list的items
    /// </summary>
    /// <param name="data"></param>
    public void RefreshItemsByData(ItemDataBase[] data)
    {
        // All rows are hidden first, so rows past the new data length stay hidden; the fill loop
        // reactivates only the ones it fills.
        DeActionItems();
        // data must not be null; an empty array leaves every row hidden.
        EnsureCapacity(data.Length);

        FillDataByItemData(data);

        RePosition();
    }
    /// <summary>
    /// 根据Object来刷新Items
    /// </summary>
    public void RefreshItemsByObjects(object[] data)
    {
        DeActionItems();
        EnsureCapacity(data.Length);
        FillDataByObjects(data);

        RePosition();
    }

    private void FillDataByItemData(ItemDataBase[] data)
    {
        // This relies on EnsureCapacity having made at least data.Length rows. uID is set to the
        // position so a click can index straight back into listItems.
        for (int i = 0; i < data.Length; i++)
        {
            listItems[i].FillData(data[i]);
            listItems[i].uID = i;
            listItems[i].Active();
        }
    }
    private void FillDataByObjects(object[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            listItems[i].FillDataByObject(data[i]);
            listItems[i].uID = i;
            listItems[i].Active();
        }
    }
    /// <summary>
    /// 重新分配listItem的个数
    /// </summary>
    /// <param name="count"></param>
    private void EnsureCapacity(int count)
    {
        // A count of zero or less leaves the pool unchanged.
        if (count < 1)
            return;
        
        // With 5 rows and a count of 8, three rows are added. With 5 rows and a count of 2,
        // leftCount is -3, and rows 2 to 4 are deactivated and given uID -1 so GetItemByUID no
        // longer finds them.
        int leftCount = count - listItems.Count;
        for (; leftCount > 0; leftCount--)
        {
			AddNewGridItem();
        }
        if (leftCount < 0)
        {
            for (int i = count; i < listItems.Count; i++)
            {
                listItems[i].DeActive();
                listItems[i].uID = -1;
            }
        }

    }
	private void RePosition()
	{
        if (gridScript.transform.GetChildCount() <= 0)
			return;

	    if (autoCalcGridHeight)
	    {
	        // The cell height comes from the first child's widget bounds, so every row is spaced
	        // by the first row's height.
	        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(gridScript.transform.GetChild(0));
	        gridScript.cellHeight = bounds.size.y;
	    }
	    if (autoAdjustGridPosition)
	    {
	        if (panelScript == null)
	        {
	            panelScript = gameObject.GetComponentInChildren<UIPanel>();
	        }
	        if (panelScript == null)
	        {
	            DebugLog.Log("Can't find UIPanel Script in children!");
	        }
	        // The grid is placed so the first cell's center sits half a cell below the top of the
	        // clip area: a clip height of 400 and a cell of 50 give y = 200 - 25 = 175.
	        gridTrans.localPosition = new Vector3(0, panelScript.clipRange.w / 2 - gridScript.cellHeight*0.5f, 0);
	    }
	  	// The reposition is requested after the cell height changes, so the grid lays out rows
	  	// with the new spacing. The draggable panel is then reset to its start.
	  	gridScript.repositionNow = true;
        if ( draggableScript )
        {
            draggableScript.ResetPosition();
        }
	}

    void DeActionItems()
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            NGUITools.SetActive(listItems[i].gameObject, false);
        }
    }

    /// <summary>
    /// 通过uid查找对应的GridItem
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ListItemBase GetItemByUID(int id)
    {
        // Unused rows carry uID -1, so a non-negative id only matches a filled row; the first
        // match is returned.
        foreach (ListItemBase item in listItems)
        {
            if (item.uID == id)
                return item;
        }
        return null;
    }

    /// <summary>
    /// 当grid中的某一个按钮被点击之后调用，传递参数为按钮对应的索引
    /// </summary>
    /// <param name="uid"></param>
    public void OnGridButtonClicked(int uid)
    {
        DebugLog.Log("button clicked! uID is:" + uid);
        if (delegateOnListItemClicked != null)
        {
            // uid is used directly as a listItems index, which works because the fill loops set
            // uID to the index.
            delegateOnListItemClicked(listItems[uid]);
        }
    }
    /// <summary>
    /// 设置List裁切区域的大小
    /// </summary>
    /// <param name="rect"></param>
    public void SetClipSize(Vector4 rect)
    {
		// The UIPanel is found on first use and cached; without one, the clip size is left alone.
		if (panelScript == null)
		{
			panelScript = gameObject.GetComponentInChildren<UIPanel>();
		}
		if (panelScript != null)
		{
        	panelScript.clipRange = rect;
		}
    }

    /// <summary>
    /// 创建ListWidget
    /// </summary>
    /// <param name="parent">list的父级节点</param>
    /// <param name="widgetPrefab">ListWidget的预制</param>
    /// <param name="itemPrefab">ListItem的预制</param>
    /// <param name="deleget">Item被点击后的回调</param>
    /// <returns></returns>
    public static ListBase CreateListWidgetWithoutChange(Transform parent, GameObject widgetPrefab, GameObject itemPrefab, OnListItemClicked deleget = null)
    {
        // Returns null if any of the three arguments is missing.
        if (widgetPrefab == null || parent == null || itemPrefab == null) return null;

        GameObject widget = Instantiate(widgetPrefab) as GameObject;
        // Assigning transform.parent keeps world scale, so matching the parent's world scale first
        // leaves the widget with a local scale of about one.
        widget.transform.localScale = parent.lossyScale;
        widget.transform.parent = parent;

        ListBase listScript = widget.GetComponent<ListBase>();
        listScript.itemPrefab = itemPrefab;
        listScript.delegateOnListItemClicked = deleget;
        // Without a click delegate, rows are made non-draggable too. This still takes effect
        // because rows are only created later, during a refresh.
        if (deleget == null)
        {
            listScript.isDragable = false;
        }

        return listScript;
    }
    public static ListBase CreateListWidget(Transform parent, GameObject widgetPrefab, GameObject itemPrefab, 
        Vector3 centerDownPos, Vector2 clipWH, OnListItemClicked deleget = null)
    {
        if (widgetPrefab == null || parent == null || itemPrefab == null) return null;

        GameObject widget = Instantiate(widgetPrefab) as GameObject;
        widget.transform.localScale = parent.lossyScale;
        widget.transform.parent = parent;

		Vector3 pos =  centerDownPos;
		// centerDownPos is applied after parenting, so it is a position relative to the parent.
		widget.transform.localPosition = pos;
		
        ListBase listScript = widget.GetComponent<ListBase>();
        listScript.itemPrefab = itemPrefab;
        listScript.delegateOnListItemClicked = deleget;
        if (deleget == null)
        {
            listScript.isDragable = false;
        }
        
        // The clip center stays at 0,0; only the width and height come from clipWH.
        Vector4 clipRange = new Vector4(0, 0, clipWH.x, clipWH.y);
        listScript.SetClipSize(clipRange);
        return listScript;
    }
    public static ListBase CreateListWidgetFromPath(Transform parent, string itemPrefabPath, 
        Vector3 centerDownPos, Vector3 clipWH, OnListItemClicked deleget = null)
    {
        DebugLog.Assert(!string.IsNullOrEmpty(itemPrefabPath));

        GameObject itemPrefab = Resources.Load(itemPrefabPath) as GameObject;
        DebugLog.Assert(itemPrefab != null);

		defaultListBase = defaultListBase != null ? defaultListBase : Resources.Load(defaultListBasePath) as GameObject;
        // clipWH is a Vector3 here and becomes a Vector2 for CreateListWidget, dropping z.
        return CreateListWidget(parent, defaultListBase, itemPrefab, centerDownPos, clipWH, deleget);
    }
    void Awake()
    {
        Init();
    }

    protected override void Init()
    {
        // The lookups run only while gridScript is unset. If no UIGrid is found, the method stops
        // before gridTrans is set, and the next Init tries again.
        if (gridScript == null)
        {
			gridScript = gameObject.GetComponentInChildren<UIGrid>();
			draggableScript = gameObject.GetComponentInChildren<UIDraggablePanel>();
            if (gridScript == null)
            {
                DebugLog.LogError("Can't find UIGrid Script in children!");
                return;
            }
			gridTrans = gridScript.transform;
			// A list without a UIDraggablePanel is forced non-draggable, overriding the serialized
			// setting.
			if (draggableScript == null)
			{
				isDragable = false;
			}
        }
    }

    /// <summary>
    /// 增加一个新的Grid节点
    /// </summary>
    /// <returns></returns>
	ListItemBase AddNewGridItem()
	{
		// New rows are parented to the grid at unit scale and zero position; the grid's reposition
		// places them later.
		GameObject item = Instantiate(itemPrefab) as GameObject;
		Transform tran = item.transform;
		tran.parent = gridTrans;
		tran.localScale = Vector3.one;
		tran.localPosition = Vector3.zero;

        UIDragPanelContents panelContent = item.GetComponent<UIDragPanelContents>();
        // A draggable row gets a UIDragPanelContents that points at this list's panel, so dragging
        // a row scrolls the list. Otherwise an existing one is disabled.
        if (isDragable)
        {
            if (panelContent == null)
            {
                panelContent = item.AddComponent<UIDragPanelContents>();
            }
            panelContent.draggablePanel = draggableScript;
        }
        else
        {
            if (panelContent != null)
                panelContent.enabled = false;
        }

		ListItemBase listItem = item.GetComponent<ListItemBase>();
        // The item prefab must carry a ListItemBase component.
        DebugLog.Assert(listItem != null);
		listItems.Add(listItem);
		return listItem;
	}
}
