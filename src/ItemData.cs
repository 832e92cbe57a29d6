/*
 * Plain data holders that UI item components read in their FillData methods. Each class derives
 * from ItemDataBase and adds public fields for one kind of list row, such as buildings, treasures,
 * troops, heroes, inventory slots or clan messages. Most carry
 * ItemButton.OnButtonIdxPressedDelegate fields, so the code that builds the data also supplies the
 * click handlers that the item binds to its buttons. Only ItemInventoryBtnData computes anything:
 * its constructor derives name, icon, button colour and tip from an equipment record and the
 * selected hero. The two clan message types also implement ITableItemData so table views can hold
 * them.
 */
using UnityEngine;

class ItemBuildingData : ItemDataBase
{
    public string buildingName;
    public int buildingType;
    public string icon;
    public int cost;
    public bool bCanCost;
    public string costIcon;
    public int costTime;
    public string details;
    public int buildingNum; //当前建造数量
    public int limitNum;    //限定数量
    public ItemButton.OnButtonIdxPressedDelegate delSelect;
}

/// <summary>
/// 宝箱数据
/// </summary>
class ItemTreasureData : ItemDataBase
{
    public int idx;
    public string hint;
    public int treasureType;
    public int treasure;
    public string treasureIcon;
    public string bg;
    public int cost;
    public string costIcon;
    public string state;
    public string vipState;
    public ItemButton.OnButtonIdxPressedDelegate delSelect;
}

/// <summary>
///  ADD Exp data
/// </summary>
class ItemAddExpData : ItemDataBase
{
    public int idx;
    public int exp;
    public int cost;
    public string title;
    public string heroIcon;
    public ItemButton.OnButtonIdxPressedDelegate delSelect;
}

/// <summary>
/// 建筑位置解锁
/// </summary>
class ItemUnlockBuildingSlotData : ItemDataBase
{
    public int limitNumber;
    public int buildingType;    //建筑类型
    public bool bNewUnlock;       //是否为新解锁的，决定是否显示Tips和New
}

/// <summary>
/// 解锁兵种slot
/// </summary>
class ItemUnlockTroopSlotData : ItemDataBase
{
    public int troopType;
}

/// <summary>
/// 兵种研究slot
/// </summary>
class ItemResearchingTroopSlotData : ItemDataBase
{
    public int troopType;
}

/// <summary>
/// 兵种研究量
/// </summary>
class ItemResearchingTroopData : ItemDataBase
{
    public int troopType;
    public int lv;
    public int time;
    public ItemButton.OnButtonIdxPressedDelegate delFinishNow;
}

/// <summary>
/// Base of every item data class here. Some items use type as the button index; ItemFuncToolBtn,
/// for example, passes it to SetBtnCallback and checks it in Update.
/// </summary>
public class ItemDataBase
{
    /// <summary>
    /// Shared colours are built from 0-255 channel values divided by 255, because Unity's Color
    /// takes components from 0 to 1; darkGreen has a zero blue channel.
    /// </summary>
    public static Color greenColor = new Color(98f / 255.0f, 174f / 255.0f, 55f / 255.0f);
    public static Color darkGreen = new Color(50f/255.0f, 139f/255.0f, 0f);
    public string lableText;
    public string spriteName;
    public int type;
    /// <summary>
    /// objectData is untyped, so a reader must cast it back to whatever the builder stored.
    /// </summary>
    public object objectData;
    public ItemButton.OnButtonIdxPressedDelegate callback;
}

class ItemStoreMainBtnData : ItemDataBase
{
    public int storeType;
    public string name;
    public string icon;
    public ItemButton.OnButtonIdxPressedDelegate delSel;    //点击事件
}

