/*
 * Builds a grid of shield offers from the shield shop config list and runs the crystal purchase
 * flow for them. RefreshItemsByData keeps one ItemDataBase per config, each wired to
 * OnBuyShieldClick. A click checks the cooldown flag and the crystal balance, then shows a
 * cooldown hint, a dialog that leads to the crystal store, or a cost dialog whose confirm calls
 * OnBuyShield. OnBuyShield checks again, starts the loading animation and sends the buy request.
 * OnNetMessage stops the animation on the reply and, on success, deducts the _cost recorded by the
 * latest click or confirm.
 */
using AutoGenerate.Data;
using AutoGenerate.Type;
using Message;
using UnityEngine;

/// <summary>
/// 商店小屋购买盾面板
/// </summary>
internal class PanelShieldStore : PanelGrid
{
    /// <summary>
    /// ID of the shield in the last buy request sent.
    /// </summary>
    private int _shieldId = 0;
    /// <summary>
    /// Crystal price written by OnBuyShieldClick and OnBuyShield and read back by OnNetMessage when
    /// a successful reply arrives.
    /// </summary>
    private int _cost = 0;
    /// <summary>
    /// Kept across refreshes so existing entries are updated in place instead of reallocated.
    /// </summary>
    private readonly System.Collections.Generic.List<ItemDataBase> _datas = new System.Collections.Generic.List<ItemDataBase>();

    // Methods
    public void RefreshItemsByData()
    {
        // Counts configs processed; after the loop it equals the number of configs.
        int i = 0;
        var shieldConfigs = CharacterDefineData.Instance.Manager.ShieldShopConfigData.ShieldShopConfigList;
        foreach (ShieldShopConfig config in shieldConfigs)
        {
            ItemDataBase item;

            // Reuses an existing entry while one is left, otherwise appends a new one; with 5
            // entries and 3 configs the first 3 are reused.
            if (i < _datas.Count)
            {
                item = _datas[i];
            }
            else
            {
                item = new ItemDataBase();
                _datas.Add(item);
            }
            i++;
            item.type = config.ID;
            item.objectData = config;
            item.callback = OnBuyShieldClick;
        }

        // Drops entries beyond the config count; with 5 entries and 3 configs this is
        // RemoveRange(3, 2).
        if (_datas.Count > i)
        {
            _datas.RemoveRange(i, _datas.Count - i);
        }
        this.RefreshItemsByData(_datas, false);
    }

