/*
 * Shows a barracks training queue as up to five slots and lets the player remove queued troops.
 * RefreshItemsByData walks the queue from back to front, so the queue's first entry ends up last
 * in the list. FillDataByItemData treats that last slot as the one in training, stores it in
 * curTrainingSlot and hides the progress bar on the other slots. Each slot's remove button calls
 * OnRemove.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Panels/PanelTroopTrainingSlotList")]
class PanelTroopTrainingSlotList : PanelGrid
{
	public ItemTroopTrainingQueueSlot curTrainingSlot;
	
	private BuildingBarracks _barracks;
	
	public void RefreshItemsByData( Role role, BuildingBarracks barracks )
	{
		_barracks = barracks;
        List<ItemDataBase> tmp = new List<ItemDataBase>( 5 );
		
		List<int> troopTypes = barracks.ProducingQueue;
		EncryptedList<int> troopNums = barracks.ProducingNum;

		// All slots share one status: 1 while the barracks is producing and 0 otherwise.
		int status = barracks.IsProducing ? 1 : 0;

		for( int i = troopTypes.Count - 1; i >= 0; --i ) {
			// Only queue indexes 0 to 4 are shown, and later entries are skipped.
			if( i >= 5 ) {
				continue;
			}
			int type = troopTypes[i];
			int val = troopNums[i];
			ItemTrainingQueueSlotData itd = new ItemTrainingQueueSlotData();
			itd.troopType = type;
			itd.icon = ((AutoGenerate.Type.TroopName)type).ToString() + "Icon";
			itd.count = val;
			itd.status = status;
			itd.delRemove = new ItemButton.OnButtonIdxPressedDelegate( OnRemove );
			tmp.Add( itd );
		}
		
		// Cleared here so that only the fill pass sets it again.
		curTrainingSlot = null;
		
		RefreshItemsByData( tmp ,false);
	}

	protected override void FillDataByItemData( List<ItemDataBase> data )
	{
		for( int i = 0; i < data.Count; ++i ) {
			ItemTroopTrainingQueueSlot item = _buttons[i] as ItemTroopTrainingQueueSlot;
			if (item==null)
			{
				continue;
			}

			bool isCurTraining = false;
			if( i == data.Count - 1 ) {
				isCurTraining = true;
				curTrainingSlot = item;
			} else {
				item.curTrainProgress.DeActive( );
			}
			item.FillData( data[i] as ItemTrainingQueueSlotData, isCurTraining );
		}
	}
	private void OnRemove( int type )
	{
		AudioManager.Instance.PlayClip( "sfx_Trainning_click", AudioManager.AudioType.sfx);
		// A type matching the soldier in production goes through the producing-soldier removal.
		// Any other queued type is removed by type.
		if (type==_barracks.ProducingSoldierType)
		{
			_barracks.RemoveProducingSoldier();
		}
		else
		{
			_barracks.RemoveSoldier(type);
		}
	}
}
