/*
 * Shows a troop's training cost, HP and DPS as progress bars measured against its max research
 * level. The bonus part comes from the active hero's equipment rather than from research.
 * RefreshItemsByData builds the rows and hands them to the base RefreshItemsByData.
 * FillDataByItemData then fills the progress-bar items index by index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("UI/Panels/PanelTroopAttributeList")]
class PanelTroopAttributeList : PanelGrid
{
	public void RefreshItemsByData( Role role, int troopType )
	{
		List<ItemDataBase> tmp = new List<ItemDataBase>();
		
		ItemProcessBarData data = new ItemProcessBarData();
		
		TroopData currTroopData = role.ResearchCenterManager.GetTroopData( troopType );
		TroopData finalTroopData = role.ResearchCenterManager.GetTroopData( troopType, role.ResearchCenterManager.GetMaxLevel( troopType ) );
		
		data.spriteName = "Energy";
		data.lableText = Localization.instance.Get( "TROOP_TRAINING_COST" );
		data.maxValue = finalTroopData.TrainingCost;
		// Training cost gets no bonus, so its plusValue keeps the default of a new
		// ItemProcessBarData.
		data.curValue = currTroopData.TrainingCost;
		
		tmp.Add( data );
		
		// The hero is looked up from the global player role, not from the role argument. If no
		// hero matches, HP and DPS get no bonus.
		HeroBase pvpHero = HeroBase.GetHeroByName(Level.Instance.PlayerRole.currentActiveHeroName);
		
		data = new ItemProcessBarData();
		data.spriteName = "Hp";
		data.lableText = Localization.instance.Get( "UNIT_HP" );
		data.maxValue = finalTroopData.Hp;
		data.curValue = currTroopData.Hp;
		if( pvpHero != null ) {
			// The bonus is the current value scaled by the equipment buff. For example, HP 200
			// with a buff of 0.1 adds 20.
			data.plusValue = Convert.ToInt32( currTroopData.Hp * pvpHero.EquipmentPackage.AddLifeBuff );
		}
		
		tmp.Add( data );
		
		data = new ItemProcessBarData();
		data.spriteName = "Dps";
		data.lableText = Localization.instance.Get( "UNIT_DPS" );
		data.maxValue = finalTroopData.Dps;
		data.curValue = currTroopData.Dps;
		if( pvpHero != null ) {
			data.plusValue = Convert.ToInt32(currTroopData.Dps * pvpHero.EquipmentPackage.AddDpsBuff);
		}
		
		tmp.Add( data );
		
		RefreshItemsByData( tmp ,false);
	}
	
	protected override void FillDataByItemData( List<ItemDataBase> data )
	{
		for( int i = 0; i < data.Count; ++i ) {
			ItemProcessBarData tmpData = data[i] as ItemProcessBarData;
			if( tmpData == null ) {
				continue;
			}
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
