/*
 * Drives a gamble slot. OpenAsGamble shows the bag icon and the gold cost, tagged when the player
 * cannot afford it, and stores the equip click callback. StartGambleAnimation fills the icon strip
 * in itemGrid with the bag first, random equipment icons in between and the won item last, then
 * enables the grid's TweenPosition, whose finish runs the stored callback. FillData then shows the
 * won item's name, sell price, class tag, required level and properties. The info and detail
 * buttons swap the equip button and the details panel with chained horizontal scale tweens.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Items/ItemInventoryGambleBtn")]
class ItemInventoryGambleBtn : ItemBase
{
    /// <summary>
    /// Sprite name of the bag shown before a spin and as the strip's first icon.
    /// </summary>
    public const string UnkownEquip = "ItemBag";

    /// <summary>
    /// Gold price of one gamble, checked against the player's resources in OpenAsGamble.
    /// </summary>
    public const int GambleCost = 50000;
    public UILabel equipName;
    public UILabel equipHeroOnly;
    public UILabel equipPrice;
    public UILabel equipPriceTitle;
    public Transform equipPriceRoot;
    public UILabel HeroLevel;
    public UILabel HeroLevelTitle;
    public Transform equipInfoRoot;
    public ItemButton equipInfo;
    public ItemButton equipButton;
    public ItemButton detailBtn;
    public UILabel equipDetails;
    public PanelInventoryPropertyList propertyList;

    public UIGrid itemGrid;
    protected UISprite[] itemIcons;

    public UITweener.OnFinished OnGambleAnimationFinish;

    /// <summary>
    /// Every EquipName enum name forms the pool for random icons, each prefixed with "Item" to make
    /// a sprite name.
    /// </summary>
    protected static readonly string[] AllEquipIcons = System.Enum.GetNames(typeof (AutoGenerate.Type.EquipName));

    /// <summary>
    /// Needs Init to have run first, because itemIcons is null until then.
    /// </summary>
    public UISprite EquipIcon
    {
        get { return itemIcons[0]; }
    }

    public ItemButton.OnButtonIdxPressedDelegate OnEquipClick;
    protected EquipmentInfo _equipmentInfo;

    protected override void Init()
    {
        equipInfo.SetBtnCallback(0, OnEquipInfoClick);
        detailBtn.SetBtnCallback(0, OnEquipDetailClick);
        equipButton.SetBtnCallback(0, OnEquipBtnClick);
        // The spin icons are the sprites laid out in itemGrid, in their order there; a grid with
        // none gets one, which shows the bag and then the won item.
        if (itemIcons == null || itemIcons.Length == 0)
        {
            itemIcons = itemGrid.GetComponentsInChildren<UISprite>(true);
        }
        if (itemIcons.Length == 0)
        {
            var icon = new GameObject("Icon");
            icon.transform.parent = itemGrid.transform;
            itemIcons = new[] { icon.AddComponent<UISprite>() };
        }
    }

    void OnEquipInfoClick(int idx)
    {
        // First half of a swap: the equip button squashes to zero width over 0.05 s, and its
        // finish handler hides it and grows the details panel back.
        TweenScale scale = UITweener.Begin<TweenScale>(equipButton.gameObject, 0.05f);
        scale.style = UITweener.Style.Once;
        scale.onFinished = OnHideEquipInfoTweenFinish;
        scale.method = UITweener.Method.EaseOut;
        scale.from = new Vector3(1, 1, 1);
        scale.to = new Vector3(0, 1, 1);
    }

    /// <summary>
    /// Reverse swap: the details panel squashes, and its finish handler brings the equip button
    /// back.
    /// </summary>
    void OnEquipDetailClick(int idx)
    {
        TweenScale scale = UITweener.Begin<TweenScale>(equipDetails.transform.parent.gameObject, 0.05f);
        scale.style = UITweener.Style.Once;
        scale.onFinished = OnHideEquipDetailTweenFinish;
        scale.method = UITweener.Method.EaseOut;
        scale.from = new Vector3(1, 1, 1);
        scale.to = new Vector3(0, 1, 1);
    }

    /// <summary>
    /// Begin may return the same TweenScale used by the opposite shrink, so onFinished is cleared
    /// to keep this grow from calling a swap handler again.
    /// </summary>
    void OnHideEquipInfoTweenFinish(UITweener twn)
    {
        equipButton.gameObject.SetActive(false);
        equipDetails.transform.parent.gameObject.SetActive(true);

        TweenScale scale = UITweener.Begin<TweenScale>(equipDetails.transform.parent.gameObject, 0.05f);
        scale.style = UITweener.Style.Once;
        scale.onFinished = null;
        scale.method = UITweener.Method.EaseIn;
        scale.from = new Vector3(0, 1, 1);
        scale.to = new Vector3(1, 1, 1);
    }

    void OnHideEquipDetailTweenFinish(UITweener twn)
    {
        equipDetails.transform.parent.gameObject.SetActive(false);
        equipButton.gameObject.SetActive(true);

        TweenScale scale = UITweener.Begin<TweenScale>(equipButton.gameObject, 0.05f);
        scale.style = UITweener.Style.Once;
        scale.onFinished = null;
        scale.method = UITweener.Method.EaseIn;
        scale.from = new Vector3(0, 1, 1);
        scale.to = new Vector3(1, 1, 1);
    }

    void OnEquipBtnClick(int idx)
    {
        if (OnEquipClick != null)
        {
            OnEquipClick(idx);
        }
    }

    /// <summary>
    /// Must run before StartGambleAnimation, since Init fills itemIcons; ResetGambleAnimation needs
    /// a TweenPosition on itemGrid.
    /// </summary>
    public void OpenAsGamble(ItemButton.OnButtonIdxPressedDelegate onEquipClick)
    {
        Init();
        ResetGambleAnimation();

        itemIcons[0].spriteName = UnkownEquip;

        equipInfoRoot.gameObject.SetActive(false);
        equipPriceRoot.gameObject.SetActive(true);
        detailBtn.gameObject.SetActive(false);

        equipPriceTitle.text = Localization.instance.Get("GAMBLE_COST");

        OnEquipClick = onEquipClick;

        // An unaffordable price is wrapped in an NGUI color tag, but the click callback is still
        // stored.
        if (Level.Instance.PlayerRole.ResourceManager.CanBuy(AutoGenerate.Type.CostType.Gold, GambleCost))
        {
            equipPrice.text = GambleCost.ToString();
        }
        else
        {
            equipPrice.text = "[FF2325]" + GambleCost.ToString() + "[-]";
        }
    }

    public void SetBtnClick(ItemButton.OnButtonIdxPressedDelegate EquipClickFunc)
    {
        OnEquipClick = EquipClickFunc;
    }
    /// <summary>
    /// Replaces the list's contents with count random names; a count of zero or less leaves it
    /// empty.
    /// </summary>
    protected void GetRandomEquipIconSpriteName(List<string> output, int count)
    {
        output.Clear();
        for (int i = 0; i < count; ++i)
        {
            string baseName = AllEquipIcons[Random.Range(0, AllEquipIcons.Length - 1)];
            output.Add("Item" + baseName);
        }
    }

    /// <summary>
    /// Puts the strip back at the origin, rewinds its tween, reattaches the finish callback and
    /// leaves the tween disabled until StartGambleAnimation enables it.
    /// </summary>
    public void ResetGambleAnimation()
    {
        equipInfoRoot.gameObject.SetActive(false);
        itemGrid.transform.localPosition = Vector3.zero;
        TweenPosition tween = itemGrid.GetComponent<TweenPosition>();
        tween.Reset();
        tween.onFinished = OnGambleAnimationFinish;
        tween.enabled = false;
    }

    /// <summary>
    /// Used after a spin: the price root now shows the item's sell price under the sell title
    /// instead of the gamble cost.
    /// </summary>
    public void FillData(ItemInventoryGambleBtnData data)
    {
        equipInfoRoot.gameObject.SetActive(true);
        equipPriceRoot.gameObject.SetActive(true);
        detailBtn.gameObject.SetActive(false);

        equipName.text = EquipmentInfo.GetEquipmentName((AutoGenerate.Type.EquipName) data.equipmentInfo.EquipName);
        equipPrice.text = data.equipmentInfo.SellPrice.ToString();
        equipPriceTitle.text = Localization.instance.Get("EQUIP_SELL");
        equipHeroOnly.text = GetEquipHeroOnly((AutoGenerate.Type.EquipType)data.equipmentInfo.EquipType);
        // A required level above 1 is shown; level 1 or less hides both level labels.
        if (data.equipmentInfo.RquiredLevel > 1)
        {
            HeroLevel.gameObject.SetActive(true);
            HeroLevelTitle.gameObject.SetActive(true);
            HeroLevel.text = data.equipmentInfo.RquiredLevel.ToString();
        }
        else
        {
            HeroLevel.gameObject.SetActive(false);
            HeroLevelTitle.gameObject.SetActive(false);
        }
        propertyList.RefreshItemsByData(data.equipmentInfo, null);
        equipPriceRoot.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns a one-letter tag for each class-only type and an empty string for any other type.
    /// </summary>
    static public string GetEquipHeroOnly(AutoGenerate.Type.EquipType EquipType)
    {
        switch (EquipType)
        {
            case AutoGenerate.Type.EquipType.SwordmanOnlyType:
                return "S";
            case AutoGenerate.Type.EquipType.PriestOnlyType:
                return "P";
            case AutoGenerate.Type.EquipType.MageOnlyType:
                return "M";
            case AutoGenerate.Type.EquipType.NinjaOnlyType:
                return "N";
        }
        return string.Empty;
    }

    /// <summary>
    /// The callback is stored before ResetGambleAnimation, which copies it onto the tween. Example:
    /// with 6 icons, 4 random names fill slots 1 to 4, slot 0 shows the bag and slot 5 the result.
    /// With a single icon, no random names are drawn and the bag is overwritten by the result.
    /// </summary>
    public void StartGambleAnimation(EquipmentInfo equipmentInfo, UITweener.OnFinished onGambleAnimationFinish)
    {
        TweenPosition tween = itemGrid.GetComponent<TweenPosition>();
        OnGambleAnimationFinish = onGambleAnimationFinish;
        ResetGambleAnimation();
        List<string> iconNames = new List<string>();
        GetRandomEquipIconSpriteName(iconNames, itemIcons.Length - 2);
        for (int i = 0; i < itemIcons.Length - 2; ++i)
        {
            itemIcons[i + 1].spriteName = iconNames[i];
        }
        itemIcons[0].spriteName = UnkownEquip;
        itemIcons[itemIcons.Length - 1].spriteName = EquipmentInfo.GetIconNameFromNameType(equipmentInfo.EquipName);
        tween.enabled = true;
        // The price is hidden while the strip moves; FillData shows it again.
        equipPriceRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the equip button is toggled.
    /// </summary>
    public override void SetBtnEnable(bool bEnable)
    {
        equipButton.SetBtnEnable(bEnable);
    }
}
