/*
 * Fills a hero's equipment slot. When data.epuipType is above zero, it shows the item's name,
 * owner text and stat bonuses; otherwise it shows a localized tap-to-equip prompt and hides the
 * name group. In both cases the button gets the select callback with the type as index and a tip
 * event.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemHeroEquipSlot")]
class ItemHeroEquipSlot:ItemBase
{
    public ItemButton equipBtn;
    public UILabel equipBtnInfo;
    public UISprite equipIcon;
    public UILabel equipName;
    public UILabel equipOnlyOwner;
    public UILabel[] addedTitle;
    public UILabel[] addedValue;
    public void FillData(ItemHeroEquipSlotData data)
    {
        equipIcon.spriteName = data.icon;
        if (data.epuipType > 0)
        {
            equipBtnInfo.text = string.Empty;
            NGUITools.SetActive(equipName.transform.parent.gameObject, true);
            equipName.text = data.epuipName;
            equipOnlyOwner.text = data.epuipOnlyOwner;
            if (addedTitle != null)
            {
                // Rows are filled up to the shorter of the data list and the label array, and
                // addedValue and addedPositive are read at the same index. Example: 2 bonuses and
                // 4 rows fill rows 0 and 1 and clear rows 2 and 3. Positive values get a "+" and
                // dark green, others red.
                for (int i = 0; i < data.addedTitle.Count && i < addedTitle.Length; i++)
                {
                    addedTitle[i].text = data.addedTitle[i];
                    addedValue[i].text = (data.addedPositive[i] ? "+" : string.Empty) + data.addedValue[i];
                    addedValue[i].color = data.addedPositive[i] ? ItemDataBase.darkGreen : Color.red;
                }
                for (int i = data.addedTitle.Count; i < addedTitle.Length; i++)
                {
                    addedTitle[i].text = string.Empty;
                    addedValue[i].text = string.Empty;
                }
            }
        }
        else
        {
            equipBtnInfo.text = Localization.instance.Get("TAP_TO_EQUIP");
            NGUITools.SetActive(equipName.transform.parent.gameObject, false);
        }
        equipBtn.SetBtnCallback(data.epuipType, data.delSel);
        RegiestTipEvent();
    }

    void RegiestTipEvent()
    {
        // Reuses an EventButton already on the button and adds one only when it is missing, so
        // repeated fills do not add more.
        EventButton eventButton = equipBtn.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = equipBtn.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnEquip);
    }
}
