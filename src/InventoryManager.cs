using System;
using System.Collections.Generic;
using Message;
using UnityEngine;

/// <summary>
/// Holds the character's bag (items kept) and pending loot grouped by where it came from; pending
/// items wait until the player sells them or puts them in the bag.
/// </summary>
internal class InventoryManager
{
    public enum InventorySourceType
    {
        None,
        Attack,
        Defence
    }

    public enum InventoryType
    {
        Hp = 2,
        Dps = 3,
        HpAndDps = 4,
        HpBuf = 5,
        DpsBuf = 6,
        Special = 7,
        Luck = 8,
        AddBagSlot = 9
    }

    /// <summary>
    /// Returns the localized label for a bag filter; values outside the switch fall back to the
    /// enum name.
    /// </summary>
    public static string InventoryName(InventoryType type)
    {
        switch (type)
        {
            case InventoryType.AddBagSlot:
                return Localization.instance.Get("ALL");
            case InventoryType.Hp:
                return Localization.instance.Get("HP");
            case InventoryType.Dps:
                return Localization.instance.Get("DPS");
            case InventoryType.HpAndDps:
                return Localization.instance.Get("HP_AND_DPS");
            case InventoryType.HpBuf:
                return Localization.instance.Get("HP_BUFF");
            case InventoryType.DpsBuf:
                return Localization.instance.Get("DPS_BUFF");
            case InventoryType.Special:
                return Localization.instance.Get("ClASS_SPECIAL");
            case InventoryType.Luck:
                return Localization.instance.Get("LUCK");
        }
        return type.ToString();
    }

    /// <summary>
    /// Icon names are "Item" plus a fixed suffix; values outside the switch return the bare enum
    /// name with no prefix.
    /// </summary>
    public static string InventoryIconName(InventoryType type)
    {
        var commonPrefix = "Item";
        switch (type)
        {
            case InventoryType.AddBagSlot:
                return commonPrefix + "Bag";
            case InventoryType.Hp:
                return commonPrefix + "BloodStone";
            case InventoryType.Dps:
                return commonPrefix + "RuneIV";
            case InventoryType.HpAndDps:
                return commonPrefix + "Diadem";
            case InventoryType.HpBuf:
                return commonPrefix + "SnakeRune";
            case InventoryType.DpsBuf:
                return commonPrefix + "AncientHorn";
            case InventoryType.Special:
                return commonPrefix + "HolyRod";
            case InventoryType.Luck:
                return commonPrefix + "SmallLuckJade";
        }
        return type.ToString();
    }

    public enum InBagEquipmentOperation
    {
        Sell = 1
    }

    private readonly List<EquipmentInfo> _equipmentInfoList = new List<EquipmentInfo>();

    //在屏幕上等待处理的装备种类，一个种类只能弹出一个，其他的排队
    private readonly Dictionary<InventorySourceType, List<EquipmentInfo>> _pendingEquipmentDict 
        = new Dictionary<InventorySourceType, List<EquipmentInfo>>();

    private int _currentSlot;
    private static int _minSlotCount = 0;
    private static int _maxSlotCount = 0;

    /// <summary>
    /// Minimum and maximum bag sizes are static, so every instance overwrites them from the
    /// property with key 1; the bag starts at the minimum size.
    /// </summary>
    public InventoryManager()
    {
        _minSlotCount = CharacterDefineData.Instance.Manager.RolePropertyData.GetPropertyByKeyName(1).InventoryMin;
        _maxSlotCount = CharacterDefineData.Instance.Manager.RolePropertyData.GetPropertyByKeyName(1).InventoryMax;
        _currentSlot = _minSlotCount;
    }

    public int EquipmentCount
    {
        get { return _equipmentInfoList.Count; }
    }

    public List<EquipmentInfo> GetEquipmentInfoList()
    {
        return _equipmentInfoList;
    }

    /// <summary>
    /// Despite the parameter name, this matches by EquipId, not by list position; returns null when
    /// no bag item has that id.
    /// </summary>
    public EquipmentInfo GetEquipmentInfo(int idx)
    {
        int n = _equipmentInfoList.FindIndex(tmp => tmp.EquipId == idx);
        if (n < 0) {
            return null;
        }
        return _equipmentInfoList[n];
    }