class ItemFuncToolData : ItemDataBase
{
    /// <summary>
    /// These fields default to string.Empty rather than null, so ItemFuncToolBtn can call
    /// Equals(string.Empty) on icon and costIcon unless a caller assigns null.
    /// </summary>
    public string icon = string.Empty;
    public string func = string.Empty;
    public int cost = 0;
    public string costIcon = string.Empty;
    /// <summary>
    /// Entries are enabled unless the builder clears this flag.
    /// </summary>
    public bool bEnable = true;
}

class ItemMsgBattleLogInfoData : ItemDataBase
{
    public BattleReportLog log;
    public PanelGrid parentGrid;
}

class ItemPlayerInfoData : ItemDataBase
{
    public long playerUID;
    public string playerName;
    public int playerLv;
    public int playerFame;
    public string clanName;
    public string clanIcon;
}

class ItemClanInfoData : ItemDataBase
{
    public Message.ClanInfoMacro info;
}

class ItemClanTopInfoData : ItemDataBase
{
    public int rank;
    public int rankTendency;
    public Message.ClanInfoMacro info;
}

class ItemClanMsgInfoData : ItemDataBase, ITableItemData
{
    public Message.ClanMessageEventMacro msg;
    public PanelClanDonateTroopList donateTroopList;

    /// <summary>
    /// Every instance reports item type 0, and ItemClanChatInfoData does the same, so the type
    /// value alone doesn't tell the two apart.
    /// </summary>
    public int GetItemType()
    {
        return 0;
    }
}

class ItemClanChatInfoData : ItemDataBase, ITableItemData
{
    public Message.ClanMessageChatMacro msg;

    public int GetItemType()
    {
        return 0;
    }
}

class ItemClanDonateTroopData : ItemDataBase
{
    public int troopType;
    public int troopNum;
    public int freeSpace;
    public ItemButton.OnButtonIdxPressedDelegate delDonate;
}

class ItemAchievementInfoData : ItemDataBase
{
    public AutoGenerate.Type.AchievementType achievementType;
    public int groupTotalNum;
    public int groupUnlockNum;
    public int totalNum;
    public int completeNum;
    public AutoGenerate.Type.RewardType rewordType1;
    public AutoGenerate.Type.RewardType rewordType2;
    public int reword1;
    public int reword2;
    public int unlockTitle;
    public bool bHasClaimed;
}

class ItemEnemyRaidData : ItemDataBase
{
    public int lv;
    public string enemyName;
    public long raidTime;
    public int score;
}

class ItemInventoryMainBtnData : ItemDataBase
{
    public int inventoryType;
    public string quantity;
    public string name;
    public string icon;
    public ItemButton.OnButtonIdxPressedDelegate delSel;    //点击事件
}

class ItemInventoryBtnData : ItemDataBase
{
    /// <summary>
    /// Marker value placed in inventroyType for an empty inventory slot, as used by EmptyEquipment.
    /// </summary>
    public const int EmptyType = -1;
    public int inventroyType;
    public string inventroyName;
    public string icon;
    public int sellPrice;
    public string equipTips;
    public EquipBottomType equipButtonBar;
    public string heroIcon;
    public EquipmentInfo equipmentInfo;
    public string details;

    public ItemButton.OnButtonIdxPressedDelegate onEquipButtonClick;
    public ItemButton.OnButtonIdxPressedDelegate onEquipSellClick;
    public HeroInfo _hero;

    /// <summary>
    /// The parameterless constructor is protected, so outside code builds items through the
    /// equipment constructor while EmptyEquipment can still use an object initializer.
    /// </summary>
    protected ItemInventoryBtnData()
    {
    }