    void OnBuyShieldClick(int idx)
    {
        // idx is looked up as a config key; if no config matches, the click does nothing.
        ShieldShopConfig config = CharacterDefineData.Instance.Manager.ShieldShopConfigData.GetPropertyByKeyName(idx);

        if (config == null)
        {
            return;
        }
        _cost = config.Cost;
        // The cooldown check below takes priority over affordability, so a player on cooldown sees
        // only the cooldown hint.
        bool canBuyShield = Level.Instance.PlayerRole.ResourceManager.CanBuy(CostType.Crystal, _cost);
        if (!MapDataCollection.CanBuyShield)
        { //冷却中
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
                Localization.instance.Get("SHIELD_COOLDOWN_BUYHINT"), LeTextAnimatorManager.Red, false, 0f);
        }
        else if (!canBuyShield)
        { //资源不够
            // The shortfall fills the "&n&" placeholder, e.g. cost 120 with 80 crystals gives
            // "40"; the crystal cost type is passed as an int for OnEnterResourceBought.
            MessageBoxManager.Instance.OpenMessageBoxEnterShop(Localization.instance.Get("NOT_ENOUGH_CRYSTAL"),
                UtilityEx.TranTextBySymbol(Localization.instance.Get("GET_MORE_CRYSTAL"), "&n&", (_cost - (int)Level.Instance.PlayerRole.Crystal).ToString()),
                Localization.instance.Get("ENTER_SHOP"),
                OnEnterResourceBought, (int)CostType.Crystal);
        }
        else //资源足够，弹出购买对话框
        {
            // Confirming this dialog calls OnBuyShield with the same idx.
            MessageBoxManager.Instance.OpenMessageBoxCost(Localization.instance.Get("BUY_SHIELD_TITLE"),
                string.Format(Localization.instance.Get("BUY_SHIELD_DESC"), Localization.instance.Get("STORE_SHIELD_"+config.ID)),
                config.Cost.ToString(), "Crystal", OnBuyShield, idx);
        }
    }

    void OnBuyShield(int idx)
    {
        ShieldShopConfig config = CharacterDefineData.Instance.Manager.ShieldShopConfigData.GetPropertyByKeyName(idx);

        if (config == null)
        {
            return;
        }
        _cost = config.Cost;
        bool canBuyShield = Level.Instance.PlayerRole.ResourceManager.CanBuy(CostType.Crystal, _cost);
        // Both checks repeat because balance or cooldown can change while the dialog is open; if
        // either fails nothing is sent and nothing is shown.
        if (canBuyShield && MapDataCollection.CanBuyShield)
        {
            // The animation runs until OnNetMessage receives the buy result.
            LoadManager.Instance.PlayLoadingAnim();
            _shieldId = config.ID;
            //通知服务器
            NetMessageCenter.Instance.SendMessageImmediately(new CgBuyShield(MapDataCollection.PlayerId, _shieldId));
        }
    }

    // 资源不足进入水晶购买界面
    public void OnEnterResourceBought(int idx)
    {
        // idx carries a CostType as an int; only Crystal is handled, any other value does nothing.
        CostType currentResourceType = (CostType)idx;
        switch (currentResourceType)
        {
            case CostType.Crystal:
                ViewStoreBuilding viewStoreBuilding = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                if (viewStoreBuilding != null)
                {
                    // Switches the store view to its Treasure tab and plays its activation
                    // animation; nothing happens if the view is not found.
                    viewStoreBuilding.SetStoreType(ViewStore.StoreType.Treasure);
                    viewStoreBuilding.ActiveAnim(true, false, false);
                }
                break;
        }
    }

    void OnEnable()
    {
        // The listener exists only while the panel is enabled, so replies that arrive while it is
        // disabled are not handled here.
        MsgCenter.NetworkCenter.AddListener(OnNetMessage, MsgInternalDefine.Network);
    }
    void OnDisable()
    {
        MsgCenter.NetworkCenter.RemoveListener(OnNetMessage, MsgInternalDefine.Network);
    }

    void OnNetMessage(MsgBase msg)
    {
        // Unity's overloaded == reports a destroyed object as null, so callbacks after destruction
        // stop here.
        if (this == null)
        {
            return;
        }
        AbstractNetMessage gcNetMsg = msg.msgBody as AbstractNetMessage;

        if (gcNetMsg == null)
        {
            return;
        }

        // Messages of any other type are ignored.
        if (gcNetMsg.Type == (int)NetModuleList.Gc_BuyShieldResult)
        {
            LoadManager.Instance.StopLoadingAnim();
            GcBuyShieldResult gcBuyShieldResult = gcNetMsg as GcBuyShieldResult;
            // A failed result only stops the loading animation; nothing is deducted or shown.
            if (gcBuyShieldResult.Result)
            {
                Debug.Log(gcBuyShieldResult);
                // Deducts the recorded price by adding its negative.
                Level.Instance.PlayerRole.ResourceManager.AddCrystal(-1*_cost);
            }
        }
    }

    protected override void FillDataByItemData(System.Collections.Generic.List<ItemDataBase> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            // Buttons are indexed in step with datas; a slot that is not an ItemShieldStoreButton
            // is skipped.
            ItemShieldStoreButton itemBtn = _buttons[i] as ItemShieldStoreButton;

            if (itemBtn == null)
            {
                continue;
            }
            ItemDataBase itemData = datas[i];
            itemBtn.FillData(itemData);
        }
    }
}
