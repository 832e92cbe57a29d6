using UnityEngine;

/// <summary>
/// A row of a PanelTable; rows may differ in height, so the table lays them out with a UITable.
/// The row's data tells through GetItemType which row prefab shows it.
/// </summary>
[AddComponentMenu("UI/Items/TableItemBase")]
public class TableItemBase : ItemBase
{
    public virtual void FillData(ITableItemData data)
    {
    }
}