    /// <summary>
    /// Derives the display fields from the equipment record. A null herobase leaves the button bar
    /// at None and equipTips unset.
    /// </summary>
    public ItemInventoryBtnData( EquipmentInfo equipinfo, HeroInfo herobase, ItemButton.OnButtonIdxPressedDelegate EquipButtonClick,
                                 ItemButton.OnButtonIdxPressedDelegate EquipSellClick)
    {
        _hero = herobase;
        equipmentInfo = equipinfo;
        inventroyType = equipinfo.EquipId;
        // NGUI colour markup wraps the localized name: the quality's colour code goes in brackets
        // and [-] ends it, so the name shows in that colour.
        inventroyName = string.Format("[{0}]{1}[-]", EquipmentInfo.GetEquipColorByQuanlity((EquipmentInfo.QualityType) equipinfo.Quality),
                                      Localization.instance.Get("ITEM_" + (AutoGenerate.Type.EquipName) equipinfo.EquipName));
        icon = EquipmentInfo.GetIconNameFromNameType(equipinfo.EquipName);

        sellPrice = equipinfo.SellPrice;
        heroIcon = string.Empty;
        // The equip button bar is set only when a hero is given and the inventory manager reports
        // the piece as pending; otherwise it is None.
        if (herobase != null &&
            Level.Instance.PlayerRole.InvetoryManager.IsPendingEquipment(equipinfo))
        {
            // Checks run in order. A piece this hero already wears gives Red with the hero's icon
            // name (enum name plus "Icon"), then any blocking condition gives Gray, and everything
            // else gives Green.
            if (herobase.EquipmentIndex == equipinfo.EquipId)
            {
                equipButtonBar = EquipBottomType.Red;
                equipTips = Localization.instance.Get("EQUIPED");
                heroIcon = ((AutoGenerate.Type.HeroName)herobase.HeroName).ToString() + "Icon";
            }
            else if (herobase.Level < equipinfo.RquiredLevel ||
                     equipinfo.IsLockByHeroOnly(herobase) ||
                     equipinfo.EquipType == 6)
            {
                equipButtonBar = EquipBottomType.Gray;
                // The refusal tip uses the same bracket colour markup as the name, with a fixed
                // colour code.
                equipTips = '[' + "ff2325"  + ']' + Localization.instance.Get("ITEM_CANT_EQUIP") + @"[-]";
            }
            else
            {
                equipButtonBar = EquipBottomType.Green;
                equipTips = Localization.instance.Get("EQUIP");
            }
        } else
        {
            equipButtonBar = EquipBottomType.None;

        }

        onEquipButtonClick = EquipButtonClick;
        onEquipSellClick = EquipSellClick;
        // The description key is ITEM_DESC_ plus the EquipName enum name, parallel to the ITEM_
        // key used for the name.
        details = Localization.instance.Get("ITEM_DESC_" + ((AutoGenerate.Type.EquipName) equipinfo.EquipName));
    }

    /// <summary>
    /// The constructor picks only None, Green, Gray or Red; Hide is never set here.
    /// </summary>
    public enum EquipBottomType
    {
        None,
        Hide,
        Green,
        Gray,
        Red
    }

    /// <summary>
    /// 空白格子的备用数据
    /// </summary>
    public static ItemInventoryBtnData EmptyEquipment
    {
        get
        {
            return new ItemInventoryBtnData
                       {
                           inventroyType = EmptyType,
                           inventroyName = string.Empty,
                           icon = "ItemBag",
                           details = string.Empty,
                       };
        }
    }
}

class ItemInventoryGambleBtnData : ItemDataBase
{
    public EquipmentInfo equipmentInfo;
}

class ItemProcessBarData : ItemDataBase
{
    public ItemProgressBar.TextSuffixFormat textSuffix = ItemProgressBar.TextSuffixFormat.CurrentMax;
    public float curValue;
    public float maxValue;
    public float plusValue;

    /// <summary>
    /// Used for logging, for example "cur:3, max:10,plus:0".
    /// </summary>
    public override string ToString()
    {
        return string.Format("cur:{0}, max:{1},plus:{2}", curValue, maxValue, plusValue);
    }
}

