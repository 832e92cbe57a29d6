/*
 * Shows the troops already trained in the army camps. There is one slot per troop type with a
 * positive count, followed by empty slots so the grid gets as many entries as the camp manager
 * reported types. FillDataByItemData fills the trained-slot items by index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("UI/Panels/PanelTroopTrainedSlotList")]
class PanelTroopTrainedSlotList : PanelGrid {
	public void RefreshItemsByData( Role role )
	{
        List<ItemDataBase> tmp = new List<ItemDataBase>( 5 );

		List<int> troopTypes, troopNums;
		role.CampManager.GetTroops( out troopTypes, out troopNums );
		
		for( int i = 0; i < troopTypes.Count; ++i ) {
			int type = troopTypes[i];
			int val = troopNums[i];
			ItemTrainedSlotData itd = new ItemTrainedSlotData();
			if( val <= 0 ) {
				continue;
			}
			itd.troopType = type;
			itd.icon = ((AutoGenerate.Type.TroopName)type).ToString() + "Icon";
			itd.count = val;
			itd.lv = role.ResearchCenterManager.GetTroopData( type ).Level;
			tmp.Add( itd );
		}

		// Padding equals the number of types skipped. For example, five types with two at zero
		// give three troop slots and two empty ones.
		for( int i = 0, count = troopTypes.Count - tmp.Count; i < count; ++i ) {
			ItemTrainedSlotData itd = new ItemTrainedSlotData();
			itd.troopType = -1;
			itd.icon = string.Empty;
			itd.count = 0;
			tmp.Add( itd );
		}

		RefreshItemsByData( tmp ,false);
	}

	protected override void FillDataByItemData( List<ItemDataBase> data )
	{
		for( int i = 0; i < data.Count; ++i ) {
			ItemTroopTrainedSlot item = _buttons[i] as ItemTroopTrainedSlot;
			if (item==null)
			{
				continue;
			}
			item.FillData( data[i] as ItemTrainedSlotData );
		}
	}
}
