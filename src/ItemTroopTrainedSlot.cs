/*
 * Shows one trained-troop slot. An empty slot that is not a clan troop hides the icon and switches
 * the background to its "Lock" variant. Any other slot shows the icon, the count and a level bar.
 */
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Type;

[AddComponentMenu("UI/Items/ItemTroopTrainedSlot")]
class ItemTroopTrainedSlot : ItemBase
{
	public UISprite bg;

	public Transform iconRoot;

	public UISprite icon;

	public UILabel trainingNumber;

	public UISprite lv;

    string bgName;

	protected override void Init()
	{
		base.Init();
        // The prefab's background sprite name is saved once in Init, so the "Lock" suffix can be
        // added and removed without piling up.
        if (bg != null)
            bgName = bg.spriteName;
	}

	public void FillData(ItemTrainedSlotData data)
	{
		if (data.troopType <= 0 && ! data.IsClanTroop)
		{
			iconRoot.gameObject.SetActive(false);
            if (bg != null)
				bg.spriteName = bgName + "Lock";
		}
		else
		{
			iconRoot.gameObject.SetActive(true);
            if (bg != null)
				bg.spriteName = bgName;
			
			icon.spriteName = data.icon;
			
			if (data.count > 0)
			{
				trainingNumber.text = "x" + data.count;
			}
			else
			{
				trainingNumber.text = string.Empty;
			}
		}
		// The level bar depends only on count, so a slot with a troop but a zero count hides it.
		if (lv != null)
		{
			if (data.count > 0)
			{
				lv.gameObject.SetActive(true);
				float h = lv.transform.localScale .y;
				float w = h * data.lv;
				lv.transform.localScale = new Vector3(w, h , 1);
			}
			else
			{
				lv.gameObject.SetActive(false);
			}
		}
	}
}
