/*
 * Builds a VIP benefit comparison grid with one row per VipIntroductionType. Each row shows values
 * for VIP levels 1 to 4, taken from VipManager's content list. RefreshItemsByData builds the rows
 * in enum order and hands them to the base grid overload. FillDataByItemData then activates each
 * matching item and fills it.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerate.Data;

[AddComponentMenu("UI/Panels/PanelVipIntroduction")]
class PanelVipIntroduction : PanelGrid
{
    /// <summary>
    /// The declared values are both the row order and the type stored in each row's data.
    /// </summary>
    public enum VipIntroductionType
    {
        Titles = 0,
        HeroExpBonus = 1,
        LootResBonus = 2,
        LuckBonus = 3,
    }

    /// <summary>
    /// Enum.GetValues returns values sorted by number, so the rows come out as Titles,
    /// HeroExpBonus, LootResBonus, LuckBonus.
    /// </summary>
    public static readonly VipIntroductionType[] VIP_Benefit = (VipIntroductionType[])System.Enum.GetValues(typeof(VipIntroductionType));

    public UILabel NextLevel;

    protected override void Init()
    {
        base.Init();
    }

    public void RefreshItemsByData()
    {
        // Entries 0 to 3 are read as VIP levels 1 to 4. The list needs at least four entries, or
        // indexing in GetVipIntroduction throws.
        List<VipAffectContent> contents = VipManager.Instance.GetAllVipAffectContent();
        var items = new List<ItemDataBase>();
        foreach (VipIntroductionType benefit in VIP_Benefit)
        {
            items.Add(GetVipIntroduction(benefit, contents));
        }
        RefreshItemsByData(items, false);
    }

    protected ItemVipIntroductionData GetVipIntroduction(VipIntroductionType type, List<VipAffectContent> datas)
    {
        var result = new ItemVipIntroductionData();
        switch (type)
        {
            // The Titles row has no heading. Each level is labelled with VIP_TITLE and its number,
            // and its Points value is wrapped in an NGUI colour tag.
            case VipIntroductionType.Titles:
                result.type = (int)VipIntroductionType.Titles;
                result.Title = string.Empty;
                result.Vip1Intd = string.Format("{0} {1}", Localization.instance.Get("VIP_TITLE"), 1);
                result.vipTitle1 = "[d02121]" + datas[0].Points.ToString() + "[-]";
                result.Vip2Intd = string.Format("{0} {1}", Localization.instance.Get("VIP_TITLE"), 2);
                result.vipTitle2 = "[d02121]" + datas[1].Points.ToString() + "[-]";
                result.Vip3Intd = string.Format("{0} {1}", Localization.instance.Get("VIP_TITLE"), 3);
                result.vipTitle3 = "[d02121]" + datas[2].Points.ToString() + "[-]";
                result.Vip4Intd = string.Format("{0} {1}", Localization.instance.Get("VIP_TITLE"), 4);
                result.vipTitle4 = "[d02121]" + datas[3].Points.ToString() + "[-]";
                break;
            // Luck values get a leading plus sign: a LuckyEnhance of 5 shows as +5 inside the
            // colour tag.
            case VipIntroductionType.LuckBonus:
                result.type = (int)VipIntroductionType.LuckBonus;
                result.Title = Localization.instance.Get("VIP_MORE_LUCK_TITLE");
                result.Vip1Intd = "[d02121]+" + datas[0].LuckyEnhance + "[-]";
                result.Vip2Intd = "[d02121]+" + datas[1].LuckyEnhance + "[-]";
                result.Vip3Intd = "[d02121]+" + datas[2].LuckyEnhance + "[-]";
                result.Vip4Intd = "[d02121]+" + datas[3].LuckyEnhance + "[-]";
                break;
            case VipIntroductionType.HeroExpBonus:
                result.type = (int)VipIntroductionType.HeroExpBonus;
                result.Title = Localization.instance.Get("VIP_MORE_HEROEXP_TITLE");
                // The localized format receives the daily count as {0} and the bonus as {1}. P0
                // prints a fraction as a whole percentage, so 0.25 shows as 25 % (spacing depends
                // on the culture).
                result.Vip1Intd = string.Format(Localization.instance.Get("VIP_BENEFIT_EVERYDAY_CONTENT"), datas[0].HeroPvpExpEnhanceNumPerDay, datas[0].HeroPvpExpEnhance.ToString("P0"));
                result.Vip2Intd = string.Format(Localization.instance.Get("VIP_BENEFIT_EVERYDAY_CONTENT"), datas[1].HeroPvpExpEnhanceNumPerDay, datas[1].HeroPvpExpEnhance.ToString("P0"));
                result.Vip3Intd = string.Format(Localization.instance.Get("VIP_BENEFIT_EVERYDAY_CONTENT"), datas[2].HeroPvpExpEnhanceNumPerDay, datas[2].HeroPvpExpEnhance.ToString("P0"));
                result.Vip4Intd = string.Format(Localization.instance.Get("VIP_BENEFIT_EVERYDAY_CONTENT"), datas[3].HeroPvpExpEnhanceNumPerDay, datas[3].HeroPvpExpEnhance.ToString("P0"));
                break;
            // Same layout as the hero experience row, but using the loot amount fields.
            case VipIntroductionType.LootResBonus:
                result.type = (int)VipIntroductionType.LootResBonus;
                result.Title = Localization.instance.Get("VIP_MORE_LOOT_TITLE");
                result.Vip1Intd = string.Format(Localization.instance.Get("VIP_BENEFIT_EVERYDAY_CONTENT"), datas[0].LootAmountEnhanceNumPerDay, datas[0].LootAmountEnhance.ToString("P0"));
                result.Vip2Intd = string.Format(Localization.instance.Get("VIP_BENEFIT_EVERYDAY_CONTENT"), datas[1].LootAmountEnhanceNumPerDay, datas[1].LootAmountEnhance.ToString("P0"));
                result.Vip3Intd = string.Format(Localization.instance.Get("VIP_BENEFIT_EVERYDAY_CONTENT"), datas[2].LootAmountEnhanceNumPerDay, datas[2].LootAmountEnhance.ToString("P0"));
                result.Vip4Intd = string.Format(Localization.instance.Get("VIP_BENEFIT_EVERYDAY_CONTENT"), datas[3].LootAmountEnhanceNumPerDay, datas[3].LootAmountEnhance.ToString("P0"));
                break;
        }
        return result;
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Data of another type and slots that are not ItemVipIntroduction are skipped.
            // _buttons is indexed by the data index, so it must be at least as long as data.
            var itemData = data[i] as ItemVipIntroductionData;
            if (itemData == null)
            {
                continue;
            }

            var item = _buttons[i] as ItemVipIntroduction;
            if (item == null)
            {
                continue;
            }

            item.Active();
            item.FillData(itemData);
        }
    }
}
