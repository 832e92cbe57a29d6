/*
 * Static helpers that move the player to a place in the game, such as the build store tab, an
 * upgradable building, the attack menu or the hero list, and point a tip arrow at the target.
 * Button arrows come from GameEventViewManage and are attached to the button's box collider.
 * Building arrows go through menuBuild. Both paths set _tipStart, so HideArrow tears down only
 * after something was shown. While an event runs, the button arrows are skipped and
 * GotoUpdateBuilding does nothing.
 */
using System.Collections.Generic;
using AutoGenerate.Type;
using UnityEngine;

class QuestGotoHelp
{
    /// <summary>
    /// Set by both Show methods and cleared by HideArrow.
    /// </summary>
    private static bool _tipStart=false;
    public static void GotoBuildingBuilding(BuildingType buildingType,int buildingLv)
    {
		// Any level above 1 is treated as an upgrade.
		if(buildingLv > 1)
		{
			//找到最近升级的同类型的建筑，如果[lv-1]没有的话，那就找[lv-2]
			List<BuildingBase> buildignList=Level.Instance.PlayerRole.BuildingList;
			// The building at buildingLv-1 is preferred; otherwise the highest one below it is
			// chosen. Asking for level 5 with buildings at 2, 3 and 6 picks the level 3 building.
			// If nothing matches, nothing happens.
			int findBuildingLv = buildingLv-1;
			BuildingBase findTargetBuilding = null;
			int type = (int)buildingType;
			int currentLv = 0;
			foreach(BuildingBase building in buildignList)
			{
				if(building.BuildingType == type)
				{
					if(building.BuildingLevel == findBuildingLv)
					{
						findTargetBuilding = building;
						break;
					}
					else if(building.BuildingLevel < findBuildingLv)
					{
						if (currentLv < building.BuildingLevel)
						{
							currentLv = building.BuildingLevel;
							findTargetBuilding = building;
						}
					}
				}
			}
			if(findTargetBuilding!= null)
			{
				GotoUpdateBuilding(findTargetBuilding);
			}
			
			return;
		}else{
			// Level 1 or below means a new building, so the store tab is set from the building's
			// category.
			bool isFind = false;
			ViewStoreBuilding buildHome = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
			
			
			if (buildHome != null)
			{
				switch(buildingType)
				{
				case BuildingType.ResearchCenter:
				case BuildingType.Barracks:
				case BuildingType.Camp:
				case BuildingType.Shrine:	//军事
					buildHome.SetBuildSort(BuildingSort.Military,(int)buildingType);
					isFind = true;
					break;
				case BuildingType.GoldMine:
				case BuildingType.ManaSource:
				case BuildingType.GoldStorage:
				case BuildingType.ManaStorage:
				case BuildingType.WorkerShack:
				case BuildingType.LuckyHouse:	//资源
					buildHome.SetBuildSort(BuildingSort.Resource,(int)buildingType);
					isFind = true;
					break;
				case BuildingType.Wall:
				case BuildingType.Tower1:
				case BuildingType.Tower2:
				case BuildingType.Tower3:
				case BuildingType.Tower4:
				case BuildingType.Tower5:
				case BuildingType.Tower6:
				case BuildingType.Tower7:
				case BuildingType.Trap:
				case BuildingType.HeavyTrap:	//防御
					buildHome.SetBuildSort(BuildingSort.Defense,(int)buildingType);
					isFind = true;
					break;
				// This type does not use the store: the view jumps to the first existing building
				// of the type, and isFind stays false, so no button arrow appears.
				case BuildingType.AllianceCenter:
					List<BuildingBase> buildignList=Level.Instance.PlayerRole.BuildingList;
					BuildingBase newBuilding = null;
					foreach(BuildingBase building in buildignList)
					{
						if(building.BuildingType == (int)buildingType)
						{
							newBuilding = building;
							break;
						}
					}
					if(newBuilding!= null)
					{
						GotoUpdateBuilding(newBuilding);
					}
					
					break;
				}
			}
			
			// isFind is true only when the store view exists and a category was set; any other
			// type ends here with no effect.
			if(isFind)
			{
				
				ShowTipButtonArrow(buildHome.buildingStore.GetCurrentFocusBuildingBtn((int)buildingType),AnchorPoint.Top);
			}
		}
    }
    public static void GotoStoreView(ViewStore.StoreType sort)
    {
        ViewStoreBuilding buildHome = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
        if (buildHome != null)
        {
            buildHome.SetStoreType(sort);
            buildHome.ActiveAnim(true);
        }
    }
    public static void GotoAttackView()
    {
	// With no army, a red screen text is shown and the stage menu stays closed.
	if(!Level.Instance.PlayerRole.HasArmy()) {
	    LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("MESSAGE_TRAIN_UNIT_FIRST"), LeTextAnimatorManager.Red, false);
	}
	else {
	    ViewStageMenu sceneStage = UIManager.Instance.GetViewByType(typeof(ViewStageMenu)) as ViewStageMenu;

	    if (sceneStage != null)
	    {
		sceneStage.ActiveAnim(true);
		ShowTipButtonArrow(sceneStage.FindButton,AnchorPoint.Top);
	    }
	}
    }
    public static void GotoInventoryView()
    {
        ViewInventoryMain view = UIManager.Instance.GetViewByType(typeof(ViewInventoryMain)) as ViewInventoryMain;
        view.OpenView(null);
    }
    public static void GotoSettingView()
    {
        ViewInterface.GotoSetting();
    }
    public static void GotoMessageView(int idx = -1)
    {
	ViewMsgCenter view = UIManager.Instance.GetViewByType(typeof(ViewMsgCenter)) as ViewMsgCenter;
	if (view != null)
	{
	    view.OpenView(idx);
	}
    }
    public static void GotoHeroListView(int heroType=-1)
    {
        ViewHeroHire view = UIManager.Instance.GetViewByType(typeof(ViewHeroHire)) as ViewHeroHire;
        if (view != null)
        {
	    // The hero view opens in both cases; only the building argument differs.
	    BuildingBase building = Level.Instance.PlayerRole.GetBuildingByType(10);
	    if(building == null) {
		view.OpenView(null, heroType);
	    }
	    else{
		view.OpenView(building as BuildingShrine, heroType);
	    }
	    
	    // The default -1, or any non-positive type, opens the list without an arrow.
	    if(heroType > 0) {
		
		ShowTipButtonArrow(view.GetFocusHeroButton(heroType),AnchorPoint.Top);
	    }
        }
        
    }
    
    public static void GotoUpdateBuilding(BuildingBase building)
    {
		// While an event runs, the camera does not move and no arrow is shown.
		if( EventManage.Instance.GetEventRun )
		return;
		
        Level.Instance.gameScene.sceneMap.screenDrag.SetCameraLookTarget(building.Position,0.5f);
        // In the building scene, the current selection is released and unbuilt buildings are
        // cleared before the arrow appears.
        if (Level.Instance.gameScene is SceneBuilding)
        {
            SceneBuilding scene = Level.Instance.gameScene as SceneBuilding;
            scene.ReleaseCurrentBuilding();
            Level.Instance.PlayerRole.ClearNoBuildBuilding();
        }
        ShowTipArrowOnBuilding(building);
    }

    public static void ShowTipButtonArrow(ItemBase itemButton,AnchorPoint ArrowPoint)
    {
        // The arrow is placed from a BoxCollider in the button's children; without one, the method
        // returns before setting _tipStart.
        Collider collider = itemButton.GetComponentInChildren<Collider>();
        if (collider == null)
            return;
        BoxCollider box = collider as BoxCollider;
        if (box == null)
            return;
        Vector2 boxSize = box.size;
	if( !EventManage.Instance.GetEventRun )
	{	
		for(int index=0; index< GameEventViewManage.Instance.ArrowViewTypes.Length; index++)
		{
			NGUITools.SetActive(GameEventViewManage.Instance.ArrowViewTypes[index].gameObject, true);
			Vector3 offset = Vector3.zero;
			// The offset is half the box extent toward the anchor side, with rotations of 0, 180,
			// 90 and 270 degrees. A 200x80 box at Top gives (0, 40, -100).
			switch (ArrowPoint)
			{
				case AnchorPoint.Top:
					offset = new Vector3(0, boxSize.y / 2, -100);
					GameEventViewManage.Instance.ArrowViewTypes[index].transform.localRotation = Quaternion.Euler(0,0,0);
					break;
					
				case AnchorPoint.Bottom:
					offset = new Vector3(0, -boxSize.y / 2, -100);
					GameEventViewManage.Instance.ArrowViewTypes[index].transform.localRotation = Quaternion.Euler(0,0,180);
					break;
					
				case AnchorPoint.Left:
					offset = new Vector3(-boxSize.x / 2, 0, -100);
					GameEventViewManage.Instance.ArrowViewTypes[index].transform.localRotation = Quaternion.Euler(0,0,90);
					break;
					
				case AnchorPoint.Right:
					offset = new Vector3(boxSize.x / 2, 0, -100);
					GameEventViewManage.Instance.ArrowViewTypes[index].transform.localRotation = Quaternion.Euler(0,0,270);
					break;
			}
                    
			GameEventViewManage.Instance.ArrowViewTypes[index].SetActive(true);
			// The arrow is parented to the collider, then moved to the button's world position,
			// and only then is the offset added in local space; the order matters.
			GameEventViewManage.Instance.ArrowViewTypes[index].transform.parent = collider.transform;
			GameEventViewManage.Instance.ArrowViewTypes[index].gameObject.transform.position = itemButton.transform.position;
			GameEventViewManage.Instance.ArrowViewTypes[index].gameObject.transform.localPosition += offset;
		}
	}
    // Set even when an event blocked the arrows, so HideArrow still runs its teardown.
    _tipStart = true;
    }

    public static void ShowTipArrowOnBuilding(BuildingBase building)
    {
        Level.Instance.menuBuild.ShowArrow(building);
	_tipStart = true;
    }

    public static void HideArrow()
    {//卸載箭頭必須要在目標view release前，否則釋放掉要跳轉的目標控件，再要卸載就會拋異常
	if(!_tipStart)
		return;
	
	// Button arrows are unparented before they are deactivated, undoing the parenting done in
	// ShowTipButtonArrow.
	if( !EventManage.Instance.GetEventRun )
	{
		for(int index=0; index< GameEventViewManage.Instance.ArrowViewTypes.Length; index++)
		{
			GameEventViewManage.Instance.ArrowViewTypes[index].gameObject.transform.parent = null;
			NGUITools.SetActive(GameEventViewManage.Instance.ArrowViewTypes[index].gameObject,false);
		}
	}
        // The building arrow is hidden whichever Show method ran.
        Level.Instance.menuBuild.HideArrow();
		_tipStart=false;
    }
}
