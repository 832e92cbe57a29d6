/*
 * Fills the VIP benefits panel. It sets the progress toward the next VIP level, the current level,
 * the charge button label, a time-left area and three benefit rows: daily VIP points, hero PvP exp
 * boosts left and loot boosts left. The rows are first created with titles only. Their values and
 * the other labels are then set for one of three states: never VIP, VIP time still running, or VIP
 * expired. The finished rows go to the base RefreshItemsByData, and FillDataByItemData fills the
 * benefit items by index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Panels/PanelVipBenefit")]
class PanelVipBenefit : PanelGrid
{
    public UILabel NextLevel;
    public UILabel CurrLevel;									// LV.5
	public UILabel VipGrownProcessLabel;
	public UISlider VipGrownProcess;
	public ItemButton BtnVipCharge;
	public UILabel TitleLeftTime;
	public UILabel ValueLeftTime;
	public ItemButton VipPointDesc;	
	
	public void RefreshItemsByData()
	{
		VipManager vipManager = VipManager.Instance;
		List<ItemDataBase> tmp = new List<ItemDataBase>();

		// The null check comes before VipManager.Instance is used for the benefit
		// list.
		if (vipManager == null)
		{
			return;
		}
		List<AutoGenerate.Data.VipAffectContent> vipBenefits = vipManager.GetAllVipAffectContent();

		// The row order is fixed, because the branches below address the rows as tmp[0], tmp[1]
		// and tmp[2].
		tmp.Add(new ItemVipBenefitData() { Title = Localization.instance.Get("VIP_POINT_SPD_TITLE")
		});

		tmp.Add(new ItemVipBenefitData() { Title = Localization.instance.Get("VIP_HERO_EXP_LEFTTIMES")});

		tmp.Add(new ItemVipBenefitData() { Title = Localization.instance.Get("VIP_LOOT_LEFTTIMES")
		});

        if (vipManager.vipLevel < vipManager.MaxLevel)
        {
            // Progress is the points divided by the next threshold. For example, 300 of 1000 gives
            // 0.3. A threshold of 0 gives 0 instead of dividing by zero.
            VipGrownProcess.sliderValue = vipManager.GetNextVipPoints() > 0 ? (float)vipManager.vipPoints / (float)vipManager.GetNextVipPoints() : 0;
            VipGrownProcessLabel.text = string.Format("{0}/{1}",vipManager.vipPoints,vipManager.GetNextVipPoints());
        }
        else
        {
            // At max level the bar is full and only the point total is shown.
            VipGrownProcess.sliderValue = 1f;
            VipGrownProcessLabel.text = string.Format("{0}", vipManager.vipPoints);
        }
		CurrLevel.text = vipManager.vipLevel.ToString();
		// A level of 0 or below with no time left counts as never having been VIP. The rows show a
		// dash and the labels invite the player to become VIP.
		if (vipManager.vipLevel <= 0 && vipManager.GetRemainSeconds() <= 0)
		{
			(tmp[0] as ItemVipBenefitData).Value = "-";
			(tmp[1] as ItemVipBenefitData).Value = "-";
			(tmp[2] as ItemVipBenefitData).Value = "-";
			BtnVipCharge.SetLabelText(Localization.instance.Get("BECOME_VIP"));
			TitleLeftTime.text = Localization.instance.Get("BECOME_VIP_INSTANTLY");
			ValueLeftTime.text = Localization.instance.Get("VIP_ENJOY_BENEFIT");
            NextLevel.text = Localization.instance.Get("NEXT_VIP_POINT");
		}
		else if (vipManager.GetRemainSeconds() > 0)
		{
			// While VIP time is running, each boost row shows uses left over the daily allowance
			// from the level's content, for example 2/5. A missing buff shows 0 uses left.
			AutoGenerate.Data.VipItem vipItem = vipManager.GetCurVipItem();
			AutoGenerate.Data.VipAffectContent vipContent = vipManager.GetVipAffectContentByLevel(vipManager.vipLevel);
			// If the current VIP item or the level content is missing, the method returns before
			// the grid refresh and before the point callback is set.
			if (vipItem == null || vipContent == null)
			{
				return;
			}
			GameBuffEffect buff = vipManager.VipBuff.HeroPvpExpEnhanceBuff;
			(tmp[0] as ItemVipBenefitData).Value = string.Format(Localization.instance.Get("VIP_SPD_POSTFIX"), vipManager.GetBonusPointsForLoginPerDay());
			if (buff != null)
			{
				(tmp[1] as ItemVipBenefitData).Value = string.Format("{0}/{1}", buff.remainCount, vipContent.HeroPvpExpEnhanceNumPerDay);
			}
			else
			{
				(tmp[1] as ItemVipBenefitData).Value = string.Format("{0}/{1}", 0, vipContent.HeroPvpExpEnhanceNumPerDay);
			}
			buff = vipManager.VipBuff.LootAmountEnhanceBuff;
			if (buff != null)
			{
				(tmp[2] as ItemVipBenefitData).Value = string.Format("{0}/{1}", buff.remainCount, vipContent.LootAmountEnhanceNumPerDay);
			}
			else
			{
				(tmp[2] as ItemVipBenefitData).Value = string.Format("{0}/{1}",0, vipContent.LootAmountEnhanceNumPerDay);
			}
			BtnVipCharge.SetLabelText(Localization.instance.Get("GOON_VIP"));
			TitleLeftTime.text = Localization.instance.Get("VIP_LEFTTIME");
			ValueLeftTime.text = vipManager.GetRemainTimeStr();
            // Below max level the caption points to the next level's points. At max level it shows
            // the max-level tip.
            if (vipManager.vipLevel < vipManager.MaxLevel)
            {
                NextLevel.text = Localization.instance.Get("NEXT_VIP_POINT");
            }
            else
            {
                NextLevel.text = Localization.instance.Get("TIP_VIP_MAXLEVEL");
            }
		}
		else
		{
			(tmp[0] as ItemVipBenefitData).Title = Localization.instance.Get("VIP_POINT_SPD_DECREASE_TITLE");
			// In the expired state, row 0 has been retitled to the point decrease. Its value
			// becomes the daily penalty wrapped in a colour tag, and the two boost rows show a
			// dash.
			AutoGenerate.Data.VipAffectContent vipContent = vipManager.GetVipAffectContentByLevel(vipManager.vipLevel);
			if (vipContent == null)
			{
				// Missing content for the level ends the method early, as in the running state.
				return;
			}
			(tmp[0] as ItemVipBenefitData).Value = string.Format("[ff2325]{0}/{1}[-]",VipManager.Instance.GetPenaltyPointsForExpirePerDay(), Localization.instance.Get("INFO_LOGINTIME_DAYS"));
			(tmp[1] as ItemVipBenefitData).Value = "-";
			(tmp[2] as ItemVipBenefitData).Value = "-";
			BtnVipCharge.SetLabelText(Localization.instance.Get("GOON_VIP"));
			TitleLeftTime.text = Localization.instance.Get("VIP_TITLE");
			ValueLeftTime.text = Localization.instance.Get("VIP_EXPIRE");
            NextLevel.text = Localization.instance.Get("TIP_VIP_OVERDUE");
		}

		RefreshItemsByData(tmp, false);
		// The point description button is wired only after the rows are refreshed, so an early
		// return leaves it unset for that call.
		VipPointDesc.SetBtnCallback(0, OnShowVipPoint); 
	}
	private void OnShowVipPoint(int idx)
	{
		MessageBoxManager.Instance.OpenMessageBoxServerNotice(Localization.instance.Get("VIP_POINT_DESCRIPTIOIN"));
	}
	protected override void FillDataByItemData( List<ItemDataBase> data )
	{
		for( int i = 0; i < data.Count; ++i ) {
			ItemVipBenefitData itemData = data[i] as ItemVipBenefitData;
			// Rows and items are paired by index, and each filled item is activated first.
			if( itemData == null ) {
				continue;
			}
			ItemVipBenefit item = _buttons[i] as ItemVipBenefit;
			if( item == null ) {
				continue;
			}
			item.Active( );
			item.FillData(itemData);
		}
	}
}