    /// <summary>
    /// Replaces the whole bag with the given records rather than appending, then restores the
    /// descending id order.
    /// </summary>
    public void AddRangeUnsafe(List<RecordEquipmentInfoMacro> rcdList)
    {
        _equipmentInfoList.Clear();
        foreach (RecordEquipmentInfoMacro rcd in rcdList)
        {
            DebugLog.LogWarning("add equipment idx:" + rcd.EquipId);
            _equipmentInfoList.Add(new EquipmentInfo(rcd));
        }
        _equipmentInfoList.Sort(SortEquipment);
    }

    /// <summary>
    /// Removes the item from the bag first; an unknown id returns before anything is sent to the
    /// server or any gold is granted.
    /// </summary>
    public void SellEquipmentInBagById(int equipId)
    {
        Debug.Log("SellEquipmentInBagById:" + equipId);
        int idx = _equipmentInfoList.FindIndex(tmp => tmp.EquipId == equipId);
        if (idx == -1)
        {
            return;
        }
        _equipmentInfoList.RemoveAt(idx);
        // A hero still pointing at the sold item is reset to -1 so it no longer references an item
        // that has left the bag.
        foreach (var hero in HeroUpdateManager.getHeroList())
        {
            if (hero.EquipmentPackage.EquipmentIndex == equipId)
            {
                hero.EquipmentPackage.EquipmentIndex = -1;//设置已经卖掉
            }
        }
        SendOperationToItemInBag(equipId, InBagEquipmentOperation.Sell);
        // The reward is the same fixed amount whatever the item is.
        AddResourceForSellEquipment();
    }

    public List<EquipmentInfo> GetEquipmentsByType(int type)
    {
        var rt = new List<EquipmentInfo>();
        foreach (EquipmentInfo it in _equipmentInfoList)
        {
            if (IsInventoryType(it, type))
            {
                rt.Add(it);
            }
        }
        return rt;
    }

    public int GetEquipmentsCountByType(int type)
    {
        var rt = 0;
        foreach (EquipmentInfo it in _equipmentInfoList)
        {
            if (IsInventoryType(it, type))
            {
                rt++;
            }
        }
        return rt;
    }

    public int GetEquipmentsCount()
    {
        return _equipmentInfoList.Count;
    }

    /// <summary>
    /// Maps an InventoryType value to the EquipType codes stored on items: 9 (AddBagSlot) matches
    /// everything and acts as an "all" filter, and 7 (Special) matches any code above 7. Values not
    /// listed match nothing.
    /// </summary>
    private bool IsInventoryType( EquipmentInfo info, int type )
    {
        switch ( type )
        {
            case 9:
                return true;
            case 2:
                return info.EquipType == 1;
            case 3:
                return info.EquipType == 2;
            case 4:
                return info.EquipType == 3;
            case 5:
                return info.EquipType == 4;
            case 6:
                return info.EquipType == 5;
            case 7:
                return info.EquipType >7;
            case 8:
                return info.EquipType == 6;
        }

        return false; 
    }

    /// <summary>
    /// Throws for any equipment type not listed, so callers must only pass recognized types.
    /// </summary>
    public static InventoryType ConvertEquipType2InventoryType(AutoGenerate.Type.EquipType equipType)
    {
        switch (equipType)
        {
            case AutoGenerate.Type.EquipType.AddLifeType:
                return InventoryType.Hp;
            case AutoGenerate.Type.EquipType.AddDpsType:
                return InventoryType.Dps;
            case AutoGenerate.Type.EquipType.AddLifeDpsBothType:
                return InventoryType.HpAndDps;
            case AutoGenerate.Type.EquipType.AddLifeBuffType:
                return InventoryType.HpBuf;
            case AutoGenerate.Type.EquipType.AddDpsBuffType:
                return InventoryType.DpsBuf;
            case AutoGenerate.Type.EquipType.AddLuckType:
                return InventoryType.Luck;
            case AutoGenerate.Type.EquipType.SwordmanOnlyType:
            case AutoGenerate.Type.EquipType.PriestOnlyType:
            case AutoGenerate.Type.EquipType.MageOnlyType:
            case AutoGenerate.Type.EquipType.NinjaOnlyType:
                return InventoryType.Special;
            default:
                throw new Exception("the equipment type can not be recorgnize" + equipType);
        }
    }

