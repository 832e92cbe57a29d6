/*
 * Holds in-app store product definitions built from the game's IAP config table, keyed by product
 * id in itemMap. RebuildConfigMap must run first: it fills the map and the id arrays, after which
 * UpdatePriceByDic attaches store prices, and the accessors and GetItemStringForStoreKit read the
 * result. All rebuilt ids are placed in the consumable list, and the other two lists are left
 * empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StoreConfig
{
    // Three types of items
    // - Consumable: Disappear after consumption. Can be consumed and purchased multiple times.
    //     For example diamonds and gold coins.
    // - Non-consumable: Permanent benefits. Can only be purchased once, like removing ads,new levels, etc.
    // - Subscription: Non consumables that will be expired and need to purchase again.
    public enum StoreType
    {
        Consumable,
        NonConsumable,
        Subscription
    }


    [Serializable]
    public class StoreItem
    {
        public string productId;
        public StoreType stype;
        public string price;
    }

    public string[] consumableIds;
    public string[] nonConsumableIds;
    public string[] subscriptionIds;
	
    public StoreItem[] items;

    #region Function  Extension

    /// <summary>
    /// Keyed by product id; GetItem, GetAllItems, GetAllProductIds and price updates all read this
    /// map rather than the items array.
    /// </summary>
    public Dictionary<string,StoreItem> itemMap = new Dictionary<string,StoreItem>();
    
    public void RebuildConfigMap()
    {
        itemMap.Clear();
        // The platform is lowercased before comparing, so "Default" and "DEFAULT" both match
        // "default".
        List<AutoGenerate.Data.IAPConfig> lst = CharacterDefineData.Instance.Manager.IAPConfigData.IAPConfigList.FindAll(item=>item.product_platform.ToLower()=="default");
        foreach(var info in lst)
        {
            // Indexer assignment makes a repeated product id replace the earlier entry instead of
            // throwing; each new item has stype Consumable, the enum's zero value, and a null
            // price.
            itemMap[info.product_id] = new StoreItem(){ productId=info.product_id};
        }
        
        int count = itemMap.Keys.Count;
        consumableIds = new string[count];
        nonConsumableIds = new string[0];
        subscriptionIds = new string[0];
        
        // Every map key goes into the consumable array, while the other two lists are empty arrays
        // rather than null, so they serialize as empty lists.
        itemMap.Keys.CopyTo(consumableIds, 0);
    }

    public void UpdatePriceByDic(Dictionary<string, string> dic)
    {
        // Prices given before RebuildConfigMap has filled the map are dropped after a log line.
        if (itemMap.Count <= 0)
        {
            DebugLog.Log("---->Empty Store Item Defines!");
            return;
        }
        
        foreach (var key in dic.Keys)
        {
            if (itemMap.ContainsKey(key))
            {
                // The price string is stored as given; ids absent from dic keep whatever price
                // they had.
                itemMap[key].price = dic[key];
            }
            else
            {
                DebugLog.Log("---->NO Define For Key!" + key);
            }
        }
    }
    #endregion

    #region Item Configuration Data Accessors

    public string[] GetAllProductIds()
    {
        int count = itemMap.Keys.Count;
        string[] keys = new string[count];
        // A fresh array is built on each call, unlike GetConsumableIds, which returns the stored
        // array itself, so changes a caller makes to that array change the config.
        itemMap.Keys.CopyTo(keys, 0);
        return keys;
    }

    public string[] GetConsumableIds()
    {
        return consumableIds;
    }

    public string[] GetNonConsumableIds()
    {
        return nonConsumableIds;
    }

    public string[] GetSubscriptionIds()
    {
        return subscriptionIds;
    }

    public StoreItem GetItem(string id)
    {
        if (itemMap.ContainsKey(id))
        {
            return itemMap[id];
        }
        // Unknown ids return null rather than throwing.
        return null;
    }

    public StoreItem[] GetAllItems()
    {
        List<StoreItem> lst = new List<StoreItem>();
        foreach (var item in itemMap.Values)
        {
            lst.Add(item);
        }

        return lst.ToArray();
    }

    #endregion

    #region Item Configuration Data Converter

    public string GetItemStringForStoreKit()
    {
        Dictionary<string, string[]> dict = new Dictionary<string, string[]>();
        // The result is a JSON object mapping the keys Consumables, Non-Consumables and
        // Subscriptions to their id arrays.
        dict["Consumables"] = consumableIds;
        dict["Non-Consumables"] = nonConsumableIds;
        dict["Subscriptions"] = subscriptionIds;
	
        string res = Json.Serialize(dict);
        return res;
    }
	#endregion
}
