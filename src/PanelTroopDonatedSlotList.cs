/*
 * Lays out the player's clan-donated troops in a fixed grid of 15 slots. Each entry of the clan
 * manager's soldier list becomes a slot, and empty slots fill the rest so every grid cell gets
 * data. FillDataByItemData gives each slot to the trained-slot item at the same index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Panels/PanelTroopDonatedSlotList")]
class PanelTroopDonatedSlotList : PanelGrid
{
	public void RefreshItemsByData()
	{
		List<ItemDataBase> tmp = new List<ItemDataBase>(15);
		
		List<DropedTroopInfo> dropedTroops = Level.Instance.PlayerRole.ClanManager.soldierInfoList;
		
		for( int i = 0; i < dropedTroops.Count; ++i ) {
			int type = dropedTroops[i].type;
			int val = dropedTroops[i].number;
			ItemTrainedSlotData itd = new ItemTrainedSlotData();
			// An entry with zero or fewer troops keeps its icon, count and level but gets troop
			// type -1.
			if( val > 0 ) {
				itd.troopType = type;
			} else {
				itd.troopType = -1;
			}
			itd.icon = ((AutoGenerate.Type.TroopName)type).ToString() + "Icon";
			itd.count = val;
			itd.lv = dropedTroops[i].lv;
			tmp.Add(itd);
		}
		
		// If there are already 15 or more entries, no padding is added and all entries are kept.
		for( int i = tmp.Count; i < 15; ++i ) {
			ItemTrainedSlotData itd = new ItemTrainedSlotData();
			itd.troopType = 0;
			itd.count = 0;
			itd.icon = string.Empty;
			tmp.Add(itd);
		}
		
		RefreshItemsByData( tmp , false);
	}
	
	protected override void FillDataByItemData( List<ItemDataBase> data )
	{
		for( int i = 0; i < data.Count; ++i ) {
			ItemTroopTrainedSlot item = _buttons[i] as ItemTroopTrainedSlot;
			if( item == null ) {
				continue;
			}
			item.FillData( data[i] as ItemTrainedSlotData );
		}
	}
}
