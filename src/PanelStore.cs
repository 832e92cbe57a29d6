/*
 * Fills the store's main category buttons and attaches tip and menu behaviour by category.
 * FillDataByItemData subscribes to UI messages, fills each ItemStoreMainBtn and calls
 * RegiestTipEvent with its store type. For Resources, Military and Defence it ensures an
 * EventButton and an EventMenuItem that links all grid buttons and the store's close button. While
 * subscribed, OnGUIMessage refreshes the first button when the purchase count message arrives;
 * OnDisable removes the listener. GetStoreButton finds a button by its store type.
 */
using AutoGenerate.Type;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelStore")]
internal class PanelStore : PanelGrid
{
    /// <summary>
    /// Raised by OnSelect with the selected type; left null, no call is made.
    /// </summary>
    public DelSelStoreType delSelStoreType;

    // Methods
    public PanelStore()
    {
    }

    protected override void FillDataByItemData(System.Collections.Generic.List<ItemDataBase> data)
    {
        // Subscribes on each fill rather than on enable; OnDisable removes it.
        MsgCenter.GUICenter.AddListener(OnGUIMessage, MsgInternalDefine.UI);
        for (int i = 0; i < data.Count; i++)
        {
            ItemStoreMainBtn itemBtn = _buttons[i] as ItemStoreMainBtn;
                
            if(itemBtn ==null)
            {
                continue;
            }
            ItemStoreMainBtnData itemData = data[i] as ItemStoreMainBtnData;
            itemBtn.FillData(itemData);
            // The entry's storeType decides which tip, if any, the button gets.
            RegiestTipEvent(itemBtn, (data[i] as ItemStoreMainBtnData).storeType);
        }
    }

    protected void RegiestTipEvent(ItemStoreMainBtn btn, int type)
    {
        var storeType = (ViewStore.StoreType)type;
        EventButton eventBtn = null;
        // Treasure, EXP and Shield get no tip; the other three cases differ only in TipButtonType:
        // Resources uses BtnRes, Military BtnArmy, Defence BtnDef.
        switch (storeType)
        {
            case ViewStore.StoreType.Treasure:
                break;
            case ViewStore.StoreType.Resources:
                eventBtn = GetBtnComponent(btn);
                eventBtn.RegiestTipEvent(TipButtonType.BtnRes);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                // The menu item receives the whole button list; its close button is set only when
                // a ViewStore is found.
                btn.EventMenuItem.ItemList = _buttons;
                ViewStore viewStore = UIManager.Instance.GetViewByType(typeof(ViewStore)) as ViewStore;
                if (viewStore != null)
                {
                    btn.EventMenuItem.EventItemClose = viewStore.btnClose;
                }
                break;
            case ViewStore.StoreType.Military:
                eventBtn = GetBtnComponent(btn);
                eventBtn.RegiestTipEvent(TipButtonType.BtnArmy);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                viewStore = UIManager.Instance.GetViewByType(typeof(ViewStore)) as ViewStore;
                if (viewStore != null)
                {
                    btn.EventMenuItem.EventItemClose = viewStore.btnClose;
                }
                break;
            case ViewStore.StoreType.Defence:
                eventBtn = GetBtnComponent(btn);
                eventBtn.RegiestTipEvent(TipButtonType.BtnDef);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                viewStore = UIManager.Instance.GetViewByType(typeof(ViewStore)) as ViewStore;
                if (viewStore != null)
                {
                    btn.EventMenuItem.EventItemClose = viewStore.btnClose;
                }
                break;
            case ViewStore.StoreType.EXP:
                break;
            case ViewStore.StoreType.Shield:
                break;
        }
    }
    protected EventButton GetBtnComponent(ItemStoreMainBtn btn)
    {
        // Reuses an existing EventButton, so repeated fills do not stack components.
        EventButton eventBtn = btn.GetComponent<EventButton>();
        if (eventBtn == null)
        {
            eventBtn = btn.gameObject.AddComponent<EventButton>();
        }
        return eventBtn;
    }

    private void OnSelect(int type)
    {
        if (delSelStoreType != null)
        {
            this.delSelStoreType(type);
        }
    }

    public ItemStoreMainBtn GetStoreButton(int storeType)
    {
        for (int i = 0; i < _buttons.Count; i++)
        {
            ItemStoreMainBtn btn = _buttons[i] as ItemStoreMainBtn;
            // Returns the first button whose storeButtonType matches, or null when none does.
            if (btn != null && btn.storeButtonType == storeType)
            {
                return btn;
            }
        }
        return null;
    }

    void OnDisable()
    {
        MsgCenter.GUICenter.RemoveListener(OnGUIMessage, MsgInternalDefine.UI);
    }

    void OnGUIMessage(MsgBase note)
    {
        // Destroyed-object check through Unity's overloaded ==.
        if (this == null)
        {
            return;
        }
        var msg = note as MsgUI;

        // Only the purchase count message is handled, and only the first button is refreshed; the
        // cast expects that button to be an ItemStoreMainBtn.
        if (msg != null && msg.msgType == MsgUIDefine.onBuyIapCountChanges && _buttons!=null && _buttons.Count>0)
        {
            ((ItemStoreMainBtn) _buttons[0]).Refresh();
        }
    }

    // Nested Types
    public delegate void DelSelStoreType(int type);
}
