/*
 * Sells hero experience for crystals. RefreshItems builds one ItemAddExpData per hero in hero-list
 * order, so a row index is also a hero index. Selecting a row opens a cost dialog through OnSel,
 * and confirming it calls OnBought with that index. OnBought stores the row and hero in _data and
 * _waitAddExpHero and spends the crystals. DelBought then grants the experience and logs the
 * purchase, and the row is recomputed and redrawn.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Type;
using Message;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelExpStore")]
class PanelExpStore : PanelGrid
{
    public delegate void DelOnBuild();
    public DelOnBuild delOnBuild;

    Role _role;

    /// <summary>
    /// Row and hero of the purchase in progress, set by OnBought and read by DelBought.
    /// </summary>
    ItemAddExpData _data;
    List<HeroBase> _heroList;
    HeroBase _waitAddExpHero;

    readonly List<ItemDataBase> _datas = new List<ItemDataBase>();
    readonly List<TreasureType> _treasureTypes = new List<TreasureType>();

    /// <summary>
    /// Fills the cache with every TreasureType value on the first call and returns the same list
    /// afterwards.
    /// </summary>
    public List<TreasureType> GetTreasureTypeList()
    {
        if (_treasureTypes.Count == 0)
        {
            foreach (TreasureType type in Enum.GetValues(typeof(TreasureType)))
            {
                _treasureTypes.Add(type);
            }
        }
        return _treasureTypes;
    }

    public void RefreshItems(Role role)
    {
        _role = role;
        _datas.Clear();
        _heroList = role.GetHeroSummonManager().getHeroList();
        for (int i = 0, count = _heroList.Count; i < count; i++)
        {
            HeroBase hero = _heroList[i];
            ItemAddExpData data = new ItemAddExpData();
            data.idx = i;
            // A hero below max level offers hero.Exp minus hero.CurrentExp, priced by
            // GetCrystalByExp; Exp 500 and CurrentExp 320 gives a 180 exp row. A max-level hero
            // gets zero exp, zero cost and a max-level title.
            if (hero.HeroLevel < hero.MaxLevel)
            {
                data.exp = hero.Exp - hero.CurrentExp;
                data.cost = GameFuncTools.GetCrystalByExp(data.exp);
                data.title = string.Format(Localization.instance.Get("HERO_LEVELUP_TO"), hero.HeroLevel + 1);
            }
            else
            {
                data.exp = 0;
                data.cost = 0;
                data.title = Localization.instance.Get("HINT_CLIENT_HERO_MAX_LEVEL");
            }
            data.heroIcon = hero.HeroName.ToString();

            data.delSelect = OnSel;
           

            _datas.Add(data);
        }

        RefreshItemsByData(_datas,false);
    }

    /// <summary>
    /// 购买后刷新单行数据
    /// </summary>
    void RefreshData(ItemAddExpData data, int idx)
    {
        // Fetches the hero list again so the row reflects the hero after GainExp.
        _heroList = _role.GetHeroSummonManager().getHeroList();
        HeroBase hero = _heroList[idx];
        data.idx = idx;
        if (hero.HeroLevel < hero.MaxLevel)
        {
            data.exp = hero.Exp - hero.CurrentExp;
            data.cost = GameFuncTools.GetCrystalByExp(data.exp);
            data.title = string.Format(Localization.instance.Get("HERO_LEVELUP_TO"), hero.HeroLevel + 1);
        }
        else
        {
            data.exp = 0;
            data.cost = 0;
            data.title = Localization.instance.Get("HINT_CLIENT_HERO_MAX_LEVEL");
        }
        data.heroIcon = hero.HeroName.ToString();
        data.delSelect = OnSel;
    }

    protected override void FillDataByItemData(List<ItemDataBase> datas)
    {
        for (int i = 0, count = datas.Count; i < count; i++)
        {
            ItemAddExpButton btn = _buttons[i] as ItemAddExpButton;
            if (btn == null) continue;

            ItemAddExpData data = datas[i] as ItemAddExpData;
            btn.FillData(data);
        }
    }

    /// <summary>
    /// A max-level hero gets a red message instead of a dialog. Otherwise the dialog shows the
    /// row's crystal cost and passes data.idx back to OnBought.
    /// </summary>
    void OnSel(int idx)
    {
        ItemAddExpData data = _datas[idx] as ItemAddExpData;
        if (data == null) return;
        HeroBase heroSel = _heroList[idx];
        if (heroSel == null) return;
        if (heroSel.HeroLevel == heroSel.MaxLevel)
        {
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
                    Localization.instance.Get("HINT_CLIENT_HERO_MAX_LEVEL"), LeTextAnimatorManager.Red);
            return;
        }

        string title = Localization.instance.Get("ADDS_HERO_EXP_TITLE");
        string content = UtilityEx.TranTextBySymbol(Localization.instance.Get("ARE_YOU_SURE_ADDS_HERO_EXP"),
                                                          "&b&", Localization.instance.Get("HERO_NAME_" + heroSel.HeroName.ToString()));
        MessageBoxManager.Instance.OpenMessageBoxCost(title, content, data.cost + "", "Crystal", OnBought, data.idx);
    }

    void DelBought()
    {
        if (_data == null || _waitAddExpHero == null)
        {
            return;
        }

        _waitAddExpHero.GainExp(_data.exp);

        Dictionary<String, String> _eventValue = new Dictionary<string, string>();
        _eventValue["Type"] = _waitAddExpHero.HeroName.ToString();
        _eventValue["HeroLv"] = _waitAddExpHero.HeroLevel.ToString();
        _eventValue["Cost"] = _data.cost.ToString();
        NativeBridges.LogEventWithParam(UserLogEventDefine.STORE_EXP, _eventValue);
    }

    void OnBought(int idx)
    {
        _data = _datas[idx] as ItemAddExpData;
        if (_data == null)
        {
            return;
        }

        _waitAddExpHero = _heroList[idx];

        // The crystal-spending context is filled before CrystalCost so the spend is recorded with
        // the hero and the exp added.
        ResourceManager.costCrystalsContex.costEventType = RecordMessageEncoder.CostCrystalsEventType.AddHeroExp;
        ResourceManager.costCrystalsContex.heroType = (int)(_waitAddExpHero.HeroName);
        ResourceManager.costCrystalsContex.addExp = _data.exp;
        // Experience is granted and the row redrawn only when CrystalCost returns true.
        if (Level.Instance.PlayerRole.ResourceManager.CrystalCost(_data.cost, null))
        {
            DelBought();
            ItemAddExpButton btn = _buttons[idx] as ItemAddExpButton;
            RefreshData(_data, idx);
            if(btn != null)
                btn.FillData(_data);
        }
    }
}
