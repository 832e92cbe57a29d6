/*
 * Shows the store's main menu, with one button per StoreType that opens the store-building view on
 * that category. Refreshing also puts down any building the player is holding in the building
 * scene. Picking a category opens the sub-store and then closes this menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Views/ViewStore")]
class ViewStore : ViewBase
{
    public PanelStore store;
    /// <summary>
    /// Filled lazily on first use from Enum.GetValues, which lists the members in ascending numeric
    /// order, so the list runs from Treasure to Defence.
    /// </summary>
    readonly List<StoreType> _storeTypelist = new List<StoreType>();
    public enum StoreType
    {
        Treasure,
        Resources,
        EXP,
        Military,
        Shield,
        Defence
    }

    public override bool IsShowBackground()
    {
        return !ItemAdjusterBase.Is3and2Resolution();
    }

    protected override void Init()
    {
        base.Init();
        store.delSelStoreType = OnBuilding;
    }
    public List<StoreType> GetStoreTypeList()
    {
        if (_storeTypelist.Count == 0)
        {
            foreach (StoreType storeType in Enum.GetValues(typeof(StoreType)))
            {
                _storeTypelist.Add(storeType);
            }
        }


        return _storeTypelist;
    }

    public override void RefreshView()
    {
        base.RefreshView();

        List<StoreType> sortedModelList = GetStoreTypeList();

        List<ItemDataBase> storeItemDatas = new List<ItemDataBase>();
        foreach (var storeType in sortedModelList)
        {
            var itemData = new ItemStoreMainBtnData();
            // The icon name and the localization key are built from the enum name; for example,
            // Military gives "MilitaryIcon" and "STORE_Military". Renaming a member therefore
            // needs a matching sprite and key.
            itemData.icon = storeType + "Icon";
            itemData.name = Localization.instance.Get("STORE_" + storeType);
            itemData.storeType = (int)storeType;
            // OnBuilding casts its idx to StoreType, so the button must pass back the storeType
            // value stored above.
            itemData.delSel = OnBuilding;
            storeItemDatas.Add(itemData);
        }

        store.RefreshItemsByData(storeItemDatas, false);
 
        var scene = Level.Instance.gameScene as SceneBuilding;
        if (scene != null)
        {
            scene.PutDownCurrentBuilding();
        }
    }

    private void OnBuilding(int idx)
    {
        ViewStoreBuilding vsb = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
        if (vsb != null)
        {
            // Clearing the hero lets the EXP store pick the active hero again, because
            // ViewStoreBuilding only fills selHero when it is null.
            vsb.selHero = null;     //经验类的英雄选择清除
            vsb.SetStoreType((StoreType)idx);
            vsb.ActiveAnim();
        }

        DeActiveAnim();
    }

}
