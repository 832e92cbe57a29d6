/// <summary>
/// Holds a menu's item list plus its close and back buttons.
/// </summary>
public class EventMenuItem
{
	public System.Collections.Generic.List<ItemBase> ItemList = new global::System.Collections.Generic.List<ItemBase>() ;
 
	public ItemButton EventItemClose;
	public ItemButton EventItemBack;

}
