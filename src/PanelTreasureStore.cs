/*
 * Builds and runs a shop panel whose grid lists two kinds of entries: first the in-app purchase
 * offers configured for the current channel, then gold and energy packs sized from the player's
 * current storage. RefreshItems rebuilds the shared _datas list in place and passes it to the
 * PanelGrid base, which fills the item buttons through FillDataByItemData. A tap goes through
 * OnSel to OnBought. Packs are paid in crystals and credited by the DelOnBought callbacks, while
 * offers start a channel-specific flow in TryToBuyIap. Those flows carry _lastIAP and
 * _lastIAPRecord across asynchronous steps: a store or channel callback sends a check message,
 * OnNetworkMessage handles the reply, and IAPChecker reports to OnServerCheckResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AutoGenerate.Data;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelTreasureStore")]
internal class PanelTreasureStore : PanelGrid
{
    /// <summary>
    /// Both thresholds are compared with the storage percent using &lt;=. The extra millionth lets
    /// a percent that is 0.9 or 0.5, give or take float rounding, still qualify.
    /// </summary>
    private const float Percent90 = 0.900001f;
    private const float Percent50 = 0.500001f;

    /// <summary>
    /// Activated only when RefreshItems leaves _datas empty.
    /// </summary>
    public UILabel emptyTips;
    public DelOnBuild delOnBuild;
    /// <summary>
    /// This is the offer whose purchase is in progress. TryToBuyIap sets it, the channel callbacks
    /// read its type_id, and the code 402 reply reads its gem count. That reply handler is the only
    /// place that clears it.
    /// </summary>
    private IAPConfig _lastIAP;
    /// <summary>
    /// TryToBuyIap creates this record for each channel. Its time or receipt identifies the order
    /// in check and cancel messages, and it is what goes to IAPChecker after a positive reply.
    /// </summary>
    private IAPRecord _lastIAPRecord;
    /// <summary>
    /// This backing list for the grid is reused across refreshes. Offers occupy the leading slots
    /// and packs follow them. Each entry's idx equals its position, which OnSel and OnBought rely
    /// on when they index back into the list.
    /// </summary>
    private readonly List<ItemDataBase> _datas = new List<ItemDataBase>();
    /// <summary>
    /// Filled once from Enum.GetValues by GetTreasureTypeList.
    /// </summary>
    private readonly List<TreasureType> _treasureTypes = new List<TreasureType>();
    /// <summary>
    /// Index of the pack whose crystal payment is pending, where -1 means none. The DelOnBought
    /// callbacks reset it, so one payment credits at most once.
    /// </summary>
    private int _lastItemIdx = -1;

    /// <summary>
    /// Counts every entry, offers and packs alike.
    /// </summary>
    public int DataCount
    {
        get { return _datas.Count; }
    }

    /// <summary>
    /// Returns the cached list itself rather than a copy, so a caller that edits it changes what
    /// later refreshes iterate. Values come in Enum.GetValues order and include IAP_Items, for
    /// which GetTreasureNum returns 0, so RefreshItems never turns it into a pack.
    /// </summary>
    public List<TreasureType> GetTreasureTypeList()
    {
        if (_treasureTypes.Count == 0)
        {
            foreach (TreasureType treasureType in Enum.GetValues(typeof(TreasureType)))
            {
                _treasureTypes.Add(treasureType);
            }
        }

        return _treasureTypes;
    }

    /// <summary>
    /// Rebuilds _datas without reallocating entries. RefreshIAPItems fills the leading slots and
    /// returns how many it used, each resource type with a nonzero amount takes the next slot, and
    /// any leftover tail is cut. Example: 3 offers and 2 available packs give 5 entries, and if the
    /// previous refresh left 7, the last 2 are removed. bRecordLastPos is passed through to
    /// RefreshItemsByData.
    /// </summary>
    public void RefreshItems(bool bRecordLastPos = false)
    {
        // Registered on every call so purchase-count changes trigger another refresh; OnDisable
        // removes it.
        MsgCenter.GUICenter.AddListener(OnGUIMessage, MsgInternalDefine.UI);

        List<TreasureType> types = GetTreasureTypeList();

        int treasureCount = RefreshIAPItems();
        foreach (TreasureType t in types)
        {
            // Zero means the pack would not fit the player's storage right now, so that type gets
            // no entry this time.
            int treasureNum = GetTreasureNum(t);
            if (treasureNum == 0)
            {
                continue;
            }

            ItemTreasureData itd;
            // Reuses the entry already in this slot and overwrites the fields below, appending
            // only when the list is too short.
            if (treasureCount < _datas.Count)
            {
                itd = _datas[treasureCount] as ItemTreasureData;
            }
            else
            {
                itd = new ItemTreasureData();
                _datas.Add(itd);
            }

            itd.hint = GetTreasureHint(t);
            itd.bg = t + "Icon";
            itd.treasureType = (int)t;
            itd.idx = treasureCount;
            itd.treasure = treasureNum;
            // The out value names the icon of the resource being bought, while costIcon names the
            // currency being paid.
            itd.cost = GetTreasureCost(t, itd.treasure, out itd.treasureIcon);
            itd.costIcon = GetTreasureCostIcon(t);
            itd.delSelect = OnSel;

            treasureCount++;
        }

        // Drops entries left from an earlier refresh that had more offers or packs.
        if (_datas.Count > treasureCount)
        {
            _datas.RemoveRange(treasureCount, _datas.Count - treasureCount);
        }

        emptyTips.gameObject.SetActive(_datas.Count <= 0);

        RefreshItemsByData(_datas, bRecordLastPos);
    }

    /// <summary>
    /// Refreshes while keeping the scroll position whenever a UI message of type
    /// onBuyIapCountChanges arrives; other UI messages are ignored.
    /// </summary>
    void OnGUIMessage(MsgBase note)
    {
        // Unity's overloaded == makes a destroyed component compare equal to null, so a message
        // arriving after destruction stops here.
        if (this == null)
            return;

        MsgUI msgBase = note as MsgUI;
        if (msgBase != null && msgBase.msgType == MsgUIDefine.onBuyIapCountChanges)
        {
            RefreshItems(true);
        }
    }

    /// <summary>
    /// Refreshes only after a successful grant and only while the panel's object is active;
    /// otherwise the call does nothing.
    /// </summary>
    public void GetTreasure(bool isSuccess)
    {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf) return;
        if (isSuccess)
        {
            RefreshItems(true);
        }
    }

    /// <summary>
    /// Keeps the offers whose lowercased product_platform equals the filter. Every platform other
    /// than the two special-cased ones uses the default filter.
    /// </summary>
    List<IAPConfig> GetIAPByPlatform(PlatformManager.PlatformTypeDefine type)
    {
        string filter = "default";

        if (type == PlatformManager.PlatformTypeDefine.Qihu360)
        {
            filter = "qihu360";
        }
        else if (type == PlatformManager.PlatformTypeDefine.MM)
        {
            filter = "mm";
        }

        return CharacterDefineData.Instance.Manager.IAPConfigData.IAPConfigList.FindAll(
            item => item.product_platform.ToLower() == filter);
    }

    /// <summary>
    /// Fills slots 0 to config.Count minus one from the channel's offers and returns config.Count,
    /// so every offer takes a slot, gem or not, even though iapCount counts only gem offers. With
    /// the shop disabled it returns 0 and leaves _datas untouched, so RefreshItems writes packs
    /// from slot 0.
    /// </summary>
    int RefreshIAPItems()
    {
        int iapCount = 0;
        if (ConfigManager.DisableShop)
        {
            return iapCount;
        }

        var config = GetIAPByPlatform(PlatformManager.CurrentPlatform);
        // Grows _datas to at least config.Count. It is never shrunk here; trimming is left to
        // RefreshItems.
        int itemNumber = config.Count - _datas.Count;
        while (itemNumber > 0)
        {
            itemNumber--;
            _datas.Add(new ItemTreasureData());
        }
        for (int i = 0; i < config.Count; i++)
        {
            // Assumes every existing entry is an ItemTreasureData, since the result is used
            // without a null check.
            var itd = _datas[i] as ItemTreasureData;
            var iap = config[i];
            itd.objectData = iap;
            // Removes a leading prefix matched by the pattern, so a prefixed type id and its bare
            // form share one icon name. Example: a prefix followed by X gives the icon name XIcon.
            string gemType = Regex.Replace(iap.type_id, "^(MM_|QIHU360_)", string.Empty);
            string gemIcon = gemType + "Icon";
            itd.bg = gemIcon;
            itd.treasureType = 0;
            itd.idx = i;
            itd.treasure = iap.gem;
            itd.delSelect = OnSel;
            // The price shows as 0 when the current platform's enum value is 0; otherwise it is
            // the configured pp_money.
            itd.cost = (int)PlatformManager.CurrentPlatform == 0 ? 0 : iap.pp_money;

            var type = (IAPChecker.IAP_ITEM_TYPE)iap.item_type;
            switch (type)
            {
                case IAPChecker.IAP_ITEM_TYPE.GEM:
                    // Incremented before use, so the first gem offer sees 1.
                    iapCount++;
                    // First-time buyers get the localized first-purchase text as state. The VIP
                    // text with the gem count is set in both branches.
                    if (MapDataCollection.IsUserFirstBuy)
                    {
                        itd.state = string.Format(LeLocalization.Dynamic.Get("STORE_IAP_1"), iap.gem);
                        itd.vipState = string.Format(LeLocalization.Dynamic.Get("STORE_TREASURE_VIP_1"), iap.gem);
                    }
                    else
                    {
                        itd.vipState = string.Format(LeLocalization.Dynamic.Get("STORE_TREASURE_VIP_1"), iap.gem);
                        // The nth gem offer reads notice type n + 5: the first reads type 6, the
                        // second type 7. Non-gem offers in between do not shift the numbering,
                        // because iapCount counts only gems.
                        NoticeDataManager.NoticeAdTypeDefine noticeAdTypeDefine = (NoticeDataManager.NoticeAdTypeDefine)(iapCount - 1 + 6);
                        var record = NoticeDataManager.Instance.GetADRecordByType(noticeAdTypeDefine);
                        // A missing record or empty content leaves the state text blank.
                        if (record != null && !string.IsNullOrEmpty(record.Content))
                        {
                            itd.state = record.Content;
                        }
                        else
                        {
                            itd.state = string.Empty;
                        }
                    }
                    break;
                // Non-gem offers clear both texts so values from an earlier use of the reused
                // entry do not linger.
                default:
                    itd.state = string.Empty;
                    itd.vipState = string.Empty;
                    break;
            }
        }

        return config.Count;
    }

    /// <summary>
    /// Returns the localized hint for a pack. IAP_Items gets an empty hint, and a value outside the
    /// listed cases throws.
    /// </summary>
    public string GetTreasureHint(TreasureType treasureType)
    {
        string retHint = string.Empty;

        switch (treasureType)
        {
            case TreasureType.IAP_Items:
                break;
            case TreasureType.Gold_10:
                retHint = Localization.instance.Get("STORE_GOLD_1");
                break;
            case TreasureType.Gold_half:
                retHint = Localization.instance.Get("STORE_GOLD_2");
                break;
            case TreasureType.Gold_full:
                retHint = Localization.instance.Get("STORE_GOLD_3");
                break;
            case TreasureType.Energy_10:
                retHint = Localization.instance.Get("STORE_ENERGY_1");
                break;
            case TreasureType.Energy_half:
                retHint = Localization.instance.Get("STORE_ENERGY_2");
                break;
            case TreasureType.Energy_full:
                retHint = Localization.instance.Get("STORE_ENERGY_3");
                break;
            default:
                throw new ArgumentOutOfRangeException("treasureType");
        }

        return retHint;
    }

    /// <summary>
    /// Gold and energy packs cost whatever ResourceManager's crystal conversion gives for
    /// treasureNum, so the price follows the amount from GetTreasureNum. IAP_Items returns a fixed
    /// constant. costDiscription receives the icon name of the resource, not of the currency.
    /// </summary>
    public int GetTreasureCost(TreasureType treasureType, int treasureNum, out string costDiscription)
    {
        int retCost;

        switch (treasureType)
        {
            case TreasureType.IAP_Items:
                retCost = 14000;
                costDiscription = "Crystal";
                break;
            case TreasureType.Gold_10:
            case TreasureType.Gold_half:
            case TreasureType.Gold_full:
                retCost = ResourceManager.NeedCostCrystal2Gold(treasureNum);
                costDiscription = "Gold";
                break;
            case TreasureType.Energy_10:
            case TreasureType.Energy_half:
            case TreasureType.Energy_full:
                retCost = ResourceManager.NeedCostCrystal2Energy(treasureNum);
                costDiscription = "Energy";
                break;
            default:
                throw new ArgumentOutOfRangeException("treasureType");
        }

        return retCost;
    }

    /// <summary>
    /// Gives the currency icon for the price: crystal for every gold and energy pack, and a
    /// different icon for IAP_Items.
    /// </summary>
    public string GetTreasureCostIcon(TreasureType treasureType)
    {
        string retIcon = string.Empty;

        switch (treasureType)
        {
            case TreasureType.IAP_Items:
                retIcon = "CNY";
                break;
            case TreasureType.Gold_10:
            case TreasureType.Gold_half:
            case TreasureType.Gold_full:
                retIcon = "Crystal";
                break;
            case TreasureType.Energy_10:
            case TreasureType.Energy_half:
            case TreasureType.Energy_full:
                retIcon = "Crystal";
                break;
            default:
                throw new ArgumentOutOfRangeException("treasureType");
        }

        return retIcon;
    }

    /// <summary>
    /// Sizes a pack from current storage, where 0 means the pack is not offered. The 10% and half
    /// packs appear only while the storage percent is at or below its threshold; they give that
    /// fraction of capacity, capped at the free room. The full pack gives exactly the free room
    /// unless storage is already full.
    /// </summary>
    public int GetTreasureNum(TreasureType treasureType)
    {
        int treasureNum = 0;

        switch (treasureType)
        {
            case TreasureType.IAP_Items:
                break;
            case TreasureType.Gold_10:
                if (Level.Instance.PlayerRole.ResourceManager.GetGoldStoragePercent() <= Percent90)
                {
                    int leftNum = Level.Instance.PlayerRole.ResourceManager.GoldCapacity - Level.Instance.PlayerRole.ResourceManager.Gold;
                    // Convert.ToInt32 on a float rounds to the nearest integer, with ties to even,
                    // rather than truncating. Example: capacity 10000 and gold 8500 give a free
                    // room of 1500 and a pack of 1000.
                    treasureNum = Convert.ToInt32(Level.Instance.PlayerRole.ResourceManager.GoldCapacity * 0.1F);
                    // Capping at the free room keeps the purchase from overfilling storage.
                    if (treasureNum > leftNum)
                    {
                        treasureNum = leftNum;
                    }
                }
                break;
            case TreasureType.Gold_half:
                if (Level.Instance.PlayerRole.ResourceManager.GetGoldStoragePercent() <= Percent50)
                {
                    int leftNum = Convert.ToInt32(Level.Instance.PlayerRole.ResourceManager.GoldCapacity - Level.Instance.PlayerRole.ResourceManager.Gold);
                    // Example: capacity 10000 and gold 4800 give a free room of 5200 and half
                    // capacity 5000, so the pack is 5000.
                    treasureNum = Convert.ToInt32(Level.Instance.PlayerRole.ResourceManager.GoldCapacity * 0.5F);
                    if (treasureNum > leftNum)
                    {
                        treasureNum = leftNum;
                    }
                }
                break;
            case TreasureType.Gold_full:
                // Offers exactly the free room, so buying it fills gold to capacity.
                if (!Level.Instance.PlayerRole.ResourceManager.IsGoldFull())
                {
                    treasureNum = Convert.ToInt32(Level.Instance.PlayerRole.ResourceManager.GoldCapacity - Level.Instance.PlayerRole.ResourceManager.Gold);
                }
                break;
            case TreasureType.Energy_10:
                // Energy packs follow the same rules as gold, using mana storage percent, capacity
                // and amount.
                if (Level.Instance.PlayerRole.ResourceManager.GetManaStoragePercent() <= Percent90)
                {
                    int leftNum = Convert.ToInt32(Level.Instance.PlayerRole.ResourceManager.ManaCapacity - Level.Instance.PlayerRole.ResourceManager.Mana);
                    treasureNum = Convert.ToInt32(Level.Instance.PlayerRole.ResourceManager.ManaCapacity * 0.1F);
                    if (treasureNum > leftNum)
                    {
                        treasureNum = leftNum;
                    }
                }
                break;
            case TreasureType.Energy_half:
                if (Level.Instance.PlayerRole.ResourceManager.GetManaStoragePercent() <= Percent50)
                {
                    int leftNum = Convert.ToInt32(Level.Instance.PlayerRole.ResourceManager.ManaCapacity - Level.Instance.PlayerRole.ResourceManager.Mana);
                    treasureNum = Convert.ToInt32(Level.Instance.PlayerRole.ResourceManager.ManaCapacity * 0.5F);
                    if (treasureNum > leftNum)
                    {
                        treasureNum = leftNum;
                    }
                }
                break;
            case TreasureType.Energy_full:
                if (!Level.Instance.PlayerRole.ResourceManager.IsManaFull())
                {
                    treasureNum = Convert.ToInt32(Level.Instance.PlayerRole.ResourceManager.ManaCapacity - Level.Instance.PlayerRole.ResourceManager.Mana);
                }
                break;
            default:
                throw new ArgumentOutOfRangeException("treasureType");
        }

        return treasureNum;
    }

    /// <summary>
    /// Pairs each data entry with the button at the same position. _buttons from PanelGrid must
    /// hold at least datas.Count entries, and any button that is not an ItemTreasureButton is
    /// skipped.
    /// </summary>
    protected override void FillDataByItemData(List<ItemDataBase> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            var storeItem = _buttons[i] as ItemTreasureButton;
            if (storeItem == null)
                continue;

            var itemTreasure = datas[i] as ItemTreasureData;
            storeItem.FillData(itemTreasure);
        }
    }

    /// <summary>
    /// Runs when a grid item is tapped, with idx as its position in _datas. Offers go straight to
    /// OnBought. Packs first open a confirmation box showing the amount and the crystal price, and
    /// its confirm action calls OnBought with the same idx.
    /// </summary>
    private void OnSel(int idx)
    {
        var itd = _datas[idx] as ItemTreasureData;
        if (itd == null)
            return;

        var treasureType = (TreasureType)itd.treasureType;

        string title = string.Empty;
        string msg = string.Empty;

        switch (treasureType)
        {
            case TreasureType.IAP_Items:
                OnBought(itd.idx);
                return;
            case TreasureType.Gold_10:
            case TreasureType.Gold_half:
            case TreasureType.Gold_full:
                title = Localization.instance.Get("POP_BUY_GOLD_TITLE");
                // Replaces the &n& marker in the localized text with the pack amount.
                msg = UtilityEx.TranTextBySymbol(Localization.instance.Get("POP_BUY_GOLD"), "&n&", itd.treasure.ToString());
                break;
            case TreasureType.Energy_10:
            case TreasureType.Energy_half:
            case TreasureType.Energy_full:
                title = Localization.instance.Get("POP_BUY_ENERGY_TITLE");
                msg = UtilityEx.TranTextBySymbol(Localization.instance.Get("POP_BUY_ENERGY"), "&n&", itd.treasure.ToString());
                break;
            default:
                throw new ArgumentOutOfRangeException("treasureType");
        }

        // The cost is turned into a string by concatenating it with an empty string.
        MessageBoxManager.Instance.OpenMessageBoxCost(
            title, msg, (itd.cost) + (string.Empty),
            itd.costIcon, OnBought, itd.idx, null);
    }

    /// <summary>
    /// Performs the purchase for the entry at idx and records that index in _lastItemIdx. Offers
    /// start the store flow when Store reports a usable network; otherwise a check-network box
    /// opens. Packs spend crystals and credit the resource in a callback.
    /// </summary>
    private void OnBought(int idx)
    {
        var itd = _datas[idx] as ItemTreasureData;
        if (itd == null)
        {
            return;
        }

        _lastItemIdx = idx;

        var treasureType = (TreasureType)itd.treasureType;
        switch (treasureType)
        {
            case TreasureType.IAP_Items:
                // RefreshIAPItems stored the IAPConfig in objectData for offer entries.
                var iap = itd.objectData as IAPConfig;
                DebugLog.Assert(iap != null);
                if (Store.Instance.IsNetworkUseable())
                {
                    TryToBuyIap(iap);
                }
                else
                {
                    MessageBoxManager.Instance.OpenMessageBoxOkCancel(
                        Localization.instance.Get("PLEASE_CHECK_NET_STATE_TITLE"),
                        Localization.instance.Get("PLEASE_CHECK_NET_STATE"),
                        Localization.instance.Get("REMINDER_OK"), string.Empty, null, 1,
                        MessageBoxManager.MessageBoxType.OkCancel);
                }
                break;

            case TreasureType.Gold_10:
            case TreasureType.Gold_half:
            case TreasureType.Gold_full:
                // The static cost context is set before CrystalCost so the spend is tagged as a
                // gold purchase; the energy branch sets its own type the same way.
                ResourceManager.costCrystalsContex.costEventType = Message.RecordMessageEncoder.CostCrystalsEventType.normal;
                ResourceManager.costCrystalsContex.normalCostType = Message.RecordMessageEncoder.CostCrystalsType.buyCold;
                // DelOnBoughtGold runs as the callback and reads _lastItemIdx to find which pack
                // was paid for.
                Level.Instance.PlayerRole.ResourceManager.CrystalCost(itd.cost, DelOnBoughtGold);
                break;
            case TreasureType.Energy_10:
            case TreasureType.Energy_half:
            case TreasureType.Energy_full:
                ResourceManager.costCrystalsContex.costEventType = Message.RecordMessageEncoder.CostCrystalsEventType.normal;
                ResourceManager.costCrystalsContex.normalCostType = Message.RecordMessageEncoder.CostCrystalsType.buyMana;
                Level.Instance.PlayerRole.ResourceManager.CrystalCost(itd.cost, DelOnBoughtEnergy);
                break;
            default:
                throw new ArgumentOutOfRangeException("treasureType");
        }
    }

    /// <summary>
    /// Credits the pack paid for in OnBought. _lastItemIdx is cleared before anything else, so a
    /// second callback finds -1 and returns. The type is read before RefreshItems because the
    /// refresh overwrites the reused entries in place. Gold is added first so the refresh sizes
    /// packs from the new storage. Finally it logs a STORE_RESOURCE event with the pack type and
    /// the main building level.
    /// </summary>
    private void DelOnBoughtGold()
    {
        if (_lastItemIdx < 0)
        {
            return;
        }
        var itd = _datas[_lastItemIdx] as ItemTreasureData;
        _lastItemIdx = -1;
        if (itd == null)
        {
            return;
        }

        var treasureType = (TreasureType)itd.treasureType;
        Level.Instance.PlayerRole.ResourceManager.AddGold(itd.treasure);
        RefreshItems(true);
        var customParam = new Dictionary<string, string>();
        customParam["Type"] = treasureType.ToString();
        customParam["BaseLv"] = Level.Instance.PlayerRole.BuildingMain.BuildingLevel.ToString();
        NativeBridges.LogEventWithParam(UserLogEventDefine.STORE_RESOURCE, customParam);
    }

    /// <summary>
    /// Same sequence as DelOnBoughtGold, adding mana instead of gold.
    /// </summary>
    private void DelOnBoughtEnergy()
    {
        if (_lastItemIdx < 0)
        {
            return;
        }
        var itd = _datas[_lastItemIdx] as ItemTreasureData;
        _lastItemIdx = -1;
        if (itd == null)
        {
            return;
        }

        var treasureType = (TreasureType)itd.treasureType;
        Level.Instance.PlayerRole.ResourceManager.AddMana(itd.treasure);
        RefreshItems(true);
        var customParam = new Dictionary<string, string>();
        customParam["Type"] = treasureType.ToString();
        customParam["BaseLv"] = Level.Instance.PlayerRole.BuildingMain.BuildingLevel.ToString();
        NativeBridges.LogEventWithParam(UserLogEventDefine.STORE_RESOURCE, customParam);
    }

    /// <summary>
    /// Starts an offer purchase by saving the offer in _lastIAP and starting the loading animation.
    /// It then picks a flow by Unity runtime platform and configured channel. Most channels build
    /// _lastIAPRecord and hand it to PlatformManager with the matching callback. The Apple channel,
    /// and any runtime other than iOS or Android, use StartBuyFromAppleAppStore. A channel not
    /// listed for the runtime throws after the animation has started.
    /// </summary>
    void TryToBuyIap(IAPConfig iap)
    {
        _lastIAP = iap;

        LoadManager.Instance.PlayLoadingAnim();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.Apple)
            {
                StartBuyFromAppleAppStore(iap);
            }
            else if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.PP)
            {
                _lastIAPRecord = IAPRecord.CreateRecord(iap.product_id, string.Empty, (byte)2 - 1);
                PlatformManager.Instance.TryToBuyItem(_lastIAPRecord, CallbackTryToBuyFromPP);
            }
            else if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.NineOne)
            {
                _lastIAPRecord = IAPRecord.CreateRecord(iap.product_id, string.Empty, (byte)3 - 1);
                PlatformManager.Instance.TryToBuyItem(_lastIAPRecord, CallbackTryToBuyFromNineOne);
            }
            else if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.TBT)
            {
                _lastIAPRecord = IAPRecord.CreateRecord(iap.product_id, string.Empty, (byte)5 - 1);
                PlatformManager.Instance.TryToBuyItem(_lastIAPRecord, CallbackTryToBuyFromTBT);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.Apple)
            {
                StartBuyFromAppleAppStore(iap);
            }
            else if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.NineOneAndroid)
            {
                _lastIAPRecord = IAPRecord.CreateRecord(iap.product_id, string.Empty, (byte)3 - 1);
                PlatformManager.Instance.TryToBuyItem(_lastIAPRecord, CallbackTryToBuyFromNineOne);
            }
            else if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.LaoHu ||
                     PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.LaoHuFSK)
            {
                // Channels given a time also get a receipt string made of the player id, an
                // underscore and that millisecond value.
                long time = TimerManager.GetMillisecondFromNow();
                _lastIAPRecord = IAPRecord.CreateRecord(iap.product_id, MapDataCollection.PlayerId + "_" + time, time, (byte)6 - 1);
                PlatformManager.Instance.TryToBuyItem(_lastIAPRecord, CallbackTryToBuyFromLaohu);
            }
            else if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.Qihu360)
            {
                long time = TimerManager.GetMillisecondFromNow();
                _lastIAPRecord = IAPRecord.CreateRecord(iap.product_id, string.Empty, time, (byte)8 - 1);
                PlatformManager.Instance.TryToBuyItem(_lastIAPRecord, CallbackTryToBuyFromQihu360);
            }
            else if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.XiaoMi)
            {
                _lastIAPRecord = IAPRecord.CreateRecord(iap.product_id, string.Empty, (byte)9 - 1);
                PlatformManager.Instance.TryToBuyItem(_lastIAPRecord, CallbackTryToBuyFromXiaoMi);
            }
            else if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.Oppo)
            {
                LoadManager.Instance.StopLoadingAnim();//先把转圈圈换成购买界面，转圈圈的消失交由平台执行
                long time = TimerManager.GetMillisecondFromNow();
                _lastIAPRecord = IAPRecord.CreateRecord(iap.product_id, MapDataCollection.PlayerId + "_" + time, time, (byte)10 - 1);
                PlatformManager.Instance.TryToBuyItem(_lastIAPRecord, CallbackTryToBuyFromOppo);
            }
            else if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.MM)
            {
                long time = TimerManager.GetMillisecondFromNow();
                _lastIAPRecord = IAPRecord.CreateRecord(iap.product_id, MapDataCollection.PlayerId + "_" + time, time, (byte)11 - 1);
                PlatformManager.Instance.TryToBuyItem(_lastIAPRecord, CallbackTryToBuyFromMM);
            }
            else if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.BingXue)
            {
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        else
        {
            // Any runtime other than iOS or Android, the editor included, takes the Apple store
            // path whatever the channel.
            StartBuyFromAppleAppStore(iap);
        }
    }

    /// <summary>
    /// Both paths register OnNetworkMessage before sending, so the listener is in place when the
    /// reply comes. With UseFakeStore, a check message with the offer's type_id goes straight to
    /// the server. Otherwise Store.Buy with the product_id starts a real purchase and reports to
    /// CallbackFromAppleStore.
    /// </summary>
    private void StartBuyFromAppleAppStore(IAPConfig iap)
    {
        if (ConfigManager.UseFakeStore)
        {
            MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);

            var fakeIapCheck = new Message.CgFakeCheckIap(MapDataCollection.PlayerId, iap.type_id);

            NetMessageCenter.Instance.SendMessageImmediately(fakeIapCheck);
        }
        else
        {
            MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);

            Store.Instance.Buy(iap.product_id, CallbackFromAppleStore);
        }
    }

    /// <summary>
    /// Unsubscribes both handlers whenever the panel is disabled, so replies arriving while it is
    /// hidden are not handled here. RefreshItems adds the GUI listener again.
    /// </summary>
    private void OnDisable()
    {
        MsgCenter.NetworkCenter.RemoveListener(OnNetworkMessage, MsgInternalDefine.Network);
        MsgCenter.GUICenter.RemoveListener(OnGUIMessage, MsgInternalDefine.UI);
    }


    /// <summary>
    /// Dispatches server replies by message type code. For code 402, the offer's gems are credited
    /// when the result is positive, then _lastIAP is cleared and this listener removed; the
    /// animation stops either way. For the other codes, an ErrorCode of 1 passes _lastIAPRecord to
    /// IAPChecker.CheckIAPWithServer, which reports to OnServerCheckResult, and the listener stays
    /// registered.
    /// </summary>
    void OnNetworkMessage(MsgBase msg)
    {
        if (this == null)
            return;

        var msgBody = msg.msgBody as Message.AbstractNetMessage;
        if (msgBody.Type == 402)
        {
            var result = msg.msgBody as Message.GcCheckIapResult;
            // Without a pending offer, this reply only stops the animation.
            if (_lastIAP != null)
            {
                if (result.Result)
                {
                    Level.Instance.PlayerRole.ResourceManager.AddCrystal(_lastIAP.gem);
                }
                _lastIAP = null;
                MsgCenter.NetworkCenter.RemoveListener(OnNetworkMessage, MsgInternalDefine.Network);
            }
            LoadManager.Instance.StopLoadingAnim();
        }
        else if (msgBody.Type == 405)
        {
            var result = msg.msgBody as Message.GcPPCheckIapResult;
            if (result.ErrorCode == 1)
            {
                IAPChecker.Instance.CheckIAPWithServer(_lastIAPRecord, OnServerCheckResult);
            }
        }
        else if (msgBody.Type == 410)
        {
            var result = msg.msgBody as Message.GcNineOneCheckIapResult;
            if (result.ErrorCode == 1)
            {
                IAPChecker.Instance.CheckIAPWithServer(_lastIAPRecord, OnServerCheckResult);
            }
        }
        else if (msgBody.Type == 413)
        {
            var result = msg.msgBody as Message.GcTbtCheckIapResult;
            if (result.ErrorCode == 1)
            {
                IAPChecker.Instance.CheckIAPWithServer(_lastIAPRecord, OnServerCheckResult);
            }
        }
        else if (msgBody.Type == 416)
        {
            //firstpackage 中只有_lastIAPRecord,所以限定一下onservercheckresult 后续改动需要注意onservercheckresult 函数
            //此处无需堵网络
            var result = msg.msgBody as Message.GcLaohuCheckIapResult;
            if (result.ErrorCode == 1)
            {
                IAPChecker.Instance.CheckIAPWithServer(_lastIAPRecord, OnServerCheckResult);
            }
            //因为limit登陆 不需要收到返回就先关闭
            LoadManager.Instance.StopLoadingAnim();
        }
        else if (msgBody.Type == 419)
        {
            var result = msg.msgBody as Message.GcQihooCheckIapResult;
            if (result.ErrorCode == 1)
            {
                // The callback URL from the reply is stored before the check starts, so it is
                // already set when IAPChecker runs; code 426 does the same.
                PlatformQihu360.RechargeCallbackURL = result.IapCallbackUrl;
                IAPChecker.Instance.CheckIAPWithServer(_lastIAPRecord, OnServerCheckResult);
            }
        }
        else if (msgBody.Type == 423)
        {
            var result = msg.msgBody as Message.GcXiaomiCheckIapResult;
            if (result.ErrorCode == 1)
            {
                IAPChecker.Instance.CheckIAPWithServer(_lastIAPRecord, OnServerCheckResult);
            }
        }
        else if (msgBody.Type == 426)
        {
            var result = msg.msgBody as Message.GcNearMeCheckIapResult;
            if (result.ErrorCode == 1)
            {
                PlatformOppo.RechargeCallbackURL = result.IapCallbackUrl;
                IAPChecker.Instance.CheckIAPWithServer(_lastIAPRecord, OnServerCheckResult);
            }
        }
        else if (msgBody.Type == 429)
        {
            var result = msg.msgBody as Message.GcMmCheckIapResult;
            if (result.ErrorCode == 1)
            {
                IAPChecker.Instance.CheckIAPWithServer(_lastIAPRecord, OnServerCheckResult);
            }
        }
    }

    /// <summary>
    /// Runs after the channel reports the payment. A successful result registers OnNetworkMessage
    /// and sends a check message with the offer's type_id and the record time. A failed one only
    /// stops the animation.
    /// </summary>
    private void CallbackTryToBuyFromPP(bool result)
    {
        if (this == null)
            return;

        if (result)
        {
            MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);

            var cs = new Message.CgPPCheckIap(MapDataCollection.PlayerId, _lastIAP.type_id.ToString(), _lastIAPRecord.time);
            NetMessageCenter.Instance.SendMessageImmediately(cs);
            Debug.Log("CallbackTryToBuyFromPP send:" + cs);

        }
        else
        {
            LoadManager.Instance.StopLoadingAnim();

            Debug.Log("CallbackTryToBuyFromPP result:" + result);
        }
    }

    /// <summary>
    /// Both messages here use the record time as a string. Success sends a check with the type_id;
    /// failure sends a cancel and then stops the animation.
    /// </summary>
    private void CallbackTryToBuyFromNineOne(bool result)
    {
        if (this == null)
            return;

        if (result)
        {
            MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);

            var cs = new Message.CgNineOneCheckIap(MapDataCollection.PlayerId, _lastIAP.type_id.ToString(),
                _lastIAPRecord.time.ToString());
            NetMessageCenter.Instance.SendMessageImmediately(cs);
            Debug.Log("CallbackTryToBuyFromNineOne send:" + cs);
        }
        else
        {
            var cs = new Message.CgNineOneCancelIap(MapDataCollection.PlayerId, _lastIAPRecord.time.ToString());
            NetMessageCenter.Instance.SendMessageImmediately(cs);
            Debug.Log("Cancel CallbackTryToBuyFromNineOne send:" + cs);

            LoadManager.Instance.StopLoadingAnim();
        }
    }

    /// <summary>
    /// Only a successful result is handled: it registers the reply listener and sends a check
    /// message with the type_id and the record time.
    /// </summary>
    private void CallbackTryToBuyFromTBT(bool result)
    {
        if (this == null)
            return;

        if (result)
        {
            MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);

            var cs = new Message.CgTbtCheckIap(MapDataCollection.PlayerId, _lastIAP.type_id.ToString(),
                _lastIAPRecord.time.ToString());
            NetMessageCenter.Instance.SendMessageImmediately(cs);

            Debug.Log("CallbackTryToBuyFromTBT send:" + cs);
        }
    }

    //这里要保障只有完成过消费流程才会做完成需要的功能
    public void CallbackTryToBuyFromLaohu(bool result)
    {
        // Both messages use the record's receipt rather than its time. Success sends a check;
        // failure sends a cancel and stops the animation.
        if (result)
        {
            MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);

            //已经检查过是否可以补单他一定已经完成流程
            var cs = new Message.CgLaohuCheckIap(MapDataCollection.PlayerId, _lastIAP.type_id,
                _lastIAPRecord.receipt);
            NetMessageCenter.Instance.SendMessageImmediately(cs);

            Debug.Log("CgLaohuCheckIap send:" + cs);
        }
        else
        {
            //可以不等服务器的返回,具体由业务来定
            var cs = new Message.CgLaohuCancelIap(MapDataCollection.PlayerId, _lastIAPRecord.receipt);
            NetMessageCenter.Instance.SendMessageImmediately(cs);
            Debug.Log("CgLaohuCancelIap send:" + cs);

            LoadManager.Instance.StopLoadingAnim();
        }
    }

    /// <summary>
    /// The order key is the record time as a string. Success registers the listener and sends a
    /// check with the type_id; failure sends a cancel with the same key and stops the animation.
    /// </summary>
    public void CallbackTryToBuyFromQihu360(bool result)
    {
        long time = _lastIAPRecord.time;
        string tme = time.ToString();
        if (result)
        {
            MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);

            var cs = new Message.CgQihooCheckIap(MapDataCollection.PlayerId, _lastIAP.type_id, tme);
            NetMessageCenter.Instance.SendMessageImmediately(cs);

            Debug.Log("CgQihooCheckIap send:" + cs);
        }
        else
        {
            var cs = new Message.CgQihooCancelIap(MapDataCollection.PlayerId, tme);
            NetMessageCenter.Instance.SendMessageImmediately(cs);
            Debug.Log("CgQihooCancelIap send:" + cs);

            LoadManager.Instance.StopLoadingAnim();
        }
    }


    /// <summary>
    /// Follows the same pattern as the callback above, using this channel's check and cancel
    /// messages keyed by the record time.
    /// </summary>
    private void CallbackTryToBuyFromXiaoMi(bool result)
    {
        long time = _lastIAPRecord.time;
        string tme = time.ToString();
        if (result)
        {
            MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);

            var cs = new Message.CgXiaomiCheckIap(MapDataCollection.PlayerId, _lastIAP.type_id, tme);
            NetMessageCenter.Instance.SendMessageImmediately(cs);

            Debug.Log("CgXiaomiCheckIap send:" + cs);
        }
        else
        {
            var cs = new Message.CgXiaomiCancelIap(MapDataCollection.PlayerId, tme);
            NetMessageCenter.Instance.SendMessageImmediately(cs);
            Debug.Log("CgXiaomiCancelIap send:" + cs);

            LoadManager.Instance.StopLoadingAnim();
        }
    }
    /// <summary>
    /// Both messages use the record's receipt. Success registers the listener and sends a check;
    /// failure sends a cancel and stops the animation.
    /// </summary>
    private void CallbackTryToBuyFromOppo(bool result)
    {
        string receipt = _lastIAPRecord.receipt;
        if (result)
        {
            MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);

            var cs = new Message.CgNearMeCheckIap(MapDataCollection.PlayerId, _lastIAP.type_id, receipt);
            NetMessageCenter.Instance.SendMessageImmediately(cs);
            Debug.Log("CallbackTryToBuyFromOppo send:" + cs);
        }
        else
        {
            var cs = new Message.CgNearMeCancelIap(MapDataCollection.PlayerId, receipt);
            NetMessageCenter.Instance.SendMessageImmediately(cs);
            Debug.Log("CallbackTryToBuyFromOppo send:" + cs);

            LoadManager.Instance.StopLoadingAnim();
        }
    }

    /// <summary>
    /// Follows the same pattern as the callback above, using this channel's messages keyed by the
    /// receipt.
    /// </summary>
    private void CallbackTryToBuyFromMM(bool result)
    {
        string receipt = _lastIAPRecord.receipt;
        if (result)
        {
            MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);

            var cs = new Message.CgMmCheckIap(MapDataCollection.PlayerId, _lastIAP.type_id, receipt);
            NetMessageCenter.Instance.SendMessageImmediately(cs);
            Debug.Log("CallbackTryToBuyFromMM send:" + cs);
        }
        else
        {
            var cs = new Message.CgMmCancelIap(MapDataCollection.PlayerId, receipt);
            NetMessageCenter.Instance.SendMessageImmediately(cs);
            Debug.Log("CallbackTryToBuyFromMM send:" + cs);

            LoadManager.Instance.StopLoadingAnim();
        }
    }

    /// <summary>
    /// Handles the store result for both Apple paths. On success, the receipt becomes a new
    /// IAPChecker record before any check, the waiting flag is cleared and the net state is
    /// updated. If the level reloads after a pause timeout or the player is inactive, the stored
    /// record is not checked now and only the animation stops; otherwise the record goes to
    /// CheckIAPWithServer. On failure, it only stops the animation and clears the flag.
    /// </summary>
    private void CallbackFromAppleStore(Store.PaymentResult result)
    {
        if (this == null)
            return;

        if (result.successed)
        {
            // 服务器端验证一下结果
            Debug.Log("buy success, start check:" + result);
            IAPRecord iapRecord = IAPChecker.Instance.StoreData.AddNewRecord(result.pid, result.receipt, (byte)1 - 1);
            Store.IsWaitingBuyResultFromApple = false;
            PlayerNetStateManager.getInstance().Update();
            if (Level.Instance.CheckAndReloadFromPauseTimeOut(true) ||
                PlayerNetStateManager.IsInactiveState())
            {
                Debug.Log("Player Need Relogin, Don't check it with server now.");
                LoadManager.Instance.StopLoadingAnim();
                return;
            }
            IAPChecker.Instance.CheckIAPWithServer(iapRecord, OnServerCheckResult);
        }
        else
        {
            LoadManager.Instance.StopLoadingAnim();

            Store.IsWaitingBuyResultFromApple = false;
        }

    }

    /// <summary>
    /// Final step of every server check: logs the result and stops the loading animation. The
    /// switch accepts the four listed results, and any other value throws before the animation
    /// stops.
    /// </summary>
    void OnServerCheckResult(IAPChecker.CheckResult result)
    {
        string ret = string.Empty;
        switch (result)
        {
            case IAPChecker.CheckResult.Success:
                ret = "SUCCESS";
                break;
            case IAPChecker.CheckResult.Duplicated:
                ret = "DUPLICATED";
                break;
            case IAPChecker.CheckResult.Invalid:
                ret = "INVALID";
                break;
            case IAPChecker.CheckResult.NetworkError:
                ret = "NETWORKERROR";
                break;
            default:
                throw new ArgumentOutOfRangeException("result");
        }
        Debug.Log("OnServerCheckResult:" + result);
        LoadManager.Instance.StopLoadingAnim();
    }

    /// <summary>
    /// Signature of the public delOnBuild field: no arguments and no result.
    /// </summary>
    public delegate void DelOnBuild();
}
