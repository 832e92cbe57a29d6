/*
 * Fills one entry of a building list with name, icon, cost, build time, count against limit and
 * description. The select button is enabled only while more of that building can be placed. A
 * locked label replaces the info area when the limit is zero or the building is the coming-soon
 * type, and the anchor adjuster repositions after each fill.
 */
using AutoGenerate.Data;
using AutoGenerate.Type;
using Message;
using UnityEngine;

[AddComponentMenu("UI/Items/ItemBuildingButton")]
internal class ItemBuildingButton : ItemBase
{
    public UILabel buildingName;
    public UILabel buildingCount;
    public UISprite buildingIcon;
    public UILabel cost;
    public UISprite costIcon;
    public UILabel costTime;
    public ItemButton btnSelect;
    public UILabel buildingDetails;
    public UILabel LabelLocked;
    public GameObject InfoRoot;
    public ItemPosAnchorAdjuster Adjuster;
    public UISprite SpriteBtnBg;
    public UISprite SpriteBtnBg_2;
    public UISprite SpriteBar;

    private ItemBuildingData _data;
    protected ItemSpinBase _spin;


    public void FillData(ItemBuildingData data)
    {
        _data = data;
        // BessingWall is treated as coming soon: never selectable, with its cost hidden and the
        // coming-soon text shown in place of the info area.
        var isCommingsoon = _data.buildingType == (int)BuildingType.BessingWall;
        buildingName.text = data.buildingName;
        buildingIcon.spriteName = data.icon;
        cost.text = data.cost + string.Empty;
        costIcon.spriteName = data.costIcon;
        costTime.text = TimerManager.SecondFormatToString(data.costTime);
        btnSelect.SetBtnCallback(data.buildingType, data.delSelect);
        buildingCount.text = data.buildingNum + "/" + data.limitNum;
        // Selectable only below the limit; with 2 of 2 built, the button is disabled, the count
        // turns red and the icon gray.
        if (data.buildingNum < data.limitNum && !isCommingsoon)
        {
            btnSelect.SetButtonEnable(true);
            SetBtnBgSprite(NormalItemBackground);
            SpriteBar.spriteName = NormalItemBar;
            buildingCount.color = Color.white;
            buildingIcon.color = Color.white;
        }
        else
        {
            SpriteBar.spriteName = DisabledItemBar;
            btnSelect.SetButtonEnable(false);
            buildingCount.color = Color.red;
            SetBtnBgSprite(DisabledItemBackground);
            buildingIcon.color = Color.gray;
        }
        // Cost turns red when bCanCost is false, regardless of whether the button is enabled.
        cost.color = data.bCanCost ? Color.white : Color.red;
        buildingDetails.text = data.details;

        // A limit of zero means not yet unlocked; the label then shows the unlock level in place
        // of the "&l&" marker.
        var bUnlock = data.limitNum > 0;

        if (isCommingsoon)
        {
            bUnlock = false;
        }
        cost.gameObject.SetActive(!isCommingsoon);
        costIcon.gameObject.SetActive(!isCommingsoon);
        InfoRoot.gameObject.SetActive(bUnlock);
        LabelLocked.gameObject.SetActive(!bUnlock);

        if (!bUnlock)
        {
            var unlockLevel = BuildingFactory.GetUnlockLevel(_data.buildingType);
            LabelLocked.text = isCommingsoon ? Localization.instance.Get("COMMING_SOON") : UtilityEx.TranTextBySymbol(Localization.instance.Get("MESSAGE_UPGRADE_TO_UNLOCK"), "&l&", unlockLevel.ToString());
        }
        Adjuster.repositionNow = true;

    }



    private void SetBtnBgSprite(string sprite)
    {
        SpriteBtnBg.spriteName = sprite;
        SpriteBtnBg_2.spriteName = sprite;
    }
    public override void Reset()
    {
        btnSelect.Reset();
        // The spin component is looked up once and cached; items without one skip its reset.
        if (_spin == null)
        {
            _spin = GetComponent<ItemSpinBase>();

        }
        if (_spin != null)
        {
            _spin.Reset();
        }
    }
    /// <summary>
    /// Redoes the lock check from the stored data using only the limit, with no coming-soon case.
    /// </summary>
    private void OnSelActive()
    {
        if (_data == null)
        {
            return;
        }

        var bUnlock = _data.limitNum > 0;
        InfoRoot.gameObject.SetActive(bUnlock);
        LabelLocked.gameObject.SetActive(!bUnlock);

        if (!bUnlock)
        {
            var unlockLevel = BuildingFactory.GetUnlockLevel(_data.buildingType);
            LabelLocked.text = UtilityEx.TranTextBySymbol(Localization.instance.Get("MESSAGE_UPGRADE_TO_UNLOCK"), "&l&", unlockLevel.ToString());
        }
    }

    public override void SetBtnEnable(bool bEnable)
    {

        // Changes only whether clicks are accepted, not the colours set by FillData.
        btnSelect.SetClickEnable(bEnable);
    }

    public void EventSetBtnBgSprite()
    {
        SetBtnBgSprite(DisabledItemBackground);
    }
}
