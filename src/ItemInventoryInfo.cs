/*
 * Popup with the details of one piece of equipment. FillData binds the equip button to hide the
 * popup, then writes the quality-colored localized name, an owner line when the item is hero-only,
 * the icon, properties and description. Hide animates over 0.2 s by scaling between one and 0.01.
 * Showing an inactive object first activates it and resets the spin.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemInventoryInfo")]
class ItemInventoryInfo : ItemBase
{
    public const float AnimationTime = 0.05f;
    public UILabel equipName;

    public Transform equipInfoRoot;
    public ItemButton equipButton;
    public UISprite icon;
    public UILabel equipDetails;
    public PanelInventoryPropertyList propertyList;
    public ItemSpinBase spin;
    protected EquipmentInfo _equipmentInfo;

    protected override void Init()
    {
        base.Init();
        equipButton.SetBtnCallback(0, OnEquipClick);
    }

    void OnEquipClick(int idx)
    {        
        Hide(true);
    }

    public void Hide(bool bHide)
    {
        if(bHide)
        {
            // Hiding only shrinks the popup to 0.01, and the object stays active.
            transform.localScale = Vector3.one;
            TweenScale.Begin(gameObject,0.2f,new Vector3(0.01f,0.01f,0.01f));
        }
        else
        {
            if(!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                spin.Reset();
            }
            transform.localScale = new Vector3(0.01f,0.01f,0.01f);
            TweenScale.Begin(gameObject,0.2f,Vector3.one);
        }
    }

    public override void Reset()
    {
        base.Reset();
        spin.Reset();
    }

    public void FillData(EquipmentInfo data)
    {
        Init();

        // Example: with quality color tag c, the name becomes "[c]Name[-]"; when there is an
        // owner, a second line adds, in its own tag, the localized hero name followed by the
        // localized "only" text.
        string nameText = string.Format("[{0}]{1}[-]",
                                        EquipmentInfo.GetEquipColorByQuanlity((EquipmentInfo.QualityType) data.Quality),
                                        Localization.instance.Get("ITEM_" + (AutoGenerate.Type.EquipName) data.EquipName));
        if (!string.IsNullOrEmpty(data.EquipOwner))
        {
            nameText = string.Format("{0}\n[ffff00]({1})[-]", nameText,
                                     Localization.instance.Get("HERO_NAME_" + data.EquipOwner) +
                                     Localization.instance.Get("EQUIP_TYPE_ONLY"));
        }
        equipName.text = nameText;
        icon.spriteName = EquipmentInfo.GetIconNameFromNameType(data.EquipName);

        SetBtnEnable(true);//restore callback btn
        equipInfoRoot.gameObject.SetActive(true);
        propertyList.subGridOriginalPos = propertyList.transform.localPosition;

        // The sub grid is switched off before the refresh, and no hero is passed.
        propertyList.bSubGrid = false;
        propertyList.RefreshItemsByData(data, null);

        equipDetails.text = Localization.instance.Get("ITEM_DESC_" + (AutoGenerate.Type.EquipName) data.EquipName);

    }


}
