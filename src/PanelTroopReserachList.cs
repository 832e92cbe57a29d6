/*
 * Builds the research center's list of troop upgrade buttons, one per troop type except workers.
 * Each entry holds the troop's current level, max level, next-level research cost and any unmet
 * requirement. The research center is stored in _researchCenter and also placed in every entry.
 * FillDataByItemData fills the research buttons by index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("UI/Panels/PanelTroopReserachList")]
class PanelTroopReserachList : PanelGrid
{
	private BuildingResearchCenter _researchCenter;

	public void RefreshItemsByData(Role role, BuildingResearchCenter researchCenter)
	{
		_researchCenter = researchCenter;

        List<ItemDataBase> tmp = new List<ItemDataBase>();
		List<AutoGenerate.Data.AllTroopSettingsProperty> allTroopSettings = new List<AutoGenerate.Data.AllTroopSettingsProperty>();
		
		role.GetSoldierInfos(allTroopSettings);
		foreach( AutoGenerate.Data.AllTroopSettingsProperty p in allTroopSettings )
		{
			if (p.TroopName==AutoGenerate.Type.TroopName.Worker) {
				continue;
			}

            ItemTroopResearchData data = new ItemTroopResearchData();
			
			data.troopType = (int)p.TroopName;
			TroopData td = role.ResearchCenterManager.GetTroopData(data.troopType);
			if (td!=null)
			{
				// If no troop data is found, the level stays at its default.
				data.level = td.Level;
			}
			
			TroopData ntd = new TroopData();
			// Cost and requirements are set only when a next research level exists. At max level
			// they keep their defaults.
			if( researchCenter.GetNextLevelData(data.troopType, ntd) )
			{
				data.cost = ntd.ResearchCost;
				// The barracks requirement is checked first, so it wins when both requirements are
				// unmet. Type 2 marks an unmet BarracksLevelRequired, and type 1 marks an unmet
				// research-center level.
				if( p.BarracksLevelRequired > role.GetHeightestBuildingLevel(8))
				{
					data.requiredHightLvBuildingType = 2;
					data.requiredLv = p.BarracksLevelRequired;
				}
				else if( ntd.LabLevelRequried > _researchCenter.BuildingLevel )
				{
					data.requiredHightLvBuildingType = 1;
					data.requiredLv = ntd.LabLevelRequried;
				}
			}

			data.maxLevel = researchCenter.MaxLevel( data.troopType );
			
			data.icon = p.TroopName + "Icon";
			data.costIcon = "Energy";
			
			data.researchCenter = _researchCenter;

			tmp.Add( data );
		}

		RefreshItemsByData( tmp ,false);
	}
	
	protected override void FillDataByItemData( List<ItemDataBase> data )
	{
		for( int i = 0; i < data.Count; ++i ) {
            ItemTroopResearchButton item = _buttons[i] as ItemTroopResearchButton;
			if (item==null)
			{
				continue;
			}
			item.FillData((data[i] as ItemTroopResearchData));
		}
	}
}
