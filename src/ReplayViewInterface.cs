/*
 * Drives the controls shown during a battle replay. Each frame it shows the time left and the
 * defender's total building damage as a percent, a slider and stars. Its buttons change playback
 * speed, return home, or play the replay again. Init, run once through ViewBase, looks up the
 * current scene as a SceneReplay and binds the buttons. Active then resets playback to normal
 * speed and fills the attacker's hero and equipment slots. OnEnd rebinds the speed button so that,
 * after the replay ends, the same button starts it over.
 */
using System;
using AutoGenerate.Type;

[UnityEngine.AddComponentMenu("UI/Views/ReplayViewInterface")]
class ReplayViewInterface : ViewBase
{
    public UILabel ReplayEndsTimer;

    public UILabel overallDamage;

    public UISlider damageProgress;

    public UISprite[] damageStars;

    public ItemButton btnReturnHome;

    public ItemButton btnX;

    public UILabel xType;

    public UISprite HeroIcon;

    public UILabel HeroLv;

    public UISprite EquipmentIcon;
    public ItemInventoryInfo itemInventoryInfo;
    public ItemButton btnEquipmentSel;

    /// <summary>
    /// Position in the speed cycle that OnSpeed advances: 0 is 1X, 1 is 2X, 2 is 4X.
    /// </summary>
    private int _curXSpeed = 0;

    private SceneReplay _sceneReplay;

    public override bool IsShowBackground()
    {
        return false;
    }

    /// <summary>
    /// Returning true keeps each UIAnchor enabled after ViewBase refreshes it, so anchors keep
    /// tracking the screen while the view is shown.
    /// </summary>
    protected override bool NeedAnchorUpdate()
    {
        return true;
    }

    public override void Active(bool bSwitchView = true)
    {
        base.Active(bSwitchView);
        _sceneReplay.Replay.SetSpeed(1.0f);

        if (Level.Instance.AttackRole.Troops.GetHeroInfo() != null)
        {
            var HeroInfo = Level.Instance.AttackRole.Troops.GetHeroInfo();
            HeroIcon.spriteName = (HeroName)HeroInfo.HeroName + "Icon";
            HeroLv.text = Localization.instance.Get("HERO_LEVEL") + HeroInfo.Level;
        }
        else
        {
            // With no hero, the whole hero slot is hidden by deactivating the icon's parent, not
            // just the icon.
            HeroIcon.transform.parent.gameObject.SetActive(false);
        }

        if (Level.Instance.AttackRole.Troops.GetEquipmentInfo() != null)
        {
            var equipName = (EquipName)Level.Instance.AttackRole.Troops.GetEquipmentInfo().EquipName;
            EquipmentIcon.spriteName = EquipmentInfo.GetIconNameFromNameType((int)equipName);

            itemInventoryInfo.FillData(Level.Instance.AttackRole.Troops.GetEquipmentInfo());
            btnEquipmentSel.SetBtnCallback(0, OnSelEquip);
        }
        else
        {
            EquipmentIcon.transform.parent.gameObject.SetActive(false);
        }
        // The equipment detail panel starts hidden on every activation, and only the equipment
        // button opens it.
        itemInventoryInfo.gameObject.SetActive(false);
    }

    void Play()
    {
        _sceneReplay.Replay.Play();
    }

    protected override void Init()
    {
        base.Init();
        // The as-cast yields null when the current scene is not a replay, and OnUpdate checks for
        // that before reading the timer.
        _sceneReplay = Level.Instance.gameScene as SceneReplay;

        btnReturnHome.SetBtnCallback(0, OnReturnHome);
        btnX.SetBtnCallback(0, OnSpeed);
    }

    void OnSelEquip(int idx)
    {
        itemInventoryInfo.Hide(false);
    }

    void OnSpeed(int idx)
    {
        _curXSpeed++;
        // Wraps after the third step: pressing at 4X turns 2 into 3, which resets to 0 and sets
        // 1X.
        if (_curXSpeed > 2)
        {
            _curXSpeed = 0;
        }

        if (_curXSpeed == 0)
        {
            _sceneReplay.Replay.SetSpeed(1);
            xType.text = "1X";
        }
        else if (_curXSpeed == 1)
        {
            _sceneReplay.Replay.SetSpeed(2);
            xType.text = "2X";
        }
        else
        {
            _sceneReplay.Replay.SetSpeed(4);
            xType.text = "4X";
        }
    }

    public void OnEnd()
    {
        xType.text = Localization.instance.Get("REPLAY_PLAYAGAIN");
        // From here on the speed button replays the battle, and only Init binds OnSpeed to it.
        btnX.SetBtnCallback(0,OnPlayAgain);
    }

    void OnPlayAgain(int idx)
    {
        Level.OnReplay();
    }

    void OnReturnHome(int idx)
    {
        Level.OnBackHome(false);
    }

    protected override void OnUpdate()
    {
        if (_sceneReplay != null && _sceneReplay.Replay != null)
            ReplayEndsTimer.text = TimerManager.SecondFormatToString((long)_sceneReplay.Replay.LeftTime, 2, false);

        float per = Level.Instance.DefendRole.BuildingTotalDamagePercent();

        // per is a fraction, so 0.73 shows as 73%, with Convert.ToInt32 rounding to the nearest
        // integer.
        overallDamage.text = Convert.ToInt32(per*100) + "%";

        damageProgress.sliderValue = per;
        // One star for at least half damage and one for a destroyed main building, while full
        // damage forces three. For example, per 0.73 with the main building standing gives 1 star,
        // and per 1.0 gives 3 either way.
        int nStar = 0;
        if (per >= 0.5)
            nStar += 1;
        if (Level.Instance.DefendRole.BuildingMain != null && Level.Instance.DefendRole.BuildingMain.IsDestroyed())
            nStar += 1;
        if (per >= 1)
            nStar = 3;

        // Lit stars come first and the rest are dimmed, so damageStars needs at least three
        // entries because nStar can reach 3.
        for (int i = 0; i < nStar; i++)
        {
            damageStars[i].spriteName = "Star2";
        }
        for (int i = nStar; i < damageStars.Length; i++)
        {
            damageStars[i].spriteName = "Star2Black";
        }
    }
}
