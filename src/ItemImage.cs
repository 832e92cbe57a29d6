/*
 * Sets the title when one is assigned, then the sprite's icon.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemImage")]
class ItemImage:ItemBase
{
	public UILabel title;
	public UISprite sprite;

    public void FillData(string text, string iconName)
    {
        if (title)
        {
            title.text = text;
        }
        sprite.spriteName = iconName;
    }
}
