/*
 * Item holding one label whose text FillData replaces.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemLabel")]
class ItemLabel:ItemBase
{
    public UILabel label;   
	public void FillData(string text)
    {
		label.text = text;		
	}
}
