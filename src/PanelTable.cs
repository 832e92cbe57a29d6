using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list of rows of different heights (messages, chat lines). itemPrefabs holds one row
/// prefab per item type (ITableItemData.GetItemType). Rows are reused between refreshes: row i is
/// kept while its type stays the same, and rows beyond the data are hidden.
/// </summary>
[AddComponentMenu("UI/Panels/PanelTable")]
class PanelTable : PanelBase
{
    public GameObject[] itemPrefabs;
    public UITable table;
    public UIDraggablePanel draggablePanel;

    private readonly List<TableItemBase> _items = new List<TableItemBase>();
    private readonly List<int> _itemTypes = new List<int>();

    public void RefreshItemsByData(List<ITableItemData> datas)
    {
        Transform parent = table != null ? table.transform : transform;
        for (int i = 0; i < datas.Count; i++)
        {
            int type = datas[i].GetItemType();
            if (i < _items.Count && _itemTypes[i] != type)
            {
                Destroy(_items[i].gameObject);
                _items[i] = CreateItem(type, parent);
                _itemTypes[i] = type;
            }
            else if (i >= _items.Count)
            {
                _items.Add(CreateItem(type, parent));
                _itemTypes.Add(type);
            }
            TableItemBase item = _items[i];
            // Names sort the rows in the table in data order.
            item.name = i.ToString("D4");
            item.gameObject.SetActive(true);
            item.FillData(datas[i]);
        }
        for (int i = datas.Count; i < _items.Count; i++)
        {
            _items[i].gameObject.SetActive(false);
        }
        if (table != null)
        {
            table.repositionNow = true;
        }
    }

    private TableItemBase CreateItem(int type, Transform parent)
    {
        GameObject go = Instantiate(itemPrefabs[type]) as GameObject;
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        return go.GetComponent<TableItemBase>();
    }

    /// <summary>
    /// Scrolls to the given drag amounts: 0 is the top (left) end, 1 the bottom (right) end.
    /// </summary>
    public void SetContentPosition(float x, int y)
    {
        if (draggablePanel != null)
        {
            draggablePanel.SetDragAmount(x, y, false);
        }
    }
}
