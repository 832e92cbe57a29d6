/*
 * Fills one store entry from an ItemTreasureData. FillData first hides the VIP root, the gem root
 * and the second adjuster. Entries with treasureType 0 go to RefreshIapItem, which reads an
 * IAPConfig from the data's objectData and builds either a gem or a VIP purchase layout. Entries
 * of any other type fill the gem layout straight from the data's own strings. Both paths then wire
 * the select button to the data's index and callback, and ask the main adjuster to reposition.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using AutoGenerate;
using AutoGenerate.Data;
using AutoGenerate.Type;

[ AddComponentMenu( "UI/Items/ItemTreasureButton" ) ]
internal class ItemTreasureButton : ItemBase
{
    public UILabel treasureHint;

    public UISprite treasureIcon;

    public UILabel treasureNum;

    public UISprite bg;

    public UILabel cost;

    public UISprite costIcon;

    public ItemButton btnSelect;

    public ItemPosAnchorAdjuster Adjuster;
    //vip 详情
    public UILabel TreasureState;
    public UILabel VIPState;
    public ItemPosAnchorAdjuster Adjuster1;
    public ItemButton ButtonVipDetail;
    public UILabel LabelVipGiveDay;
    public UISprite VipIcon;
  
    public GameObject VIPRoot;
    public GameObject GemRoot;
    ItemTreasureData _data;
    public void FillData( ItemTreasureData data )
    {
        _data = data;
        // Everything is hidden first so a reused button never keeps the layout of the previous
        // entry; only the chosen branch turns its own parts back on.
        VIPRoot.gameObject.SetActive( false );
        GemRoot.gameObject.SetActive( false );
        Adjuster1.gameObject.SetActive(false); 

        // treasureType 0 marks a purchase backed by an IAPConfig. Any other value uses the hint,
        // icon, amount, background and cost already prepared on the data.
        if (_data.treasureType == 0)
        {
            RefreshIapItem(_data);
        }
        else
        {
			GemRoot.gameObject.SetActive( true );
            treasureHint.text = data.hint;
            treasureIcon.spriteName = data.treasureIcon;
            treasureNum.text = data.treasure + "";
            bg.spriteName = data.bg;
            cost.text = data.cost + "";
            costIcon.spriteName = data.costIcon;
            costIcon.gameObject.SetActive(true); 
            Adjuster1.gameObject.SetActive(true); 
            Adjuster1.repositionNow = true;
        }
        // This runs on both paths, so a click always reports data.idx to data.delSelect.
        btnSelect.SetBtnCallback( data.idx, data.delSelect );
        Adjuster.repositionNow = true;
    }

    public override void Reset()
    {
        btnSelect.Reset();
    }

    void RefreshIapItem(ItemTreasureData data)
    {
        // objectData must be an IAPConfig; with the as cast, any other object gives null and the
        // item_type read on the next line throws.
        IAPConfig iapConfig = data.objectData as IAPConfig;
        IAPChecker.IAP_ITEM_TYPE idType = (IAPChecker.IAP_ITEM_TYPE)iapConfig.item_type;
        costIcon.gameObject.SetActive(false);
		treasureIcon.spriteName = "Crystal";

        if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.NineOne
            || PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.NineOneAndroid)
        {
            cost.text = IAPChecker.GetMoneyByPlatform(iapConfig) + " "
            + Localization.instance.Get("CURRENCY_NINEONE");
        }
        else
        {
            cost.text = IAPChecker.GetMoneyByPlatform(iapConfig) + " "
            + Localization.instance.Get("CURRENCY");
        }
        // The cost text that remains is the platform price, a space, then the currency string
        // supplied by the current platform object.
        cost.text = string.Format("{0} {1}", IAPChecker.GetMoneyByPlatform(iapConfig),
                PlatformManager.Instance.GetCurrentPlatform().GetPlatformCurrency());
        // Only the GEM and VIP item types get a layout; any other item_type throws
        // ArgumentOutOfRangeException.
        switch (idType)
        {
            case IAPChecker.IAP_ITEM_TYPE.GEM:
                GemRoot.gameObject.SetActive(true); 
                bg.spriteName = data.bg;
                treasureNum.text = iapConfig.gem+"";
                TreasureState.text = data.state;
                VIPState.text = data.vipState;
                Adjuster1.gameObject.SetActive(true); 
                Adjuster1.repositionNow = true;
		        treasureHint.text = IAPChecker.GetIapTitle(iapConfig);
                break;
            case IAPChecker.IAP_ITEM_TYPE.VIP:
                VipItem vip = IAPChecker.GetVipItemDataByConfig(iapConfig);
                // The VIP icon suffix is the last '_'-separated part of type_id, so a type_id of
                // "vip_month_3" gives the sprite "store_vip_3".
                var vips = iapConfig.type_id.Split('_');
                string icon = vips[vips.Length-1];
                VipIcon.spriteName = "store_vip_"+icon;
                
                VIPRoot.gameObject.SetActive( true );
                ButtonVipDetail.SetBtnCallback (0, OnVipDetail);
                
                LabelVipGiveDay.text = string.Format(Localization.instance.Get("VIP_ITEM_RETURN_DAYS"),
                vip.BackCycleDay,vip.BackCrystalPerDay);
                // The amount shown is the total crystals returned over the whole cycle: 30 days at
                // 100 per day shows 3000.
                treasureNum.text = (vip.BackCycleDay*vip.BackCrystalPerDay)+"";
                treasureHint.text = IAPChecker.GetIapTitle(iapConfig);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    void OnVipDetail(int idx)
    {
        // The view is looked up by type and opened only if it is found; the button index passed in
        // is not used.
        var view = (UIManager.Instance.GetViewByType(typeof(ViewVipDetail))) as ViewVipDetail;
        if (view != null)
        {
            view.OpenView (true);
        }
    }
}
