using UnityEngine;
using AutoGenerate.Type;

/// <summary>
/// The troop under research in the laboratory: its icon, the level it is being raised to, the
/// time left and the crystal price of finishing at once.
/// </summary>
[AddComponentMenu("UI/Items/ItemResearchingTroop")]
class ItemResearchingTroop : ItemBase
{
    public UISprite icon;

    public UILabel level;

    public UILabel leftTime;

    public UILabel cost;

    public ItemButton finishNow;

    public void FillData(ItemResearchingTroopData data)
    {
        icon.spriteName = (TroopName)data.troopType + "Icon";
        level.text = Localization.instance.Get("INFO_LEVEL") + " " + data.lv;
        leftTime.text = TimerManager.SecondFormatToString(data.time);
        cost.text = ResourceManager.NeedCostCrystal2Speed(data.time) + string.Empty;
        finishNow.SetBtnCallback(data.troopType, data.delFinishNow);
    }

    public override void SetBtnEnable(bool bEnable)
    {
        finishNow.SetClickEnable(bEnable);
    }
}
