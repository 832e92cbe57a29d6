/*
 * Shows the contents of one store category: treasure purchase items, buildings of a category,
 * experience items or shields. It also shows the player's energy, gold and crystal, which are
 * re-read every frame. Callers choose the category with SetStoreType or SetBuildSort, and
 * RefreshView hides all four panels and then activates only the one for the current category. On
 * an Apple device without the fake store, the treasure category first waits for a native network
 * check and then for the purchase store to be ready. The current category's panel is disabled
 * while the open animation plays.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("UI/Views/ViewStoreBuilding")]
class ViewStoreBuilding : ViewBase
{
    public UILabel title;
    public PanelTreasureStore treasureStore;
    public PanelBuildingStore buildingStore;
    public PanelExpStore expStore;
    public PanelShieldStore shiledStore;
    public UILabel energyNum;
    public UILabel goldNum;
    public UILabel crystalNum;

    private ViewStore.StoreType _storeType;
    /// <summary>
    /// -1 means no specific building; SetStoreType resets the field to this value.
    /// </summary>
    private int _buildingType;          // 指定可直接建造的建筑类
    public HeroBase selHero;          //选择了要部署的经验英雄
    public UILabel emptyTips;

    /// <summary>
    /// OpenIAPView consumes this and sets it to -1, so a jump index given through SetJumpTo applies
    /// to one treasure opening only.
    /// </summary>
    protected int _jumpto;

    public override bool IsShowBackground()
    {
        return !ItemAdjusterBase.Is3and2Resolution();
    }
    public override float ZPos
    {
        get
        {
            return -80;
        }
    }

    protected override void Init()
    {
        base.Init();
        buildingStore.delOnBuild = OnBuild;
    }

    public override void RefreshView()
    {
        base.RefreshView();

        treasureStore.DeActive();
        buildingStore.DeActive();
        expStore.DeActive();
        shiledStore.DeActive();

        // The title key comes from the enum name; for example, Shield reads "STORE_Shield".
        title.text = Localization.instance.Get("STORE_" + _storeType);
        emptyTips.gameObject.SetActive(false);

        switch (_storeType)
        {
            case ViewStore.StoreType.Treasure:
                CheckBeforeOpenIAP();
                break;
            case ViewStore.StoreType.Resources:
                buildingStore.Active();
                // Each building category passes its own numeric category to the building store
                // along with _buildingType, which is -1 when the category was chosen from the main
                // menu.
                buildingStore.RefreshItemsByData(2, _buildingType);
                break;
            case ViewStore.StoreType.Military:
                buildingStore.Active();
                buildingStore.RefreshItemsByData(4, _buildingType);
                break;
            case ViewStore.StoreType.Defence:
                buildingStore.Active();
                buildingStore.RefreshItemsByData(5, _buildingType);
                break;
            case ViewStore.StoreType.EXP:
                // The EXP panel appears only when the active hero value is above zero; otherwise
                // every panel stays hidden. selHero is filled only when null, so a hero chosen
                // earlier is kept across refreshes until ViewStore clears it.
                if (Level.Instance.PlayerRole.currentActiveHeroName > 0)
                {
                    expStore.Active();
                    //初始化选择的英雄
                    if (selHero == null)
                    {
                        selHero = Level.Instance.PlayerRole.GetHeroSummonManager()
                            .GetHeroByType((AutoGenerate.Type.HeroName)Level.Instance.PlayerRole.currentActiveHeroName);
                    }
                    expStore.RefreshItems(Level.Instance.PlayerRole);
                }
                break;
            case ViewStore.StoreType.Shield:
                shiledStore.Active();
                shiledStore.RefreshItemsByData();
                break;
            default:
                // Every StoreType member has a case above, so this throw is reached only with a
                // value cast from an integer outside the enum.
                throw new ArgumentOutOfRangeException();
        }
    }

    private void CheckBeforeOpenIAP()
    {
        if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.Apple &&
            Application.platform == RuntimePlatform.IPhonePlayer && !ConfigManager.UseFakeStore)
            //Non-iPhone platform, editor environment always bypass the checking
        {
            // The native check reports back through AfterBlockCheckNetworkStatus, whose string
            // parameter is not read.
            NativeBridges.StartBlockCheckNetworkStatus(AfterBlockCheckNetworkStatus);
        }
        else
        {
            OpenIAPView();
        }
    }

    private void AfterBlockCheckNetworkStatus(string param)
    {
        if (!Store.Instance.IsStoreReady())
        {
            LoadManager.Instance.PlayLoadingAnim();
            // While the store is not ready, the loading animation runs until the coroutine below
            // stops it.
            StartCoroutine(WaitAndCheckStoreReady());
        }
        else
        {
            OpenIAPView();
        }

    }

    /// <summary>
    /// Polls once per second until the store reports ready or the 30-second real-time timer runs
    /// out. The loading animation is stopped in either case before the result is handled.
    /// </summary>
    private IEnumerator WaitAndCheckStoreReady()
    {
        TimerManager.Timer timer = new TimerManager.Timer(30);
        while (timer.RealTimeLeft > 0 && !Store.Instance.IsStoreReady())
        {
            yield return new WaitForSeconds(1);
        }
        LoadManager.Instance.StopLoadingAnim();
        if (Store.Instance.IsStoreReady())
        {
            OpenIAPView();
        }
        else
        {
            // Only the OK label is given, and confirming closes the whole store view through
            // OnConfirmIAPWrong.
            MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_CANT_GET_PRICE_FROM_APPSTORE_TITLE"),
                              Localization.instance.Get("HINT_CANT_GET_PRICE_FROM_APPSTORE_CONTENT"),
                              Localization.instance.Get("OKAY"), string.Empty, OnConfirmIAPWrong, 1, MessageBoxManager.MessageBoxType.OkCancel);

        }
    }

    private void OnConfirmIAPWrong(int idx)
    {
        CloseView(0);
    }

    private void OpenIAPView()
    {
        treasureStore.Active();
        treasureStore.RefreshItems(false);
        // The empty tip appears only when the treasure store holds no items.
        emptyTips.gameObject.SetActive(treasureStore.DataCount <= 0);
        // Passes the pending jump index to the panel and resets it to -1 so later openings do not
        // scroll again.
        treasureStore.jumpToItemNow = _jumpto;
        _jumpto = -1;
    }

    public void SetStoreType(ViewStore.StoreType type)
    {
        _storeType = type;
        _buildingType = -1;
    }

    /// <summary>
    /// Maps a building sort to its store category and records the building type to show. A sort
    /// outside the three shown returns without changing any state. The view is opened only when it
    /// is inactive; an already open view is not re-opened here.
    /// </summary>
    public void SetBuildSort(AutoGenerate.Type.BuildingSort sort, int buildingType)
    {
        switch (sort)
        {
            case AutoGenerate.Type.BuildingSort.Resource:
                _storeType = ViewStore.StoreType.Resources;
                break;
            case AutoGenerate.Type.BuildingSort.Military:
                _storeType = ViewStore.StoreType.Military;
                break;
            case AutoGenerate.Type.BuildingSort.Defense:
                _storeType = ViewStore.StoreType.Defence;
                break;
            default:
                return;
        }

        _buildingType = buildingType;

        if (!gameObject.activeSelf)
        {
            ActiveAnim();
        }
    }

    private void OnBuild()
    {
        CloseView(0);
    }

    /// <summary>
    /// Runs every frame, so the three resource labels follow spending and purchases at once.
    /// </summary>
    protected override void OnUpdate()
    {
        energyNum.text = Level.Instance.PlayerRole.ResourceManager.Mana + string.Empty;
        goldNum.text = Level.Instance.PlayerRole.ResourceManager.Gold + string.Empty;
        crystalNum.text = Level.Instance.PlayerRole.Crystal + string.Empty;
    }

    /// <summary>
    /// Only the panel for the current category is disabled during the open animation, and
    /// OnActiveAnimationFinish re-enables that same panel.
    /// </summary>
    public override void OnActiveAnimatinStart()
    {
        base.OnActiveAnimatinStart();
        switch (_storeType)
        {
            case ViewStore.StoreType.Treasure:
                treasureStore.EnableUiPanel(false);
                break;
            case ViewStore.StoreType.EXP:
                expStore.EnableUiPanel(false);
                break;
            case ViewStore.StoreType.Shield:
                shiledStore.EnableUiPanel(false);
                break;
            case ViewStore.StoreType.Resources:
            case ViewStore.StoreType.Military:
            case ViewStore.StoreType.Defence:
                buildingStore.EnableUiPanel(false);
                break;
            default:
                break;

        }
    }

    public override void OnActiveAnimationFinish()
    {
        base.OnActiveAnimationFinish();
        switch (_storeType)
        {
            case ViewStore.StoreType.Treasure:
                treasureStore.EnableUiPanel(true);
                break;
            case ViewStore.StoreType.EXP:
                expStore.EnableUiPanel(true);
                break;
            case ViewStore.StoreType.Shield:
                shiledStore.EnableUiPanel(true);
                break;
            case ViewStore.StoreType.Resources:
            case ViewStore.StoreType.Military:
            case ViewStore.StoreType.Defence:
                buildingStore.EnableUiPanel(true);
                break;
            default:
                break;

        }
    }

    public void SetJumpTo(int jumpto)
    {
        _jumpto = jumpto;
    }
}
