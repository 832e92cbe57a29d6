/*
 * Shows a property title and a value built as NGUI color-tagged text. The value's tag is chosen by
 * bPositive, then any non-empty addedValue follows with a tag chosen by bAddedPositive and a "+"
 * only when positive.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemHeroSkillProperty")]
class ItemHeroSkillProperty:ItemBase
{
    public UILabel title;
    public UILabel value;
    public void FillData(ItemHeroSkillPropertyData data)
    {
        title.text = data.title;
        value.text = data.value;
        value.color = data.bPositive ? ItemDataBase.greenColor : Color.red;

        string s = string.Empty;
        if (data.bPositive)
        {
            s += "[62ae37]" + data.value + "[-]";
        }
        else
        {
            s += "[ff2325]" + data.value + "[-]";
        }
        if (!string.IsNullOrEmpty(data.addedValue))
        {
            if (data.bAddedPositive)
            {
                s += "[62ae37]+" + data.addedValue + "[-]";
            }
            else
            {
                s += "[ff2325]" + data.addedValue + "[-]";
            }
        }
        // The tagged string replaces the plain text written to value earlier.
        value.text = s;
    }
}
