/*
 * Builds the info rows of a troop from its settings record: favourite target, size, damage type,
 * targets, housing space, training time and speed. Each row is a localized title and value.
 * Several values are localized by appending the setting's enum or value to a key prefix, so each
 * possible value needs a matching key. FillDataByItemData fills the skill-property items by index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Panels/PanelTroopPropertyList")]
class PanelTroopPropertyList : PanelGrid {
    public  ItemHeroSkillProperty itemDescription;
	public void RefreshItemsByData( AutoGenerate.Data.AllTroopSettingsProperty property )
	{
		List<ItemDataBase> tmp = new List<ItemDataBase>();
		
		ItemHeroSkillPropertyData data = new ItemHeroSkillPropertyData();

		data.title = Localization.instance.Get( "TROOP_FAVOURITE_TARGET" );
		string favouriteString = Localization.instance.Get( "TROOP_DETAIL_FAVOURITE_" + property.Favorite.ToString() );
		// The favourite-target bonus appears only when the advantage is not 1. For example, an
		// advantage of 2 adds the bonus text and x2 in parentheses after the target name.
		if(property.FavoriteAdvantage != 1)
			favouriteString += "(" + Localization.instance.Get( "TROOP_FAVOURITE_BONUS" ) + "x" +property.FavoriteAdvantage.ToString() + ")";
		data.value = favouriteString;

		tmp.Add( data );
		
		data = new ItemHeroSkillPropertyData();
		data.title = Localization.instance.Get( "TROOP_SIZE" );
		// The size key is TROOP_SIZE_ followed directly by TroopUnitScale.
		data.value = Localization.instance.Get( "TROOP_SIZE_" + property.TroopUnitScale );
		tmp.Add( data );

		data = new ItemHeroSkillPropertyData();
		data.title = Localization.instance.Get( "TROOP_DAMAGE_TYPE" );
		data.value = Localization.instance.Get("TROOP_DETAIL_DAMAGETYPE_" + property.DamageType.ToString());
		tmp.Add( data );
		
		data = new ItemHeroSkillPropertyData();
		data.title = Localization.instance.Get( "TROOP_TARGETS" );
		data.value = Localization.instance.Get("TROOP_DETAIL_TARGETTYPE_" + property.TargetType.ToString());
		tmp.Add( data );
		
		data = new ItemHeroSkillPropertyData();
		data.title = Localization.instance.Get( "TROOP_HOUSING" );
		// Housing space and speed are shown as plain numbers without localization.
		data.value = property.HousingSpace+"";
		tmp.Add( data );
		
		data = new ItemHeroSkillPropertyData();
		data.title = Localization.instance.Get( "TROOP_TRAINING_TIME" );
		data.value = TimerManager.SecondFormatToString(property.TrainingTime,2);
		tmp.Add( data );
		
		data = new ItemHeroSkillPropertyData();
		data.title = Localization.instance.Get( "TROOP_SPEED" );
		data.value = property.Speed+"";
		tmp.Add( data );
		
		RefreshItemsByData( tmp, false);
	}
	
	protected override void FillDataByItemData( List<ItemDataBase> data )
	{
		for( int i = 0; i < data.Count; ++i ) {
            ItemHeroSkillProperty item = _buttons[i] as ItemHeroSkillProperty;
			if (item==null)
			{
				continue;
			}
			item.FillData((data[i] as ItemHeroSkillPropertyData));
		}
	}
}
