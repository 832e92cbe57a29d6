/*
 * Tracks the player's gold and mana across a main building and separate storage and source
 * buildings, and spends, adds and buys resources against them. Totals, capacities and production
 * rates are summed over the registered buildings each time they are read. Adds fill the main
 * building first and then the storages, and costs drain them in that same order. When a gold or
 * mana cost falls short, the shortfall and its crystal price are held in fields, and a cost box
 * routes the answer through OnEnterResourceBought, CrystalCost and a buy callback. Crystal spends
 * report to the server through OnCostCrystal, steered by the shared static costCrystalsContex, and
 * the loot region snapshots and tallies resources taken in battle.
 */
using System;
using System.Collections.Generic;
using Navigation;
using UnityEngine;

class ResourceManager
{
    /// <summary>
    /// Registered storage and source buildings; the Add methods skip a building already in the
    /// list, so each one is counted once in every total.
    /// </summary>
    private readonly List<BuildingGoldStorage> _goldStorageList = new List<BuildingGoldStorage>();
    private readonly List<BuildingManaStorage> _manaStorageList = new List<BuildingManaStorage>();
    /// <summary>
    /// The main building holds both gold and mana and is filled and drained before the storage
    /// lists in every add and cost; null means none is set, and it then adds nothing to totals or
    /// capacities.
    /// </summary>
    private BuildingMain _mainStorage = null;
    private readonly List<BuildingGoldMine> _goldSourceList = new List<BuildingGoldMine>();
    private readonly List<BuildingManaSource> _manaSourceList = new List<BuildingManaSource>();

    /// <summary>
    /// Callback waiting for a crystal purchase of missing gold or mana; set in GoldCost or ManaCost
    /// when the cost box opens, and cleared after the buy callback runs or when a crystal cost
    /// fails.
    /// </summary>
    private DelOnBought _delOnBought = null;
    /// <summary>
    /// Shortfall amount and its crystal price, kept as byte arrays through BufferBite and read back
    /// by the private properties _resourceBoughtResourceNum and _resourceBoughtCost; a null array
    /// reads as 0.
    /// </summary>
    private byte[] _resourceBoughtCostBytes = null;
    private byte[] _resourceBoughtResourceNumBytes = null;

    /// <summary>
    /// Describes what the next crystal spend is for; OnCostCrystal reads it to pick the server
    /// message and, after a spend outside an event, resets costEventType to normal and
    /// normalCostType to none, so callers set it right before each CrystalCost.
    /// </summary>
    public class CostCrystalsContex
    {
        public Message.RecordMessageEncoder.CostCrystalsEventType costEventType;
        public Message.RecordMessageEncoder.CostCrystalsType normalCostType;
        public Record.RecordBuildingInfo costCrystalsbuildingInfo;
        public int techId;
        public int leftTime;
        public int heroType;
        public int addExp;
    }

    /// <summary>
    /// Static, so one context is shared by every ResourceManager instance, including the one
    /// reached through Level.Instance.PlayerRole.
    /// </summary>
    public static readonly CostCrystalsContex costCrystalsContex = new CostCrystalsContex();

    /// <summary>
    /// Drops all building references and any pending buy callback.
    /// </summary>
    public void Clean()
    {
        _goldStorageList.Clear();
        _manaStorageList.Clear();
        _mainStorage = null;
        _goldSourceList.Clear();
        _manaSourceList.Clear();
        _delOnBought = null;
    }

    public void AddGoldStorage(BuildingGoldStorage storage)
    {
        if (!_goldStorageList.Contains(storage))
            _goldStorageList.Add(storage);
    }

    public void AddManaStorage(BuildingManaStorage storage)
    {
        if (!_manaStorageList.Contains(storage))
            _manaStorageList.Add(storage);
    }

    public void SetMainStorage(BuildingMain storage)
    {
        _mainStorage = storage;
    }


    public void AddGoldSource(BuildingGoldMine source)
    {
        if (!_goldSourceList.Contains(source))
            _goldSourceList.Add(source);
    }

    public void AddManaSource(BuildingManaSource source)
    {
        if (!_manaSourceList.Contains(source))
            _manaSourceList.Add(source);
    }