    /// <summary>
    /// Plain sum of AddLuck over every bag item, with no buff applied.
    /// </summary>
    public float AddationLuck
    {
        get
        {
            float ret = 0;
            foreach (EquipmentInfo info in _equipmentInfoList)
            {
                ret += info.AddLuck;
            }

            return ret;
        }
    }

    /// <summary>
    /// The LuckyEnhance buff, when present, is computed from the summed luck and added on top of
    /// it.
    /// </summary>
    public float TotalAdditionLuck
    {
        get
        {
            float lucky = AddationLuck;
            var buff = GameBuffManager.Instance.GetBuff(AutoGenerate.Type.BufType.LuckyEnhance);
            if (buff != null)
            {
                lucky += buff.GetTotalEffectValue(lucky);
            }
            return lucky;
        }
    }

    /// <summary>
    /// Resets to the minimum bag size and drops both bag and pending items; the listener
    /// registration is left as it is.
    /// </summary>
    public void Clean()
    {
        _currentSlot = _minSlotCount;
        _pendingEquipmentDict.Clear();
        _equipmentInfoList.Clear();
    }

    /// <summary>
    /// Does nothing when there is no player role, so a sale made then grants no gold or mana.
    /// </summary>
    public void AddResourceForSellEquipment()
    {
        Role player = Level.Instance.PlayerRole;
        if (player == null)
        {
            return;
        }
        player.ResourceManager.AddGold(1000f);
        player.ResourceManager.AddMana(1000f);
    }

    public bool HasPendingEquipmentByType(InventorySourceType type)
    {
        return _pendingEquipmentDict.ContainsKey(type) 
            && _pendingEquipmentDict[type] != null 
            && _pendingEquipmentDict[type].Count > 0;
    }

