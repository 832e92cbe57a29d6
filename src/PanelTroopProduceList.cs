/*
 * Drives the barracks troop-training buttons. RefreshItemsByData builds one entry per troop type
 * except workers, holding the research level, energy cost, unlock state and requirement text. It
 * keeps the entries in _datas and the barracks in _barracks. Button presses come back through
 * OnTraining and OnInfo, which find the troop type in _datas. Because _datas is the list passed to
 * the grid, an entry's index is also its button's index, and SetBtnTrainingHoldSupport relies on
 * that. The footman button also gets a tip event registered.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Panels/PanelTroopProduceList")]
class PanelTroopProduceList : PanelGrid
{
	private BuildingBarracks _barracks;

	/// <summary>
	/// Troop settings are read from the role on the first refresh and reused by later refreshes.
	/// </summary>
	readonly private List<AutoGenerate.Data.AllTroopSettingsProperty> _troopSettings = new List<AutoGenerate.Data.AllTroopSettingsProperty>();

	/// <summary>
	/// Entries from the last refresh. The button callbacks use them to check the unlock state and
	/// the requirement text.
	/// </summary>
	readonly private List<ItemDataBase> _datas=new List<ItemDataBase>();

	public void RefreshItemsByData(Role role, BuildingBarracks barracks)
	{
		_barracks = barracks;

		// The list is filled only while empty, so later refreshes skip GetSoldierInfos.
		if (_troopSettings.Count == 0) {
			role.GetSoldierInfos(_troopSettings);
		}

		_datas.Clear();

		foreach (AutoGenerate.Data.AllTroopSettingsProperty p in _troopSettings)
		{
			if (p.TroopName==AutoGenerate.Type.TroopName.Worker) {
				continue;
			}

			ItemTroopTrainingData item = new ItemTroopTrainingData( );
			
			item.troopType = ( int )p.TroopName;
			item.lv = role.ResearchCenterManager.GetTroopData( item.troopType ).Level;
			item.delTraining = new ItemButton.OnButtonIdxPressedDelegate( OnTraining );
			item.delInfo = new ItemButton.OnButtonIdxPressedDelegate( OnInfo );
			
			TroopData td = role.ResearchCenterManager.GetTroopData(item.troopType);
			if (td!=null)
			{
				item.cost = td.TrainingCost;
			}
			
			// A troop is unlocked once the barracks level reaches the required level. For example,
			// required 3 with barracks level 3 unlocks it. The requirement text puts that level in
			// place of &n&.
			item.bUnLock = p.BarracksLevelRequired <= barracks.BuildingLevel;
			item.requireInfo = UtilityEx.TranTextBySymbol( Localization.instance.Get( "TROOP_REQUIREMENT" ), "&n&", p.BarracksLevelRequired.ToString() );
			
			item.icon = p.TroopName + "Icon";
			item.costIcon = "Energy";

			_datas.Add(item);
		}

		RefreshItemsByData( _datas ,false);
	}
	
	protected override void FillDataByItemData( List<ItemDataBase> data )
	{
		for( int i = 0; i < data.Count; ++i ) {
            ItemTroopProduceButton item = _buttons[i] as ItemTroopProduceButton;
			if (item==null)
			{
				continue;
			}
			item.FillData((data[i] as ItemTroopTrainingData));

			RegiestTipEvent(item, (data[i] as ItemTroopTrainingData).troopType);
		}
	}
	
	private void SetBtnTrainingHoldSupport( int type, bool supportHold )
	{
		if (_datas==null)
		{
			return;
		}
		for( int i=0; i<_datas.Count; i++ )
		{
			ItemTroopTrainingData item = _datas[i] as ItemTroopTrainingData;
			if (item!=null && item.troopType==type)
			{
				// The entry's index in _datas is used as the button's index in _buttons, since the
				// grid was filled from this same list.
				ItemTroopProduceButton tpb = _buttons[i] as ItemTroopProduceButton;
				if (tpb!=null)
				{
					tpb.SetBtnTrainingHoldSupport( supportHold );
				}
				break;
			}
		}
	}

	private void OnTraining( int type ) {
		AudioManager.Instance.PlayClip( "sfx_Trainning_click", AudioManager.AudioType.sfx);

		// While EventState's GetNotMakeFootMan is true, a training press does nothing beyond the
		// click sound.
		if (EventState.Instance.GetNotMakeFootMan == true)
        {
			return;
		}

		foreach( ItemTroopTrainingData itd in _datas ) {
			if( itd.troopType == type ) {
				if( itd.bUnLock ) {
					// The value returned by AddSoldier is passed on as this type's hold-support
					// flag.
					bool supportHold = _barracks.AddSoldier( type );
					SetBtnTrainingHoldSupport( type, supportHold );
				} else {
					// A locked troop shows its requirement text as a red screen effect instead of
					// training.
					LeTextAnimatorManager.ThrowScreenEffect( "ui/TextEffect/ScreenTextEffect", itd.requireInfo, LeTextAnimatorManager.Red,false,0 );
				}
				break;
			}
		}
	}

	private void OnInfo( int type )
	{
		ViewTroopInfo view = UIManager.Instance.GetViewByType(typeof(ViewTroopInfo)) as ViewTroopInfo;
		view.OpenView( _barracks, type );
	}

	protected void RegiestTipEvent(ItemTroopProduceButton btn, int type)
	{
		AutoGenerate.Type.TroopName troopName = (AutoGenerate.Type.TroopName)type;

		EventButton eventBtn = null;

		switch(troopName)
		{
		// Only the footman button gets a tip event. Other troop types fall through with nothing
		// registered.
		case AutoGenerate.Type.TroopName.Footman:
			eventBtn = GetBtnComponent(btn);
			eventBtn.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnFighter);
			if(btn.EventMenuItem == null)
			{
				btn.EventMenuItem = new EventMenuItem();
			}
			// The tip's menu item receives this grid's whole button list.
			btn.EventMenuItem.ItemList = _buttons;
			break;
		default:
			break;
		}
	}

	protected EventButton GetBtnComponent(ItemTroopProduceButton btn)
	{
		// Reuses an EventButton already on the button and adds one only when none exists.
		EventButton comp = btn.GetComponent<EventButton>();
		if(comp == null)
		{
			comp = btn.gameObject.AddComponent<EventButton>();
		}
		return comp;
	}
}
