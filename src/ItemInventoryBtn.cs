/*
 * Shows one equipment inventory slot. FillData first runs Init, which binds the sell and equip
 * buttons to private handlers. Unless the slot is empty, it then fills the name, icon, colored
 * bottom bar, owning hero icon, property list and details. Clicks go through the handlers to the
 * callbacks stored in the current data, passing its inventroyType. SetBtnEnable only gates equip
 * clicks through a flag, while the sell button has its own toggle.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemInventoryBtn")]
class ItemInventoryBtn:ItemBase
{
    public const float AnimationTime = 0.05f;

    protected static readonly string GreenBar = "BtnItemBarGreen";

    protected static readonly string RedBar = "BtnItemBarRed";

    protected static readonly string GrayBar = "BtnItemBarGray";
   

    public UILabel equipName;

    public Transform equipInfoRoot;
    //>>for game logic
    public ItemButton equipButton;
    public ItemButton btnSell;
    public UILabel equipTips;
    //<<for game logic
    public UISprite equipedHeroIcon;
    public UISprite icon;
    public UISprite background;
    public UISprite sellGround;//clean one tosetup red/green/gray

    public UILabel equipDetails;
    public PanelInventoryPropertyList propertyList;

    protected bool bEnableClickEquip = false;
    protected EquipmentInfo _equipmentInfo;
    ItemInventoryBtnData _data;

    protected ItemSpinBase _spin;

    protected override void Init()
    {
        base.Init();
        btnSell.SetBtnCallback(0, OnSellEquipClicked);
        equipButton.SetBtnCallback(0, OnEquipClick);
        // While an event runs, every Init disables selling; only SetBtnSellEnable turns it back
        // on.
        if(EventManage.Instance.GetEventRun)
        {
            btnSell.SetClickEnable(false);
        }
    }

    void OnEquipClick(int idx)
    {
        // Equip clicks are ignored until SetBtnEnable(true) sets the flag, which FillData does for
        // non-empty slots.
        if (bEnableClickEquip && _data != null && _data.onEquipButtonClick != null)
        {
            _data.onEquipButtonClick(_data.inventroyType);
        }
    }

    void OnSellEquipClicked(int idx)
    {
        if (_data != null && _data.onEquipSellClick != null)
        {
            _data.onEquipSellClick(_data.inventroyType);
        }
        
    }

    public override void Reset()
    {
        base.Reset();
        equipButton.Reset();

        if(_spin == null)
            _spin = GetComponent<ItemSpinBase>();

        if(_spin != null)
            _spin.Reset();
    }


    public void FillData(ItemInventoryBtnData data)
    {
        Init();
        _data = data;

        equipTips.text = data.equipTips;
        // An inventroyType of -1 marks an empty slot: only the tips text is set, and the bar and
        // info root are hidden.
        if (data.inventroyType == -1)
        {
            sellGround.gameObject.SetActive(false);
            equipInfoRoot.gameObject.SetActive(false);
            return;
        }


        equipName.text = data.inventroyName;
        icon.spriteName = data.icon;

        SetBtnEnable(true);//restore callback btn
        equipInfoRoot.gameObject.SetActive(true);

        // The bar shows for every type except Hide, and None uses the green sprite like Green.
        sellGround.gameObject.SetActive(data.equipButtonBar != ItemInventoryBtnData.EquipBottomType.Hide);
        switch (data.equipButtonBar)
        {
            case ItemInventoryBtnData.EquipBottomType.None:
            case ItemInventoryBtnData.EquipBottomType.Green: 
                sellGround.spriteName = GreenBar;           
                break;
            case ItemInventoryBtnData.EquipBottomType.Gray: 
                sellGround.spriteName = GrayBar;                
                break;
            case ItemInventoryBtnData.EquipBottomType.Red: 
                sellGround.spriteName = RedBar; 
                break;
        }

        if (string.IsNullOrEmpty(data.heroIcon))
        {
            equipedHeroIcon.gameObject.SetActive(false);
        }
        else
        {
            equipedHeroIcon.gameObject.SetActive(true);
            equipedHeroIcon.spriteName = data.heroIcon;
        }
        // Records the list's current position as its sub-grid origin before refreshing it with the
        // item and hero.
        propertyList.subGridOriginalPos = propertyList.transform.localPosition;
        propertyList.RefreshItemsByData(data.equipmentInfo,data._hero);
        equipDetails.text = data.details;


    }

    

    public override void SetBtnEnable(bool bEnable)
    {
        bEnableClickEquip = bEnable;
    }

    public void SetBtnSellEnable(bool bEnable)
    {
        if (btnSell != null)
        {
            btnSell.SetClickEnable(bEnable);
        }
    }

    /// <summary>
    /// Returns the last filled data, or null before any FillData.
    /// </summary>
    public ItemDataBase GetData()
    {
        return _data;
    }
}
