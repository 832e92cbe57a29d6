/*
 * Shows one troop type that can be donated to a clan, with its remaining count and the number
 * donated from this item. FillData sets the counts. RefreshCanDonate greys the button out when
 * none remain or the troop needs more housing space than is free. OnDonate spends one troop
 * through the camp manager and reports to the data's callback.
 */
using AutoGenerate.Type;
using Message;
using UnityEngine;

[AddComponentMenu("UI/Items/ItemClanDonateTroopBtn")]
internal class ItemClanDonateTroopBtn : ItemBase
{
    public ItemButton btnDonate;
    public UISprite icon;
    public UISprite bg;
    public UILabel troopLeftNumber;

    public UILabel donatedNumber;

    /// <summary>
    /// Troops left to give and troops given since the last FillData; only OnDonate changes them.
    /// </summary>
    private int _troopNum ;
    private int _donatedNum;

    private ItemClanDonateTroopData _data;

    public void FillData(ItemClanDonateTroopData data)
    {
        _data = data;
        _troopNum =  data.troopNum;
        icon.spriteName = ((TroopName)data.troopType).ToString() + "Icon";
        troopLeftNumber.text = data.troopNum + Localization.instance.Get("LEFT");

        _donatedNum = 0;
        donatedNumber.text = _donatedNum + string.Empty;

        RefreshCanDonate(_data.freeSpace);
        btnDonate.SetBtnCallback(data.troopType, OnDonate);
    }

    public void RefreshData(ItemClanDonateTroopData data)
    {
        troopLeftNumber.text = data.troopNum + Localization.instance.Get("LEFT");

        donatedNumber.text = _donatedNum + string.Empty;

        // The remaining count comes from the state set in FillData. The "left" label and the
        // free space use the argument.
        RefreshCanDonate(data.freeSpace);
    }

    public void RefreshCanDonate(int free)
    {
        int troopSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)_data.troopType).HousingSpace;
        // A troop with housing space 5 and 4 free is disabled even with troops left.
        bool can = _troopNum > 0 && troopSpace <= free;
        SetCanDonate(can);
    }

    public void SetCanDonate(bool can)
    {
        if (!can)
        {
            icon.color = Color.gray;
            bg.color = Color.gray;
            btnDonate.SetClickEnable(false);
        }
        else
        {
            icon.color = Color.white;
            bg.color = new Color(0.82f, 0.71f, 0.5f, 1f);
            btnDonate.SetClickEnable(true);
        }
    }

    private void OnDonate(int idx)
    {
        
        // Counts change only when the camp manager accepts the donation; labels are not redrawn
        // here, and RefreshData redraws the donated count.
        if (_troopNum > 0 && Level.Instance.PlayerRole.CampManager.DonateSoldier(_data.troopType))
        {
            _troopNum--;
            _donatedNum++;

            _data.delDonate.Invoke(_data.type);
        }
    }
}
