/*
 * Builds three progress-bar rows for a troop type: training cost, HP and DPS. Each row shows the
 * value at the current research level against the value at the max level, plus the gain the next
 * research level would add. RefreshItemsByData gathers these values from the role's research
 * center manager and passes the list to the base RefreshItemsByData. The overridden
 * FillDataByItemData then pushes each row into the progress-bar item at the same index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Panels/PanelTroopAttributeChangeList")]
class PanelTroopAttributeChangeList : PanelGrid {
	public void RefreshItemsByData( int troopType, BuildingResearchCenter researchCenter )
	{
		List<ItemDataBase> tmp = new List<ItemDataBase>( 1 );
		
		TroopData maxLevelData = researchCenter.Role.ResearchCenterManager.GetTroopData( troopType, researchCenter.Role.ResearchCenterManager.GetMaxLevel( troopType ) );
		TroopData curLevelData = researchCenter.Role.ResearchCenterManager.GetTroopData( troopType );
		TroopData nextLevelData = new TroopData();
		// GetNextLevelData fills the passed nextLevelData and returns false when there is no next
		// level, so the troop is then treated as maxed.
		bool isMaxLevel = !researchCenter.GetNextLevelData( troopType, nextLevelData );
		ItemProcessBarData data = null;
		
		{
			data = new ItemProcessBarData();
			data.spriteName = "Energy";
			data.lableText = Localization.instance.Get( "TROOP_TRAINING_COST" );
			// The bar is scaled by the max-level value, so the current value reads as progress
			// toward full research.
			data.maxValue = maxLevelData.TrainingCost;
			data.curValue = curLevelData.TrainingCost;
			if( isMaxLevel ) {
				data.plusValue = 0;
			} else {
				// The bonus is the step to the next level. For example, a current cost of 50 and a
				// next cost of 60 give a plusValue of 10. At max level the bonus is 0.
				data.plusValue = nextLevelData.TrainingCost - curLevelData.TrainingCost;
			}
			
			tmp.Add( data );
		}
		
		{
			data = new ItemProcessBarData();
			data.spriteName = "Hp";
			data.lableText = Localization.instance.Get( "UNIT_HP" );
			data.maxValue = maxLevelData.Hp;
			data.curValue = curLevelData.Hp;
			if( isMaxLevel ) {
				data.plusValue = 0;
			} else {
				data.plusValue = nextLevelData.Hp - curLevelData.Hp;
			}
			
			tmp.Add( data );
		}
		
		{
			data = new ItemProcessBarData();
			data.spriteName = "Dps";
			data.lableText = Localization.instance.Get( "UNIT_DPS" );
			data.maxValue = maxLevelData.Dps;
			data.curValue = curLevelData.Dps;
			if( isMaxLevel ) {
				data.plusValue = 0;
			} else {
				data.plusValue = nextLevelData.Dps - curLevelData.Dps;
			}
			
			tmp.Add( data );
		}
		
		RefreshItemsByData( tmp ,false);
	}
	
	protected override void FillDataByItemData( List<ItemDataBase> data )
	{
		for( int i = 0; i < data.Count; ++i ) {
			ItemProcessBarData tmpData = data[i] as ItemProcessBarData;
			if( tmpData == null ) {
				continue;
			}
			// Rows and grid items are paired by index. A row whose item is not a progress bar is
			// skipped and left untouched.
			ItemProgressBar item = _buttons[i] as ItemProgressBar;
			if( item == null ) {
				continue;
			}
			item.Active( );
			item.FillData2( tmpData.lableText, tmpData.spriteName,
				tmpData.maxValue, tmpData.curValue, tmpData.plusValue,
			              ItemProgressBar.ProgressType.Common,
			              ItemProgressBar.TextSuffixFormat.CurrentMaxCalcOnly );
		}
	}
}
