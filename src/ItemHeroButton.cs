/*
 * Shows one hero in a list. FillData stores the data, writes the name, level, title, icon and
 * details, and binds the buy and hero buttons to the select callback and the assign button to the
 * assign callback, each with heroType as the index. RefreshByData uses the hired, assigned and
 * unlocked flags to choose among the current, select and buy roots, and sets the backgrounds and
 * icon tint to match. Reset also resets an ItemSpinBase on the same object, which it looks up once
 * and caches.
 */
using UnityEngine;

[AddComponentMenu("UI/Items/ItemHeroButton")]
class ItemHeroButton : ItemBase
{
    const string EnableSprite = "BtnBlue";

    const string DisableSprite = "BtnGray";

    public UISprite bg;

    public UILabel heroName;

    public UILabel heroTitle;

    public UILabel heroLevel;

    public UISprite heroIcon;

    public ItemButton btnInfo;

    public UILabel heroDetails;

    public GameObject RootCurrent;

    public GameObject RootBuy;

    public GameObject RootSelect;

    public ItemButton btnOnClickHero;

    public ItemButton ButtonSetCurrent;

    public UILabel LabelRequire;

    public ItemButton btnBuy;

    public UILabel cost;

    public UISprite costIcon;

    public UISprite SpriteBtnBg;

    public UISprite SpriteBtnBg_2;

    ItemHeroButtonData _data;

    protected ItemSpinBase _spin;

    void RefreshByData()
    {
        if(_data == null)
            return;
        
        // Both are reset on each refresh so the hero button starts visible at scale one whichever
        // branch runs.
        btnOnClickHero.gameObject.SetActive(true);
        btnOnClickHero.transform.localScale = Vector3.one;
        if(_data.bHired)
        {
            RootBuy.gameObject.SetActive(false);
            // An assigned hero shows the current root and the green background; a hired but
            // unassigned one shows the select root.
            RootSelect.gameObject.SetActive(!_data.bAssigned);
            RootCurrent.gameObject.SetActive(_data.bAssigned);

            string sprite = _data.bAssigned ? "BtnItemBg_Green" : NormalItemBackground;
            SetBtnBgSprite(sprite);

            heroIcon.color = Color.white;
        }
        else
        {
            // Hero Buy & Unlock Info
            RootBuy.gameObject.SetActive(true);
            // With a cost icon, the buy button shows the price and the requirement label sits at y
            // 58; without one, the button is hidden and the label moves to y 0.
            if (!string.IsNullOrEmpty(_data.costIcon))
            {
                btnBuy.gameObject.SetActive(true);
                cost.text = _data.cost + string.Empty;
                costIcon.spriteName = _data.costIcon;
                LabelRequire.transform.localPosition = new Vector3(0, 58, -1);
            }
            else
            {
                btnBuy.gameObject.SetActive(false);
                LabelRequire.transform.localPosition = new Vector3(0, 0, -1);
            }

            RootSelect.SetActive(false);
            RootCurrent.SetActive(false);

            // Hero Unlock Info
            LabelRequire.gameObject.SetActive(!_data.bUnLock);
            btnBuy.useDisableSprite = true;
            btnBuy.SetClickEnable(_data.bUnLock);
            btnBuy.SetBackgoundSprite(_data.bUnLock ? EnableSprite : DisableSprite);
            btnOnClickHero.SetClickEnable(_data.bUnLock);
            LabelRequire.text = _data.requireInfo;

            string sprite = _data.bUnLock ? NormalItemBackground : DisabledItemBackground;
            SetBtnBgSprite(sprite);

            heroIcon.color = _data.bUnLock ? Color.white : Color.grey;
        }
    }

    void SetBtnBgSprite(string sprite)
    {
        SpriteBtnBg.spriteName = sprite;
        SpriteBtnBg_2.spriteName = sprite;
    }

    public void FillData(ItemHeroButtonData data)
    {
		_data = data;
		heroName.text = Localization.instance.Get("HERO_NAME_"+data.heroName);
		// A level of zero or below leaves the label empty.
		if(data.level > 0)
			heroLevel.text = Localization.instance.Get("HERO_LEVEL") + data.level;
		else
			heroLevel.text = string.Empty;
		heroTitle.text = data.title;
		heroIcon.spriteName = data.icon;
		// Runs after _data is set, because it reads _data and returns early when it is null.
		RefreshByData();
		heroDetails.text = data.details;
        btnBuy.SetBtnCallback(data.heroType, data.delSelect);
        btnOnClickHero.SetBtnCallback(data.heroType, data.delSelect);
        ButtonSetCurrent.SetBtnCallback(data.heroType, data.dedAssigne);
    }

    void HeroSelActive()
    {
        if (_data != null) RefreshByData();
    }
	
    /// <summary>
    /// The buy and assign buttons are left as they are.
    /// </summary>
    public override void SetBtnEnable(bool bEnable)
    {
        btnOnClickHero.SetClickEnable(bEnable);
        btnInfo.SetClickEnable(bEnable);
    }

    public override void Reset()
    {
        base.Reset();

        if(_spin == null)
            _spin = GetComponent<ItemSpinBase>();

        if(_spin != null)
            _spin.Reset();
    }
}