    /// <summary>
    /// Any cost type other than gold, mana or crystal gives an empty string.
    /// </summary>
    public static string GetCostTypeIcon(AutoGenerate.Type.CostType costType)
    {
        switch ((int)costType)
        {
            case (int)AutoGenerate.Type.CostType.Gold:
                {
                    return "Gold";
                }

            case (int)AutoGenerate.Type.CostType.Mana:
                {
                    return "Energy";
                }

            case (int)AutoGenerate.Type.CostType.Crystal:
                {
                    return "Crystal";
                }

            default:
                {
                    return string.Empty;
                }
        }
        
    }

    #region Capacity
    /// <summary>
    /// Main building capacity plus every gold storage, e.g. main 1000 with two storages of 500
    /// gives 2000; gold mines add nothing here.
    /// </summary>
    public int GoldCapacity
    {
        get
        {
            int n = 0;

            if (_mainStorage != null)
                n = _mainStorage.GoldCapacity;

            foreach (BuildingGoldStorage bgs in _goldStorageList)
            {
                n += bgs.GoldCapacity;
            }

            return n;
        }
    }

    public int ManaCapacity
    {
        get
        {
            int n = 0;

            if (_mainStorage != null)
                n = _mainStorage.ManaCapacity;

            foreach (BuildingManaStorage bms in _manaStorageList)
            {
                n += bms.ManaCapacity;
            }

            return n;
        }
    }

    /// <summary>
    /// True only when the truncated Gold total equals GoldCapacity exactly.
    /// </summary>
    public bool IsGoldFull()
    {
        return GoldCapacity == Gold;
    }

    /// <summary>
    /// Zero capacity returns 0 instead of dividing; otherwise stored over capacity, e.g. 250 of
    /// 1000 gives 0.25.
    /// </summary>
    public float GetGoldStoragePercent()
    {
        int n = GoldCapacity;

        return (n == 0)
            ? 0
            : (Gold * 1.0f) / n;
    }

    /// <summary>
    /// Same difference CanAddGold returns as an int, here widened to float.
    /// </summary>
    public float FreeGoldStorage()
    {
        return GoldCapacity - Gold;
    }

    public bool IsManaFull()
    {
        return ManaCapacity == Mana;
    }

    public float GetManaStoragePercent()
    {
        int n = ManaCapacity;

        return (n == 0)
            ? 0
            : (Mana * 1.0f) / n;
    }

    public float FreeManaStorage()
    {
        return ManaCapacity - Mana;
    }
    #endregion
    #region Speed
    /// <summary>
    /// Sum of every mine's per-second rate; when that sum is zero or negative, including when no
    /// mine is registered, it falls back to the ResourcePerHour of the gold mine property with key
    /// 1 divided by 3600, e.g. 7200 per hour gives 2 per second.
    /// </summary>
    public float GoldSpeed
    {
        get
        {
            float speed = 0;

            foreach (BuildingGoldMine bgmb in _goldSourceList)
            {
                speed += bgmb.ResourcePerSec;
            }

            if (speed <= 0)
            {
                speed = (float)CharacterDefineData.Instance.Manager.GoldMinePropertyData.GetPropertyByKeyName(1).ResourcePerHour / 3600;
            }

            return speed;
        }
    }

    /// <summary>
    /// Same as GoldSpeed for mana sources, with the fallback read from the mana source property
    /// with key 1.
    /// </summary>
    public float ManaSpeed
    {
        get
        {
            float speed = 0;

            foreach (BuildingManaSource bmsb in _manaSourceList)
            {
                speed += bmsb.ResourcePerSec;
            }

            if (speed <= 0)
            {
                speed = (float)CharacterDefineData.Instance.Manager.ManaSourcePropertyData.GetPropertyByKeyName(1).ResourcePerHour / 3600;
            }

            return speed;
        }
    }
    #endregion
    #region Cost
    /// <summary>
    /// Compares the balance only, with no FreeBuild handling or purchase prompt; crystals are read
    /// from the player role, and a cost type outside the three cases falls through to the throw.
    /// </summary>
    public bool CanBuy(AutoGenerate.Type.CostType costType, int cost)
    {
        switch ((int)costType)
        {
            case (int)AutoGenerate.Type.CostType.Gold:
                return cost <= Gold;

            case (int)AutoGenerate.Type.CostType.Mana:
                return cost <= Mana;

            case (int)AutoGenerate.Type.CostType.Crystal:
                return cost <= Level.Instance.PlayerRole.Crystal;
        }

        throw new ArgumentOutOfRangeException("costType");
    }

