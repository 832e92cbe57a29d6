/*
 * Shows an unlocked building: "New" for a new unlock, otherwise "x " and its limit, with an icon
 * whose sprite is named after the BuildingType enum value.
 */
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Data;
using AutoGenerate.Type;

[AddComponentMenu("UI/Items/ItemUnlockBuildingSlot")]
class ItemUnlockBuildingSlot : ItemBase
{
	public UILabel limitNumber;

	public UISprite icon;

	public void FillData(ItemUnlockBuildingSlotData data)
	{
		if (data.bNewUnlock)
			limitNumber.text = "New";
		else
			limitNumber.text = "x " + data.limitNumber;

		icon.spriteName = ((BuildingType)data.buildingType).ToString();
	}
}
