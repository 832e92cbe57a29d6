// The item prefabs of the game's grid panels: in the Unity editor each PanelGrid's btnPrefabs names a prefab holding
// the item class its panel fills (the prefabs are not part of the project). The host gives each panel a blank prefab
// that holds that item class, so the panel's rows and buttons exist and can be clicked.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GridItemPrefabs
{
    // Each panel and the item class its FillDataByItemData fills.
    static readonly Dictionary<Type, Type> Items = new Dictionary<Type, Type>
    {
        { typeof(EditorPanelBuildingPropertyList), typeof(EditorItemProperty) },
        { typeof(EditorPanelBuildingStore), typeof(ItemButton) },
        { typeof(EditorPanelFileList), typeof(EditorItemListButton) },
        { typeof(PanelAchievementList), typeof(ItemAchievementInfo) },
        { typeof(PanelAttributeChangeList), typeof(ItemProgressBar) },
        { typeof(PanelAttributeList), typeof(ItemProgressBar) },
        { typeof(PanelBuildingFuncToolBar), typeof(ItemFuncToolBtn) },
        { typeof(PanelBuildingStore), typeof(ItemBuildingButton) },
        { typeof(PanelClanDetails), typeof(ItemClanMemberInfo) },
        { typeof(PanelClanDonateTroopList), typeof(ItemClanDonateTroopBtn) },
        { typeof(PanelClanDonateTroopLog), typeof(ItemClanDonateTroopLog) },
        { typeof(PanelClanInviteList), typeof(ItemClanInvitePlayerInfo) },
        { typeof(PanelClanList), typeof(ItemClanInfo) },
        { typeof(PanelClanSearch), typeof(ItemClanInfo) },
        { typeof(PanelEnemyRaidList), typeof(ItemEnemyRaidInfo) },
        { typeof(PanelExpStore), typeof(ItemAddExpButton) },
        { typeof(PanelHeroButtons), typeof(ItemHeroButton) },
        { typeof(PanelHeroLevelUpSkillSlotList), typeof(ItemHeroLevelUpSkillSlot) },
        { typeof(PanelHeroSkillInfoList), typeof(PanelHeroSkillPropertyList) },
        { typeof(PanelHeroSkillPropertyList), typeof(ItemHeroSkillProperty) },
        { typeof(PanelHeroSkillSlotList), typeof(ItemHeroSkillSlot) },
        { typeof(PanelInventory), typeof(ItemInventoryBtn) },
        { typeof(PanelInventoryClassBar), typeof(InventoryClassItemBtn) },
        { typeof(PanelInventoryPropertyList), typeof(ItemHeroSkillProperty) },
        { typeof(PanelInviteList), typeof(ItemMsgInvitation) },
        { typeof(PanelMsgBattleLogInfo), typeof(ItemMsgBattleLogInfo) },
        { typeof(PanelPlayerSearchList), typeof(ItemPlayerInfo) },
        { typeof(PanelPlayerTitleSelection), typeof(ItemPlayerTitle) },
        { typeof(PanelQuestItem), typeof(ItemQuestItem) },
        { typeof(PanelQuestRewards), typeof(ItemQuestReward) },
        { typeof(PanelRankActivity), typeof(ItemRankActivity) },
        { typeof(PanelRankClan), typeof(ItemRankClan) },
        { typeof(PanelRankPlayer), typeof(ItemRankPlayer) },
        { typeof(PanelRankPlayerPopupMenu), typeof(ItemButton) },
        { typeof(PanelSelDropTypeList), typeof(ItemDropTroopBtn) },
        { typeof(PanelShieldStore), typeof(ItemShieldStoreButton) },
        { typeof(PanelStore), typeof(ItemStoreMainBtn) },
        { typeof(PanelTreasureStore), typeof(ItemTreasureButton) },
        { typeof(PanelTroopAttributeChangeList), typeof(ItemProgressBar) },
        { typeof(PanelTroopAttributeList), typeof(ItemProgressBar) },
        { typeof(PanelTroopDonatedSlotList), typeof(ItemTroopTrainedSlot) },
        { typeof(PanelTroopDropedSlotList), typeof(ItemTroopTrainedSlot) },
        { typeof(PanelTroopProduceList), typeof(ItemTroopProduceButton) },
        { typeof(PanelTroopPropertyList), typeof(ItemHeroSkillProperty) },
        { typeof(PanelTroopReserachList), typeof(ItemTroopResearchButton) },
        { typeof(PanelTroopTrainedSlotList), typeof(ItemTroopTrainedSlot) },
        { typeof(PanelTroopTrainingSlotList), typeof(ItemTroopTrainingQueueSlot) },
        { typeof(PanelVipBenefit), typeof(ItemVipBenefit) },
        { typeof(PanelVipIntroduction), typeof(ItemVipIntroduction) },
    };

    /// <summary>Gives every grid panel under the root (views are inactive while the scene is built) its item prefab.</summary>
    public static void Fill(GameObject root)
    {
        // ViewQuest makes its quest groups from a prefab of its own, which holds their panel
        foreach (ViewQuest quest in root.GetComponentsInChildren<ViewQuest>(true))
        {
            quest.CommonQuestPrefabs.GetComponent<PanelQuestItem>();
        }
        // The clan chat and event lists are tables: one row prefab per item type (both lists have only type 0)
        foreach (PanelClanChat chat in root.GetComponentsInChildren<PanelClanChat>(true))
        {
            chat.TabelMessage.itemPrefabs = new[] { Prefab(typeof(ItemClanChat)) };
        }
        foreach (PanelClanMsgTable events in root.GetComponentsInChildren<PanelClanMsgTable>(true))
        {
            events.TabelMessage.itemPrefabs = new[] { Prefab(typeof(ItemClanMsgInfo)) };
        }
        foreach (PanelGrid grid in root.GetComponentsInChildren<PanelGrid>(true))
        {
            if (Items.TryGetValue(grid.GetType(), out Type itemType))
            {
                grid.btnPrefabs = Prefab(itemType);
                // an item that is itself a grid (a sub grid) gets its own item prefab
                Fill(grid.btnPrefabs);
            }
        }
    }

    // A missing asset loaded as a component: a blank prefab holding that component.
    static GameObject Prefab(Type itemType)
    {
        return ((Component)Resources.Load("ui/Items/" + itemType.Name, itemType)).gameObject;
    }
}