    /// <summary>
    /// Summed as a float across the main building and gold storages and then truncated, so balances
    /// of 10.6 and 20.6 read as 31.
    /// </summary>
    public int Gold
    {
        get
        {
            float g = 0;
            if (_mainStorage != null)
                g = _mainStorage.Gold;

            foreach (BuildingGoldStorage bgs in _goldStorageList)
            {
                g += bgs.Gold;
            }

            return (int)g;
        }
    }

    public int Mana
    {
        get
        {
            float m = 0;
            if (_mainStorage != null)
                m = _mainStorage.Mana;

            foreach (BuildingManaStorage bms in _manaStorageList)

            {
                m += bms.Mana;
            }

            return (int)m;
        }
    }
    #endregion
    #region AddRes
    public int CanAddGold()
    {
        return GoldCapacity - Gold;
    }

    public int CanAddMana()
    {
        return ManaCapacity - Mana;
    }

    /// <summary>
    /// Fills the main building up to its free room, then each gold storage in sorted order, and
    /// returns what did not fit. E.g. adding 500 with the main building 200 short and two storages
    /// 100 short each returns 100; since that is above 1, a storage-full message shows in Build
    /// mode. The resource UI is notified even when nothing was stored.
    /// </summary>
    public float AddGold(float gold)
    {
        float remain = gold;
        // The sort reorders the list in place, which also changes the order later used by Gold,
        // GoldCost and the loot sums.
        if (_goldStorageList.Count > 0)
            _goldStorageList.Sort(new BuildingGoldStorageFreeComparison());

        if (_mainStorage != null)
        {
            float free = (_mainStorage.GoldCapacity - _mainStorage.Gold);
            float addV = remain;
            if (addV > free)
                addV = free;

            _mainStorage.AddGold(addV);
            remain -= addV;
        }

        foreach (BuildingGoldStorage bgs in _goldStorageList)
        {
            if (remain <= 0)
                break;

            float addV = remain;
            float free = (bgs.GoldCapacity - bgs.Gold);
            if (addV > free)
                addV = free;

            bgs.AddGold(addV);
            remain -= addV;
        }

        // Leftovers of 1 or less pass without a message, so small float remainders stay silent.
        if (remain > 1.0f)
        {
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Build)
            {
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("MESSAGE_STORAGE_FULL_GOLD"), LeTextAnimatorManager.Red);
            }
        }

        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeResourceInfo));

        return remain;
    }

    /// <summary>
    /// Works like AddGold for mana; here the main building and the storage loop are skipped once
    /// nothing remains, and a leftover above 1 is also logged.
    /// </summary>
    public float AddMana(float mana)
    {
        float remain = mana;

        if (_manaStorageList.Count > 0)
            _manaStorageList.Sort(new BuildingManaStorageFreeComparison());

        if (remain > 0 && _mainStorage != null)
        {
            float free = (_mainStorage.ManaCapacity - _mainStorage.Mana);
            float addV = remain;
            if (addV > free)
                addV = free;

            _mainStorage.AddMana(addV);
            remain -= addV;
        }

        if (remain > 0)
        {
            foreach (BuildingManaStorage bms in _manaStorageList)
            {
                if (remain <= 0)
                    break;
                
                float addV = remain;
                float free = (bms.ManaCapacity - bms.Mana);
                if (addV > free)
                    addV = free;

                bms.AddMana(addV);
                remain -= addV;
            }
        }

        if (remain > 1.0f)
        {
            DebugLog.LogWarning(remain);
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Build)
            {
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("MESSAGE_STORAGE_FULL_ENERGY"), LeTextAnimatorManager.Red);
            }
        }

        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeResourceInfo));
        return remain;
    }

    /// <summary>
    /// Goes through SetCrystal so the resource UI is notified; a negative amount subtracts.
    /// </summary>
    public void AddCrystal(int crystal)
    {
        SetCrystal(Level.Instance.PlayerRole.Crystal + crystal);
    }

    public void SetCrystal(int crystal)
    {
        Level.Instance.PlayerRole.Crystal = crystal;

        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeResourceInfo));
    }

    #endregion


    /// <summary>
    /// isBuyCost only matters for gold and mana, and a cost type outside the three cases throws.
    /// </summary>
    public bool Cost(AutoGenerate.Type.CostType costType, int cost, bool isBuyCost, DelOnBought del)
    {
        switch ((int)costType)
        {
            case (int)AutoGenerate.Type.CostType.Gold:
                return GoldCost(cost, isBuyCost, del);

            case (int)AutoGenerate.Type.CostType.Mana:
                return ManaCost(cost, isBuyCost, del);

            
            case (int)AutoGenerate.Type.CostType.Crystal:
                return CrystalCost(cost, del);
        }

        throw new ArgumentOutOfRangeException("costType");
    }

    /// <summary>
    /// With FreeBuild the cost becomes 0 before the check. On a shortfall it stores the missing
    /// amount and returns false: above total capacity only a message shows, its text chosen by
    /// isBuyCost; outside Build mode a need-more message shows; in Build mode it keeps del and
    /// opens a cost box pricing the missing gold in crystals. E.g. cost 300 with 250 stored and
    /// capacity 1000 stores 50 and prices 50. On success del runs after the deduction.
    /// </summary>
    public bool GoldCost(int gold, bool isBuyCost, DelOnBought del)
    {
        if (ConfigManager.Instance.FreeBuild)
        {
            gold = 0;
        }

        if (Gold < gold)
        {
            _resourceBoughtResourceNum = gold - Gold;
            if (gold > GoldCapacity)
            {
                string str = isBuyCost ? Localization.instance.Get("MESSAGE_CANTBUY_GOLD") : Localization.instance.Get("MESSAGE_STORAGE_FULL_GOLD");
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", str, LeTextAnimatorManager.Red);
            }
            else
            {
                if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Build)
                {
                    LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("YOU_NEED_MORE_GOLD"), LeTextAnimatorManager.Red);

                    return false;
                }

                _delOnBought = del;
                // The price and del are held in fields because the box answers later through
                // OnEnterResourceBought, which receives the gold cost type as its index.
                _resourceBoughtCost = NeedCostCrystal2Energy(_resourceBoughtResourceNum);
                MessageBoxManager.Instance.OpenMessageBoxCost(Localization.instance.Get("YOU_NEED_MORE_GOLD"), UtilityEx.TranTextBySymbol(Localization.instance.Get("BUY_THE_MISSING_GOLD"), "&n&", _resourceBoughtResourceNum.ToString()), _resourceBoughtCost.ToString(), "Crystal", OnEnterResourceBought, (int)AutoGenerate.Type.CostType.Gold);
            }

            return false;
        }

        // Takes from the main building first, then each storage, each capped at its own balance;
        // the balance check above means the buildings together hold at least the cost.
        float g = gold;
        if (_mainStorage != null)
        {
            float c = g;
            if (_mainStorage.Gold < c)
                c = _mainStorage.Gold;

            _mainStorage.CostGold(c);
            g -= c;
        }

        foreach (BuildingGoldStorage bgs in _goldStorageList)
        {
            float c = g;
            if (bgs.Gold < c)
                c = bgs.Gold;

            bgs.CostGold(c);
            g -= c;
        }

        if (del != null)
            del();

        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeResourceInfo));

        return true;
    }

    /// <summary>
    /// Mirrors GoldCost for mana, with energy texts and the mana cost type passed to the cost box.
    /// </summary>
    public bool ManaCost(int mana, bool isBuyCost, DelOnBought del)
    {
        if (ConfigManager.Instance.FreeBuild)
        {
            mana = 0;
        }

        if (Mana < mana)
        {
            _resourceBoughtResourceNum = mana - Mana;
            if (mana > ManaCapacity)
            {
                string str = isBuyCost ? Localization.instance.Get("MESSAGE_CANTBUY_ENERGY") : Localization.instance.Get("MESSAGE_STORAGE_FULL_ENERGY");
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", str, LeTextAnimatorManager.Red);
            }
            else
            {
                if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Build)
                {
                    LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("YOU_NEED_MORE_ENERGY"), LeTextAnimatorManager.Red);

                    return false;
                }

                _delOnBought = del;
                _resourceBoughtCost = NeedCostCrystal2Energy(_resourceBoughtResourceNum);
                MessageBoxManager.Instance.OpenMessageBoxCost(Localization.instance.Get("YOU_NEED_MORE_ENERGY"), UtilityEx.TranTextBySymbol(Localization.instance.Get("BUY_THE_MISSING_ENERGY"), "&n&", _resourceBoughtResourceNum.ToString()), _resourceBoughtCost.ToString(), "Crystal", OnEnterResourceBought, (int)AutoGenerate.Type.CostType.Mana);
            }

            return false;
        }
        

        float m = mana;

        if (_mainStorage != null)
        {
            float c = m;
            if (_mainStorage.Mana < c)
                c = _mainStorage.Mana;

            _mainStorage.CostMana(c);
            m -= c;
        }

        foreach (BuildingManaStorage bms in _manaStorageList)
        {
            float c = m;

            if (bms.Mana < c)
                c = bms.Mana;

            bms.CostMana(c);
            m -= c;
        }

        if (del != null)
            del();

        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeResourceInfo));

        return true;
    }

    /// <summary>
    /// True while this callback is the pending one and a cost box is open; delegate equality
    /// compares target and method, so a new delegate for the same method on the same object also
    /// matches.
    /// </summary>
    public bool IsWaitBought(DelOnBought del)
    {
        return _delOnBought != null && _delOnBought == del && MessageBoxManager.Instance.IsMessageBoxActive(MessageBoxManager.MessageBoxType.Cost);
    }

    /// <summary>
    /// On a shortage it clears any pending buy callback, opens a box offering the shop with the
    /// missing count, shows a message and returns false. On success del runs before OnCostCrystal
    /// reports the spend and before crystals are deducted, so in the buy path DelGoldBought or
    /// DelManaBought runs with the crystal count from before the purchase.
    /// </summary>
    public bool CrystalCost(int crystal, DelOnBought del)
    {
        
        if (Level.Instance.PlayerRole.Crystal < crystal)
        {
            _delOnBought = null;

            MessageBoxManager.Instance.OpenMessageBoxEnterShop(Localization.instance.Get("NOT_ENOUGH_CRYSTAL"), UtilityEx.TranTextBySymbol(Localization.instance.Get("GET_MORE_CRYSTAL"), "&n&", (crystal - Level.Instance.PlayerRole.Crystal).ToString()), Localization.instance.Get("ENTER_SHOP"), OnEnterResourceBought, (int)AutoGenerate.Type.CostType.Crystal);

            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("NOT_ENOUGH_CRYSTAL"), LeTextAnimatorManager.Red);
            return false;
        }

        if (del != null)
            del();

        OnCostCrystal(crystal);
        Level.Instance.PlayerRole.Crystal -= crystal;

        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeResourceInfo));

        return true;
    }

    /// <summary>
    /// Shortfall from the last failed gold or mana cost, e.g. 50 when 300 is needed and 250 stored;
    /// it stays until the next shortfall overwrites it.
    /// </summary>
    private float _resourceBoughtResourceNum
    {
        get
        {
            return _resourceBoughtResourceNumBytes == null ? 0 : BufferBite.DebiteFloat(_resourceBoughtResourceNumBytes);
        }

        set
        {
            _resourceBoughtResourceNumBytes = BufferBite.Bite(value);
        }
    }

    /// <summary>
    /// Crystal price of that shortfall, set in GoldCost or ManaCost and spent by
    /// OnEnterResourceBought.
    /// </summary>
    private int _resourceBoughtCost
    {
        get
        {
            return _resourceBoughtCostBytes == null ? 0 : BufferBite.DebiteInt(_resourceBoughtCostBytes);
        }

        set
        {
            _resourceBoughtCostBytes = BufferBite.Bite(value);
        }
    }

    /// <summary>
    /// Buy callback that CrystalCost runs once crystals suffice: adds the bought shortfall to the
    /// player's gold, refreshes map data and flushes changesets, then, if a purchase was waiting,
    /// spends the current Gold total through GoldCost with no callback before running the stored
    /// callback.
    /// </summary>
    private void DelGoldBought()
    {
        Level.Instance.PlayerRole.ResourceManager.AddGold(_resourceBoughtResourceNum);

        RecordManager.Instance().CurrentMapData.RefeshAll();
        MapChangesetCollection.Instance().Flush2();
        
        if (_delOnBought != null)
        {
            GoldCost(Gold, false, null);
            _delOnBought();
        }

        _delOnBought = null;
    }

    /// <summary>
    /// Mana counterpart of DelGoldBought; it refreshes only resource-producing records and does not
    /// flush changesets.
    /// </summary>
    private void DelManaBought()
    {
        Level.Instance.PlayerRole.ResourceManager.AddMana(_resourceBoughtResourceNum);
        RecordManager.Instance().CurrentMapData.RefeshByType(Record.RecordType.RecordResourceProducing, MapDataCollection.SubRefeshType.defalut);
        if (_delOnBought != null)
        {
            ManaCost(Mana, false, null);
            _delOnBought();
        }

        _delOnBought = null;
    }

    /// <summary>
    /// Answer from a cost box, with idx read as a cost type. For gold or mana it marks the context
    /// as a normal buy of that resource and spends the stored crystal price with the matching buy
    /// callback. For crystal it opens the store view on its treasure tab when that view is found.
    /// </summary>
    public void OnEnterResourceBought(int idx)
    {
        AutoGenerate.Type.CostType costType = (AutoGenerate.Type.CostType)idx;
        switch (costType)
        {
            case AutoGenerate.Type.CostType.Gold:
                costCrystalsContex.costEventType = Message.RecordMessageEncoder.CostCrystalsEventType.normal;
                costCrystalsContex.normalCostType = Message.RecordMessageEncoder.CostCrystalsType.buyCold;
                Level.Instance.PlayerRole.ResourceManager.CrystalCost(_resourceBoughtCost, DelGoldBought);
                break;

            case AutoGenerate.Type.CostType.Mana:
                costCrystalsContex.costEventType = Message.RecordMessageEncoder.CostCrystalsEventType.normal;
                costCrystalsContex.normalCostType = Message.RecordMessageEncoder.CostCrystalsType.buyMana;
                Level.Instance.PlayerRole.ResourceManager.CrystalCost(_resourceBoughtCost, DelManaBought);
                break;

            case AutoGenerate.Type.CostType.Crystal:
                ViewStoreBuilding viewstore = UIManager.Instance.GetViewByType(typeof (ViewStoreBuilding)) as ViewStoreBuilding;
                if (viewstore != null)
                {
                    viewstore.SetStoreType(ViewStore.StoreType.Treasure);
                    viewstore.ActiveAnim(true, false);
                }
                

                break;
        }

    }

    /// <summary>
    /// Queues, rather than sends at once, one crystal-cost message for the total spent while an
    /// event ran, then resets the total; nothing is queued when the total is 0 or less.
    /// </summary>
    public void AddSyncEventCostCrystalMsg()
    {
        if (_lastEventCostCrystal > 0)
        {
            NetMessageCenter.Instance.AddMessage(MapChangesetCollection.Instance().encoder.CreateAndFillCostCrystals(_lastEventCostCrystal, Message.RecordMessageEncoder.CostCrystalsType.BuyCrystalsCostBuilding));
        }
        _lastEventCostCrystal = 0;
    }

    /// <summary>
    /// Crystals spent while an event runs, summed by OnCostCrystal instead of being reported per
    /// spend.
    /// </summary>
    private int _lastEventCostCrystal = 0;

    private void AddEventCostCrystal(int cost)
    {
        _lastEventCostCrystal += cost;
    }

    /// <summary>
    /// While an event runs the cost is only added to the running total, and the context is neither
    /// read nor reset. Otherwise it saves the level to the server, sends the message chosen by
    /// costEventType, then resets the context for the next spend.
    /// </summary>
    private void OnCostCrystal(int cost)
    {
        if (EventManage.Instance.GetEventRun)
        {
            AddEventCostCrystal(cost);
            return;
        }

        Level.Instance.LevelSave2Server();
        switch (costCrystalsContex.costEventType)
        {
            case Message.RecordMessageEncoder.CostCrystalsEventType.normal:
                // Equipment slot purchases report through InventoryManager; every other normal
                // type sends a crystal-cost message of that type at once.
                if (costCrystalsContex.normalCostType == Message.RecordMessageEncoder.CostCrystalsType.BuyEquipmentStorageCount)
                {
                    InventoryManager.SendAddEquipmentSlotToServer();
                }
                else
                {
                    NetMessageCenter.Instance.SendMessageImmediately(MapChangesetCollection.Instance().encoder.CreateAndFillCostCrystals(cost, costCrystalsContex.normalCostType));
                }

                break;
            case Message.RecordMessageEncoder.CostCrystalsEventType.BuyCrystalsCostBuilding:
                NetMessageCenter.Instance.SendMessageImmediately(MapChangesetCollection.Instance().encoder.CreateAndFillCostCrystals(cost, Message.RecordMessageEncoder.CostCrystalsType.BuyCrystalsCostBuilding));
                break;
            case Message.RecordMessageEncoder.CostCrystalsEventType.speedupBuilding:
                if (!EventManage.Instance.GetEventRun)
                {
                    NetMessageCenter.Instance.SendMessageImmediately(
                    MapChangesetCollection.Instance().encoder.CreateAndFillFinishBuildOrUpgradeBuildingMessage(costCrystalsContex.costCrystalsbuildingInfo.uid, cost, Message.RecordMessageEncoder.FinishBuildType.costCrystals, costCrystalsContex.costCrystalsbuildingInfo));
                }
                break;
            // Queues a crystal-cost message, then sends the research start at once with the
            // context's remaining time and tech id.
            case Message.RecordMessageEncoder.CostCrystalsEventType.startupTech:
                NetMessageCenter.Instance.AddMessage(MapChangesetCollection.Instance().encoder.CreateAndFillCostCrystals(cost, Message.RecordMessageEncoder.CostCrystalsType.buyMana));
                Message.AbstractNetMessage message = MapChangesetCollection.Instance().encoder.CreateAndFillStartResearchMessage(costCrystalsContex.leftTime, TimerManager.GetSecondFromTodayDateTime(), costCrystalsContex.techId);
                NetMessageCenter.Instance.SendMessageImmediately(message);
                break;
            case Message.RecordMessageEncoder.CostCrystalsEventType.speedupTech:
                NetMessageCenter.Instance.SendMessageImmediately(
                MapChangesetCollection.Instance().encoder.CreateAndFillFinishResearchMessage(cost, Message.RecordMessageEncoder.FinishResearchType.costCrystals, costCrystalsContex.techId));
                break;
            case Message.RecordMessageEncoder.CostCrystalsEventType.speedupTrain:
                NetMessageCenter.Instance.SendMessageImmediately(MapChangesetCollection.Instance().encoder.CreateAndFillFinishTrainMessage(cost, Message.RecordMessageEncoder.FinishTrainType.costCrystals));
                break;
            // The context's heroType is sent as the hero uid and addExp as the experience amount.
            case Message.RecordMessageEncoder.CostCrystalsEventType.AddHeroExp:
                Message.CgHeroAddExpCost aec = new Message.CgHeroAddExpCost();
                aec.PlayerId = MapDataCollection.PlayerId;
                aec.HeroUid = costCrystalsContex.heroType;
                aec.AddExp = costCrystalsContex.addExp;
                NetMessageCenter.Instance.SendMessageImmediately(aec);
                break;
        }

        costCrystalsContex.costEventType = Message.RecordMessageEncoder.CostCrystalsEventType.normal;

        costCrystalsContex.normalCostType = Message.RecordMessageEncoder.CostCrystalsType.none;
    }

    /// <summary>
    /// Seconds become whole minutes rounded up and priced through GameFuncTools, e.g. 125 seconds
    /// gives 3 minutes and 120 gives 2; 0 returns 0 without a lookup.
    /// </summary>
    public static int NeedCostCrystal2Speed(float time)
    {
        if (time == 0) return 0;

        int mins = (int)(time / 60);

        //有零头，多加一分钟
        if (time % 60 > 0)
            mins++;

        DebugLog.LogWarning("NeedCostCrystal2Speed " + mins);

        return GameFuncTools.GetCrystalByTime(mins);
    }

    /// <summary>
    /// Truncates the amount to int before pricing, e.g. 49.9 is priced as 49.
    /// </summary>
    public static int NeedCostCrystal2Gold(float gold)
    {
        return GameFuncTools.GetCrystalByResource((int)gold);
    }

    public static int NeedCostCrystal2Energy(float energy)
    {
        return GameFuncTools.GetCrystalByResource((int)energy);
    }

    // 战斗相关
    #region Loot
    private int _avaiableLootGoldCeiling;
    /// <summary>
    /// Loot ceilings are snapshots taken in InitLoot; the looted amounts are running totals of what
    /// AddLootGold and AddLootMana received.
    /// </summary>
    private int _avaiableLootManaCeiling;
    private float _lootedGold;
    private float _lootedMana;

    /// <summary>
    /// Snapshots the available loot before any building's InitLoot runs, so the ceilings hold the
    /// earlier values, and zeroes the totals; it then inits loot on this manager's own buildings in
    /// PvP, or on every building of the defending role otherwise.
    /// </summary>
    public void InitLoot(int baseDiffLv)
    {
        _avaiableLootGoldCeiling = AvailableLootGold;
        _avaiableLootManaCeiling = AvailableLootMana;

        _lootedGold = 0;
        _lootedMana = 0;

        if (LevelStageConfig.Pvp)
        {
            // 防守方
            #region 资源建筑
            if (_mainStorage != null)
                _mainStorage.InitLoot(baseDiffLv);

            foreach (BuildingGoldStorage bgs in _goldStorageList)
            {
                bgs.InitLoot(baseDiffLv);
            }

            foreach (BuildingGoldMine bgm in _goldSourceList)
            {
                bgm.InitLoot(baseDiffLv);
            }

            foreach (BuildingManaStorage bms in _manaStorageList)
            {
                bms.InitLoot(baseDiffLv);
            }

            foreach (BuildingManaSource bms in _manaSourceList)
            {
                bms.InitLoot(baseDiffLv);
            }
            #endregion
        }
        else
        {
            // 攻方
            foreach (BuildingBase bb in Level.Instance.DefendRole.BuildingList)
            {
                bb.InitLoot(baseDiffLv);
            }
        }
    }

    public int AvaiableLootGoldCeiling
    {
        get
        {
            return _avaiableLootGoldCeiling;
        }
    }

    public int AvaiableLootManaCeiling
    {
        get
        {
            return _avaiableLootManaCeiling;
        }
    }

    /// <summary>
    /// Returns 0 unless the scene is in Attack mode. In PvP it sums this manager's main building,
    /// gold storages and mines; otherwise it sums every building of the defending role.
    /// </summary>
    public int AvailableLootGold
    {
        get
        {
            float n = 0;
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
            {
                if (LevelStageConfig.Pvp)
                {
                    // 防守方
                    #region 资源建筑
                    if (_mainStorage != null)
                        n = _mainStorage.avaiableLootGold;

                    foreach (BuildingGoldStorage bgs in _goldStorageList)
                    {
                        n += bgs.avaiableLootGold;
                    }

                    foreach (BuildingGoldMine bgm in _goldSourceList)
                    {
                        n += bgm.avaiableLootGold;
                    }
                    #endregion
                }
                else
                {
                    // 攻方
                    foreach (BuildingBase bb in Level.Instance.DefendRole.BuildingList)
                    {
                        n += bb.avaiableLootGold;
                    }
                }
            }

            return (int)n;
        }
    }

    /// <summary>
    /// Same sums for mana, without the Attack mode check, so it counts in any mode.
    /// </summary>
    public int AvailableLootMana
    {
        get
        {
            float n = 0;

            if (LevelStageConfig.Pvp)
            {
                #region 资源建筑
                if (_mainStorage != null)
                    n = _mainStorage.avaiableLootMana;

                foreach (BuildingManaStorage bms in _manaStorageList)
                {
                    n += bms.avaiableLootMana;
                }

                foreach (BuildingManaSource bms in _manaSourceList)
                {
                    n += bms.avaiableLootMana;
                }
                #endregion
            }
            else
            {
                // 攻方
                foreach (BuildingBase bb in Level.Instance.DefendRole.BuildingList)
                {
                    n += bb.avaiableLootMana;
                }
            }
            return (int)n;
        }
    }

    public float LootedGold
    {
        get
        {
            return _lootedGold;
        }
    }

    public float LootedMana
    {
        get
        {
            return _lootedMana;
        }
    }

    /// <summary>
    /// The full amount is added to the total even when the player's storages cannot hold it all;
    /// the leftover AddGold returns is not used.
    /// </summary>
    public void AddLootGold(float loot)
    {
        _lootedGold += loot;

        Level.Instance.PlayerRole.ResourceManager.AddGold(loot);
    }

    public void AddLootMana(float loot)
    {
        _lootedMana += loot;

        Level.Instance.PlayerRole.ResourceManager.AddMana(loot);
    }

    #endregion

    public delegate void DelOnBought();
}
