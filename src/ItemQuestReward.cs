using UnityEngine;

/// <summary>
/// One reward beside its icon; a count that cannot be taken is shown red.
/// </summary>
[AddComponentMenu("UI/Items/ItemQuestReward")]
class ItemQuestReward : ItemBase
{
    public UILabel Count;
    public UISprite Icon;

    public void FillData(ItemQuestRewardData data)
    {
        if (data == null)
        {
            return;
        }
        Count.text = data.Count;
        Count.color = data.IsCountRed ? Color.red : Color.white;
        Icon.spriteName = data.Icon;
    }
}