    public bool HasPendingEquipment()
    {
        foreach (List<EquipmentInfo> list in _pendingEquipmentDict.Values)
        {
            if (list != null && list.Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the live list, not a copy, or null when that source has nothing pending.
    /// </summary>
    public List<EquipmentInfo> GetPendingEquipmentListByType(InventorySourceType type)
    {
        if (!HasPendingEquipmentByType(type))
        {
            return null;
        }
        return _pendingEquipmentDict[type];
    }

    /// <summary>
    /// The first entry is the one shown; later entries of the same source wait in line behind it.
    /// </summary>
    public EquipmentInfo GetPendingEquipmentByType(InventorySourceType type)
    {
        if (!HasPendingEquipmentByType(type))
        {
            return null;
        }
        return _pendingEquipmentDict[type][0];
    }

    /// <summary>
    /// Checks the bag list, not the pending dictionary.
    /// </summary>
    public bool IsPendingEquipment(EquipmentInfo info)
    {
        return _equipmentInfoList.Contains(info);
    }

    /// <summary>
    /// An id already pending under any source is logged and skipped, so one id never appears twice
    /// across the pending lists.
    /// </summary>
    public void AddPendingEquipmentByMarco(UntreatedEquipMacro marco)
    {
        Debug.Log("AddPendingEquipmentByMarco:" + marco);
        var type = (InventorySourceType)marco.EquipGetType;
        EnsureTypeIsInited(type);
        if (GetEquipmentById(marco.Equip.EquipId) == null)
        {
            _pendingEquipmentDict[type].Add(new EquipmentInfo(marco.Equip));
        }
        else
        {
            Debug.LogError("Try To Add Pending Equipment in same idx:" + marco.Equip.EquipId);
        }
    }

    /// <summary>
    /// The server is told before local state changes, and the item is removed from the pending list
    /// only after the quest messages, because those messages read the item's EquipType by id.
    /// </summary>
    public void OperationToPendingEquipmentByIdx(PendingEquipmentOperation operation, int idx)
    {
        Debug.Log("OperationToPendingEquipmentByIdx:" + idx + ", " + operation);
        var info = GetEquipmentById(idx);
        if (info == null)
        {
            Debug.Log("Cant't find item idx:" + idx);
            return;
        }

        SendOperationToPendingItem(idx, operation);
        switch (operation)
        {
            case PendingEquipmentOperation.Sell:
                AddResourceForSellEquipment();
                break;
            case PendingEquipmentOperation.PutToBag:
                break;
            default:
                throw new ArgumentOutOfRangeException("operation");
        }

        // The source is read before removal; once removed, the lookup returns None.
        var source = GetEquipmentSourceById(idx);
        MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.GainItem, GetEquipmentById(idx).EquipType));
        if (source == InventorySourceType.Attack)
        {
            MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.GainItemInPvp, GetEquipmentById(idx).EquipType));
        }
        RemovePendingEquipmentById(idx);
    }

    private EquipmentInfo GetEquipmentById(int id)
    {
        foreach (List<EquipmentInfo> list in _pendingEquipmentDict.Values)
        {
            if (list != null && list.Count > 0)
            {
                foreach (EquipmentInfo it in list)
                {
                    if (it.EquipId == id)
                    {
                        return it;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns None when the id is pending under no source.
    /// </summary>
    public InventorySourceType GetEquipmentSourceById(int id)
    {
        foreach (var pair in _pendingEquipmentDict)
        {
            List<EquipmentInfo> list = pair.Value;
            if (list != null && list.Count > 0)
            {
                foreach (EquipmentInfo it in list)
                {
                    if (it.EquipId == id)
                    {
                        return pair.Key;
                    }
                }
            }
        }
        return InventorySourceType.None;
    }

    /// <summary>
    /// Stops at the first list that held the id, which is enough because ids are unique across
    /// sources.
    /// </summary>
    private bool RemovePendingEquipmentById(int id)
    {
        foreach (List<EquipmentInfo> list in _pendingEquipmentDict.Values)
        {
            if (list == null || list.Count <= 0)
            {
                continue;
            }
            if (list.RemoveAll(item => item.EquipId == id) > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates an empty list for a source that has never been seen or is stored as null, so callers
    /// can index the dictionary directly.
    /// </summary>
    void EnsureTypeIsInited(InventorySourceType type)
    {
        if (!_pendingEquipmentDict.ContainsKey(type) || _pendingEquipmentDict[type] == null)
        {
            _pendingEquipmentDict[type] = new List<EquipmentInfo>();
        }
    }

    public void RegisterListener()
    {
        Debug.Log("InventoryManager RegisterListener");
        MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);
    }

    public void UnRegisterListener()
    {
        Debug.Log("InventoryManager UnRegisterListener");
        MsgCenter.NetworkCenter.RemoveListener(OnNetworkMessage, MsgInternalDefine.Network);
    }

    /// <summary>
    /// Routes server messages by type code; any other code is ignored.
    /// </summary>
    private void OnNetworkMessage(MsgBase msg)
    {
        if (this == null)
        {
            MsgCenter.NetworkCenter.RemoveListener(OnNetworkMessage, MsgInternalDefine.Network);
            return;
        }
        var am = msg.msgBody as AbstractNetMessage;
        if (am == null)
        {
            return;
        }
        const int refreshAllPendingEquipmentMessageType = 206;
        const int refreshPendingEquipmentByTypeMessageType = 167;
        const int onGetPendingEquipmentResultMessageType = 168;
        const int onDeleteInBagEquipmentResultMessageType = 170;
        const int refreshEquipmentsInBagMessageType = 171;

        if (am.Type == refreshAllPendingEquipmentMessageType)
        {
            var marco = am as GcGetEquipment;
            UpdateAllPendingEquipmentByMarco(marco);
        }
        else if (am.Type == refreshPendingEquipmentByTypeMessageType)
        {
            var marco = am as GcUpdateUntreatedEquipmentByType;
            UpdatePendingEquipmentByType(marco);
        }
        else if (am.Type == onGetPendingEquipmentResultMessageType)
        {
            var marco = am as GcDealWithNewEquipmentResult;
            OnDealWithNewEquipmentResult(marco);
        }
        else if (am.Type == onDeleteInBagEquipmentResultMessageType)
        {
            var marco = am as GcDeleteEquipmentInBag;
            OnDeleteInBagEquipmentResult(marco);
        }
        else if (am.Type == refreshEquipmentsInBagMessageType)
        {
            var marco = am as GcUpdateEquipmentInBag;
            UpdateInBagEquipmentByMarco(marco);
        }
    }

    public bool CheckPendingAttackEquipment()
    {
        if (HasPendingEquipmentByType(InventorySourceType.Attack))
        {
            var rd = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
            rd.OpenView(null, ViewGamble.OpenType.Open4AttackEquip);
            return true;
        }
        return false;
    }

    public void CheckPendingDefenseEquipment()
    {
        if (HasPendingEquipmentByType(InventorySourceType.Defence))
        {
            var rd = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
            rd.OpenView(null, ViewGamble.OpenType.Open4DefenceEquip);
        }
    }

    /// <summary>
    /// A null payload clears every source. Otherwise items are only added and existing pending
    /// items are kept, with duplicate ids skipped.
    /// </summary>
    public void UpdateAllPendingEquipmentByMarco(GcGetEquipment marco)
    {
        Debug.Log("UpdateAllPendingEquipmentByMarco:" + marco);
        if (marco.UntreatedEquipment == null)
        {
            _pendingEquipmentDict.Clear();
            return;
        }
        foreach (UntreatedEquipMacro it in marco.UntreatedEquipment)
        {
            AddPendingEquipmentByMarco(it);
        }
        if (Level.Instance.PlayerRole.InvetoryManager != this)
        {
            Debug.LogError("Role Not Player Role!!!!!");
        }
    }

    /// <summary>
    /// Sends the result to the UI even on error; a result code outside the enum throws before
    /// anything is sent.
    /// </summary>
    private void OnDealWithNewEquipmentResult(GcDealWithNewEquipmentResult marco)
    {
        Debug.Log("OnDealWithNewEquipmentResult:" + marco);
        var result = (DealWithPendingEquipmentResult)marco.Error;
        switch (result)
        {
            case DealWithPendingEquipmentResult.Success:
                break;
            case DealWithPendingEquipmentResult.IdNotExist:
            case DealWithPendingEquipmentResult.BagFull:
                Debug.LogError("OnDealWithNewEquipmentResult ERROR:" + marco);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onDealWithEquipmentResult, result));
    }

    /// <summary>
    /// An empty or null payload clears only this source's list; a non-empty one appends to it.
    /// </summary>
    public void UpdatePendingEquipmentByType(GcUpdateUntreatedEquipmentByType marco)
    {
        Debug.Log("UpdatePendingEquipmentByType:" + marco);
        var type = (InventorySourceType)marco.EquipGetType;
        EnsureTypeIsInited(type);
        bool hasNew = false;
        //先无论如何写入列表
        if (marco.UntreatedEquipment == null || marco.UntreatedEquipment.Length == 0)
        {
            _pendingEquipmentDict[type].Clear();
        }
        else
        {
            foreach (UntreatedEquipMacro it in marco.UntreatedEquipment)
            {
                AddPendingEquipmentByMarco(it);
                hasNew = true;
            }
        }
        //打开对话框
        if (hasNew && Level.Instance.gameScene.GameMode == GameMode.SinglePVE && GMCommands.IsDebugEquipment)
        {
            var view = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
            if (view.IsActive())
            {
                return;
            }
            view.OpenView(null, ViewGamble.OpenType.Open4AttackEquip);
        }
        else
        {
            string isShowed = "cant show view, type" + type + ",scene:" + Level.Instance.gameScene.GameMode + ",has new:" + hasNew;
            Debug.Log(isShowed);
        }
    }

    /// <summary>
    /// Appends to the bag instead of replacing it, unlike AddRangeUnsafe.
    /// </summary>
    public void UpdateInBagEquipmentByMarco(GcUpdateEquipmentInBag marco)
    {
        Debug.Log("UpdateInBagEquipmentByMarco:" + marco);
        if (marco.EquipList != null)
        {
            foreach (RecordEquipmentInfoMacro it in marco.EquipList)
            {
                _equipmentInfoList.Add(new EquipmentInfo(it));
            }
            _equipmentInfoList.Sort(SortEquipment);
        }
    }

    /// <summary>
    /// Sorts by EquipId in descending order, so higher ids come first.
    /// </summary>
    public static int SortEquipment(EquipmentInfo left, EquipmentInfo right)
    {
        if (left.EquipId == right.EquipId)
        {
            return 0;
        }
        return left.EquipId < right.EquipId ? 1 : -1;
    }

    private void OnDeleteInBagEquipmentResult(GcDeleteEquipmentInBag marco)
    {
        Debug.Log("OnDeleteInBagEquipmentResult:" + marco);
        if (!marco.Result)
        {
            Debug.LogError("Wrong with delete equipment in bag!!" + marco);
        }
    }

    public enum PendingEquipmentOperation
    {
        Sell = 1,
        PutToBag = 2
    }

    public enum DealWithPendingEquipmentResult
    {
        Success = 0,
        IdNotExist = 1,
        BagFull = 2
    }

    private void SendOperationToPendingItem(int idx, PendingEquipmentOperation operation)
    {
        var cg = new CgDealWithNewEquipment(MapDataCollection.PlayerId, idx, (byte)operation);
        NetMessageCenter.Instance.SendMessageImmediately(cg);
        Debug.LogWarning(cg);
    }

    private void SendOperationToItemInBag(int idx, InBagEquipmentOperation operation)
    {
        var cg = new CgDealWithEquipmentInBag(MapDataCollection.PlayerId, idx, (byte)operation);
        NetMessageCenter.Instance.SendMessageImmediately(cg);
    }


    public static void SendAddEquipmentSlotToServer()
    {
        var cg = new CgRolemaxEquipmentCount(MapDataCollection.PlayerId);
        NetMessageCenter.Instance.SendMessageImmediately(cg);
    }

    public enum CreateEquipmentByNameReason
    {
        Tutorial = 0,
        PVE = 1,
    }

    /// <summary>
    /// Registers the network listener before sending, so the server's reply is handled.
    /// </summary>
    public void SendAddEquipmentByNameToServer(int equipmentNameId, CreateEquipmentByNameReason reason, bool syncImmediate = true)
    {
        RegisterListener();
        Debug.Log("SendAddEquipmentByNameToServer id:" + equipmentNameId + ",reason:" + reason + ",syncImmediate:" + syncImmediate);
        var cg = new CgCreateEquipByName(MapDataCollection.PlayerId, equipmentNameId, (byte) reason);
        if (syncImmediate)
        {
            NetMessageCenter.Instance.SendMessageImmediately(cg);
        }
        else
        {
            NetMessageCenter.Instance.AddMessage(cg);
        }
    }



    /// <summary>
    /// Prices the next slot, current size + 1, and returns -1 once the bag is at its maximum size.
    /// </summary>
    public int GetExpandCostCrystal()
    {
        if (CanExpand())
        {
            return CaculateExpandCostCrystal(CurrentSlot + 1);
        }
        return -1;
    }

    public static int CaculateExpandCostCrystal(int wannaSlot)
    {
        var slotExpandPrice = CharacterDefineData.Instance.Manager.TokenExpandInventoryCapacityData.GetPropertyByKeyName(wannaSlot);
        return slotExpandPrice.ExpandTokenCost;
    }

    public bool CanExpand()
    {
        return _currentSlot < _maxSlotCount;
    }

    /// <summary>
    /// Values above the maximum are clamped to it; nothing is clamped below the minimum.
    /// </summary>
    public int CurrentSlot
    {
        get { return _currentSlot; }
        set
        {
            _currentSlot = value;
            if (_currentSlot > _maxSlotCount)
            {
                _currentSlot = _maxSlotCount;
            }
        }
    }

    /// <summary>
    /// The bag is full when its item count reaches or passes the slot count.
    /// </summary>
    public bool IsStoreFull()
    {
        return _currentSlot <= _equipmentInfoList.Count;
    }
}
