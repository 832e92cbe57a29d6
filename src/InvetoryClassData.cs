/// <summary>
/// Display data for one inventory category entry: its filter, label, count, icon, selection state,
/// new flag and click callback.
/// </summary>
class InvetoryClassData : ItemDataBase
{
    public enum State
    {
        Normal = 0,
        Selected = 1,
        Invalidate = 2
    }
    public InventoryFilterType FilterType;
    public string name;
    public int quantity;
    public string icon;
    public State state;
    public bool isNew;
    public ItemButton.OnButtonIdxPressedDelegate onClicked;
}
