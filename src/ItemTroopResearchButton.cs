/*
 * Fills a troop-research button from ItemTroopResearchData and decides what a press does. A
 * positive requiredHightLvBuildingType hides the cost and bar and shows a requirement text. Value
 * 1 uses the research-requirement string and keeps the button clickable. Other positive values use
 * the troop-requirement string, disable the button and show the second background. Without a
 * requirement, the cost and bar show until level reaches maxLevel. OnResearch reads the stored
 * data again to show the requirement, a max-level notice or the upgrade view.
 */
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Type;

[AddComponentMenu("UI/Items/ItemTroopResearchButton")]
class ItemTroopResearchButton : ItemBase
{
	public UISprite icon;

    public UILabel cost;

	public UISprite costIcon;

	public UISprite level;

	public UISprite bar;

    public UILabel requiredInfo;

    public ItemButton btnResearch;

	public UISprite bg1;

	public UISprite bg2;
    ItemTroopResearchData _data;
	public void FillData(ItemTroopResearchData data)
	{
        _data = data;
		icon.spriteName = data.icon;

        if (data.requiredHightLvBuildingType > 0)
        {
            cost.text = string.Empty;
            costIcon.gameObject.SetActive(false);
            bar.gameObject.SetActive(false);
			if(data.requiredHightLvBuildingType==1)
			{
				// The "&b&" token in the localized text is replaced with the required level.
				requiredInfo.text = UtilityEx.TranTextBySymbol(Localization.instance.Get("TROOP_RESEARCH_REQUIREMENT"),
					"&b&",data.requiredLv.ToString());
				btnResearch.SetClickEnable(true);
				bg1.gameObject.SetActive(true);
            	bg2.gameObject.SetActive(false);
			}
			else
			{
				requiredInfo.text = UtilityEx.TranTextBySymbol(Localization.instance.Get("TROOP_REQUIREMENT"),
					"&b&",data.requiredLv.ToString());
				btnResearch.SetClickEnable(false);
				bg1.gameObject.SetActive(false);
            	bg2.gameObject.SetActive(true);
			}
        }
        else
        {
			if (data.level < data.maxLevel)
			{
				cost.text = data.cost + "";
				bar.gameObject.SetActive(true);
				costIcon.gameObject.SetActive(true);
				costIcon.spriteName = data.costIcon;
				requiredInfo.text = string.Empty;
				btnResearch.SetClickEnable(true);
				bg1.gameObject.SetActive(true);
            	bg2.gameObject.SetActive(false);
			}
			else
			{
				cost.text = string.Empty;
				bar.gameObject.SetActive(false);
				costIcon.gameObject.SetActive(false);
				requiredInfo.text = string.Empty;
				btnResearch.SetClickEnable(true);
				bg1.gameObject.SetActive(true);
            	bg2.gameObject.SetActive(false);
			}
        }

		// The level sprite width is its height times data.level, so level 0 collapses it to zero
		// width.
		float h = level.transform.localScale .y;
		float w = h * data.level;
		level.transform.localScale = new Vector3(w, h , 1);

        btnResearch.SetBtnCallback( data.troopType, OnResearch);
	}
	void OnResearch(int type)
	{
		// The requirement check comes first, so a blocked troop shows its requirement text even at
		// max level. The max notice needs level exactly equal to maxLevel.
		if(_data.requiredHightLvBuildingType>0)
		{
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", requiredInfo.text, LeTextAnimatorManager.Red, false, 0);
		}
		else if(_data.level==_data.maxLevel)
		{
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("LEVEL_MAX"), LeTextAnimatorManager.Red, false, 0);
		}
		else
		{
			// The view is used without a null check, so ViewTroopUpgradeInfo must be known to
			// UIManager before a press.
			var view = (UIManager.Instance.GetViewByType(typeof(ViewTroopUpgradeInfo))) as ViewTroopUpgradeInfo;
			view.OpenView(type,_data.researchCenter);
		}
	}
}