class ItemTroopTrainingData : ItemDataBase
{
    public int troopType;
    public int lv;
    public string icon;
    public string costIcon;
    public int cost;
    public bool bUnLock;
    public string requireInfo;
    public ItemButton.OnButtonIdxPressedDelegate delTraining;
    public ItemButton.OnButtonIdxPressedDelegate delInfo;
}

class ItemTrainingQueueSlotData : ItemDataBase
{
    public int troopType;
    public string icon;
    public int count;
    public int status;
    public ItemButton.OnButtonIdxPressedDelegate delRemove;
}

class ItemTrainedSlotData : ItemDataBase
{
    public int troopType;
    public bool IsClanTroop;
    public string icon;
    public int count;
    public int lv;
    public ItemButton.OnButtonIdxPressedDelegate delInfo;
}

class ItemTroopResearchData : ItemDataBase
{
    public int troopType;
    public string icon;
    public string costIcon;
    public int cost;
    public int level;
    public int maxLevel;
    public int requiredHightLvBuildingType; //建筑
    public int requiredLv;               //建筑等级
    public BuildingResearchCenter researchCenter;
}

class ItemHeroButtonData : ItemDataBase
{
    public int heroType;
    public string heroName;
    public string icon;
    public string costIcon;
    public int cost;
    public int level;
    public string title;
    public bool bUnLock;//解锁
    public bool bHired;    //被雇佣
    public bool bAssigned;  //被分配
    public string requireInfo;
    public string details;
    public ItemButton.OnButtonIdxPressedDelegate delSelect;
    public ItemButton.OnButtonIdxPressedDelegate dedAssigne;
}

class ItemHeroSkillSlotData : ItemDataBase
{
    public int skillType;
    public string skillName;
    public string icon;
    public bool bUnLock;
    public string requireInfo;
    public int damage;
    public float damageAdd;
    public int rechargeTime;
    public int rechargeTotalTime; //恢复一次数量所需时间
    public int rechargeLeftTotalTime; //恢复全部数量所需时间
    public int maxQuantity;
    public int maxQuantityAdd;
    public int quantity;
    public ItemButton.OnButtonIdxPressedDelegate delRecharge;
    public ItemButton.OnButtonIdxPressedDelegate delInfo;
}

class ItemHeroSkillPropertyData : ItemDataBase
{
    public string title = string.Empty;
    public string value = string.Empty;
    public bool bPositive = true;
    public string addedValue = string.Empty;
    public bool bAddedPositive = true;
}

class ItemHeroSkillInfoData : ItemDataBase
{
    public int skillIdx;
    public SkillInfo skillInfo;
    public string requireInfo;
    public string description;
}

class ItemHeroEquipSlotData : ItemDataBase
{
    /// <summary>
    /// The three lists are created per instance, so no two slot data objects share a list.
    /// </summary>
    public System.Collections.Generic.List<string> addedTitle = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<string> addedValue = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<bool> addedPositive = new System.Collections.Generic.List<bool>();
    public int epuipType;
    public string epuipName;
    public string epuipOnlyOwner;
    public string icon;
    public ItemButton.OnButtonIdxPressedDelegate delSel;
}

/// <summary>
/// A title the player may wear; Id 0 is "no title". OnClickFunc gets the Id.
/// </summary>
class ItemPlayerTitleData : ItemDataBase
{
    public int Id;
    public string Title;
    public bool Selected;
    public ItemButton.OnButtonIdxPressedDelegate OnClickFunc;
}

/// <summary>
/// One reward of a quest or notice: the amount (or a name) beside its icon. A red count marks a
/// reward that cannot be taken, e.g. because the storage is full.
/// </summary>
class ItemQuestRewardData : ItemDataBase
{
    public string Count;
    public string Icon;
    public bool IsCountRed;

    /// <summary>
    /// Sets the red flag; nothing here clears it, so a reused object stays red until IsCountRed is
    /// set to false directly.
    /// </summary>
    public void MakeCountRed()
    {
        IsCountRed = true;
    }
}
