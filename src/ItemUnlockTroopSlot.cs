/*
 * Shows a troop unlocked by the barracks: a fixed localized caption, and an icon whose sprite name
 * is the TroopName enum name plus "Icon".
 */
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Type;

[AddComponentMenu("UI/Items/ItemUnlockTroopSlot")]
class ItemUnlockTroopSlot : ItemBase
{
	public UILabel unlockedTroopName;

	public UISprite icon;

	public void FillData(ItemUnlockTroopSlotData data)
	{
		string troopName = ((TroopName)data.troopType).ToString();

		unlockedTroopName.text = Localization.instance.Get("BARRACKS_UNLOCK");

		icon.spriteName = troopName + "Icon";
	}
}
