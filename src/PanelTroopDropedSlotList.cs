/*
 * Fills a nine-slot grid with what can be dropped in battle, in this order: the troop stacks, an
 * optional alliance-troop slot, an optional hero slot, then empty padding. The list order decides
 * which grid cell each slot lands in, because FillDataByItemData pairs data and items by index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Panels/PanelTroopDropedSlotList")]
class PanelTroopDropedSlotList : PanelGrid
{
	public void RefreshItemsByData( List<DropedTroopInfo> dropedTroopInfos, bool isDropAllianceTroop = false, DropedHeroInfo dropedHero = null)
	{
		List<ItemDataBase> tmp = new List<ItemDataBase>(9);
		
		if( dropedTroopInfos != null )
		{
			for( int i = 0; i < dropedTroopInfos.Count; ++i )
			{
				int type = dropedTroopInfos[i].type;
				int val = dropedTroopInfos[i].number;
				// Stacks with zero troops get no slot, so the shown troops are packed to the
				// front.
				if( val == 0 )
				{
					continue;
				}
				ItemTrainedSlotData itd = new ItemTrainedSlotData();
				itd.troopType = type;
				itd.icon = ((AutoGenerate.Type.TroopName)type).ToString() + "Icon";
				itd.count = val;
				itd.lv = dropedTroopInfos[i].lv;
				tmp.Add( itd );
			}
		}

		if (isDropAllianceTroop == true) {
			ItemTrainedSlotData itd = new ItemTrainedSlotData();
			itd.IsClanTroop = true;
			itd.icon = "Allies";

			tmp.Add(itd);
		}

		// A hero type of 0 or less counts as no hero. The hero slot has count 0, and its icon name
		// comes from the hero enum instead of the troop enum.
		if (dropedHero != null && dropedHero.type > 0)
		{
			ItemTrainedSlotData itd = new ItemTrainedSlotData();
			itd.troopType = dropedHero.type;
			itd.icon = ((AutoGenerate.Type.HeroName)dropedHero.type).ToString() + "Icon";
			itd.count = 0;
			tmp.Add(itd);
		}
		
		// Padding slots use type -1 and stop at nine. When there are more than nine entries, all
		// of them are still kept.
		for( int i = tmp.Count; i < 9; ++i )
		{
			ItemTrainedSlotData itd = new ItemTrainedSlotData();
			itd.troopType = -1;
			itd.count = 0;
			tmp.Add(itd);
		}
		
		base.RefreshItemsByData( tmp ,false);
	}
	
	protected override void FillDataByItemData( List<ItemDataBase> data )
	{
		for( int i = 0; i < data.Count; ++i )
		{
			ItemTroopTrainedSlot item = _buttons[i] as ItemTroopTrainedSlot;
			if( item == null ) {
				continue;
			}
			item.FillData( data[i] as ItemTrainedSlotData );
		}
	}
}
