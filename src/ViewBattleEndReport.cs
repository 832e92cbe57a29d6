/*
 * Shows the end-of-battle report and may request a dropped equipment item from the server.
 * OpenView must store the BattleReport before RefreshView runs, because RefreshView reads it to
 * fill the labels, start the number count-ups, star tweens and win or lose effects. Continue stays
 * disabled until three flags say the text count-up, the star sequence and the bonus pop-ups have
 * all finished. Pressing Continue shows a hero level-up notice first if needed, then either opens
 * ViewGamble for pending attack equipment or returns home.
 */
using System;
using System.Collections;
using AutoGenerate.Type;
using UnityEngine;

[AddComponentMenu("UI/Views/ViewBattleEndReport")]
class ViewBattleEndReport : ViewBase
{
	public ItemButton btnContinue;
	public UILabel title;
	public UISprite[] iconDamageExtents;
	public UILabel damageExtent;
	public UILabel gold;
	public UILabel energy;
	public UILabel fame;
	public UILabel heroExp;
	public PanelTroopDropedSlotList dropedTroopList;
	public ParticleSystem[] StarEffects;
	public ParticleSystem effectWin2;
	public ParticleSystem effectWin3;
	public ParticleSystem effectLose;
	public Transform vipDecsRoot;
	/// <summary>
	/// Set by OpenView; RefreshView, the animation callbacks and CheckAllAnimationFinish all read
	/// it, so it must be set before any of them runs.
	/// </summary>
	private BattleReport _battleReport;
	/// <summary>
	/// Reset to false by each RefreshView and set to true by OnDelGetInventry. It is set even when
	/// the tutorial check returns early, and it sends Continue down the branch that waits for the
	/// equipment.
	/// </summary>
	private bool _isWaitForEquipment;
	/// <summary>
	/// Index of the last star whose tween finished, where -1 means none; the next star to play is
	/// always this value plus one.
	/// </summary>
	private int StarAnimationFinish = -1;
	private bool TextAnimationFinish = false;
	private bool BonusAnimationFinish = false;

	public UILabel BonusEnergy;
	public UILabel BonusGold;
	public UILabel BonusExp;
	public UISprite CurrHero;
	
	/// <summary>
	/// Bonus amounts rounded from the report's loot and experience bonuses and shown with a leading
	/// "+".
	/// </summary>
	protected int _bonusGold;
	protected int _bonusEnergy;
	protected int _bonusExp;

	public override float ZPos
	{
		get { return -10f; }
	}

	protected override bool NeedAnchorUpdate()
	{
		return true;
	}

	protected override void Init()
	{
		base.Init();

		btnContinue.SetBtnCallback(0, OnContinue);
	}

	public override bool IsShowBackground()
	{
		return false;
	}

	/// <summary>
	/// If the attack interface reports a hero level-up, the level-up notice is shown and its click
	/// goes to CheckOutEquipDrop, which checks pending equipment once without waiting; otherwise
	/// the waiting coroutine runs.
	/// </summary>
	private void OnContinue(int idx)
	{
		if (Level.Instance.interfaceView != null)
		{
			AttackViewInterface vif = Level.Instance.interfaceView as AttackViewInterface;
			if (vif != null && vif.HeroLevelUp)
			{
				Level.Instance.PlayerRole.Troops.dropedHero.NotifyLevelUp(vif.HeroLevelBeforeAttack, OnHeroLevelUpClick);
				return;
			}
		}

		StartCoroutine(StartCheckOutEquipmentDrop());
	}

	/// <summary>
	/// Immediate check: opens ViewGamble in attack-equipment mode if an item is pending, or else
	/// clears the event buttons and goes home. It shows no loading animation and does not poll.
	/// </summary>
	private void CheckOutEquipDrop()
	{
		if (Level.Instance.PlayerRole.InvetoryManager.HasPendingEquipmentByType(InventoryManager.InventorySourceType.Attack))
		{
			ViewGamble view = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
			view.OpenView(null, ViewGamble.OpenType.Open4AttackEquip);
		}
		else
		{
			EventButtonManage.Instance.ClearList();
			Level.OnBackHome();
		}

		
	}

	/// <summary>
	/// When an equipment request was sent this refresh, this polls until the server's item shows up
	/// as pending and keeps the loading animation up meanwhile. Otherwise it behaves like
	/// CheckOutEquipDrop.
	/// </summary>
	private IEnumerator StartCheckOutEquipmentDrop()
	{
		if (_isWaitForEquipment)
		{
			if(EventState.Instance.GetIsGetEquipment)
			{
				LoadManager.Instance.PlayLoadingAnim();
				// The get flag is cleared and the equipment-view flag is set, so the event reward
				// is used up by this one pass.
				EventState.Instance.SetIsGetEquipmentView = true;	
				EventState.Instance.SetIsGetEquipment = false;		
				// Checks ten times a second with no limit on the number of tries; the coroutine
				// stays here until an attack-source item is pending.
				while(!Level.Instance.PlayerRole.InvetoryManager.HasPendingEquipmentByType(InventoryManager.InventorySourceType.Attack))
				{
					yield return new WaitForSeconds(0.1f);
				}
				
				LoadManager.Instance.StopLoadingAnim();
			
				ViewGamble view = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
				view.OpenView(null, ViewGamble.OpenType.Open4AttackEquip);
			}

			else if(EventManage.Instance.GetStageLevelinfos[2] > 0)
			{
				LoadManager.Instance.PlayLoadingAnim();
				
				while(!Level.Instance.PlayerRole.InvetoryManager.HasPendingEquipmentByType(InventoryManager.InventorySourceType.Attack))
				{
					yield return new WaitForSeconds(0.1f);
				}
				
				LoadManager.Instance.StopLoadingAnim();
				
				ViewGamble view = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
				view.OpenView(null, ViewGamble.OpenType.Open4AttackEquip);
			}

		}
		else if (Level.Instance.PlayerRole.InvetoryManager.HasPendingEquipmentByType(InventoryManager.InventorySourceType.Attack))
		{
			ViewGamble view = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
			view.OpenView(null, ViewGamble.OpenType.Open4AttackEquip);
		}
		else
		{
			EventButtonManage.Instance.ClearList();
			Level.OnBackHome();
		}
	}

	private void OnHeroLevelUpClick(int idx)
	{
		CheckOutEquipDrop();
	}

	/// <summary>
	/// While an event is running the reason is Tutorial, otherwise PVE. In the tutorial case no
	/// request is sent if an attack item is already pending, but the wait flag above is set first
	/// anyway.
	/// </summary>
	private void OnDelGetInventry(AutoGenerate.Type.EquipName equipmentName)
	{

		_isWaitForEquipment = true;
		
		bool isDropEquipment = true;
		InventoryManager.CreateEquipmentByNameReason reason = EventManage.Instance.GetEventRun ? InventoryManager.CreateEquipmentByNameReason.Tutorial : InventoryManager.CreateEquipmentByNameReason.PVE;

		if(reason == InventoryManager.CreateEquipmentByNameReason.Tutorial && Level.Instance.PlayerRole.InvetoryManager.HasPendingEquipmentByType(InventoryManager.InventorySourceType.Attack))
			return ;
		
		Level.Instance.PlayerRole.InvetoryManager.SendAddEquipmentByNameToServer(
			(int)equipmentName,
			reason,
			isDropEquipment);

	}

	/// <summary>
	/// Stops the fight music, plays the win or lose sound and turns off the attack interface's
	/// animation.
	/// </summary>
	public void OpenView(BattleReport battleReport)
	{
		_battleReport = battleReport;

		Debug.LogWarning(battleReport.damageExtent);

		AudioManager.Instance.StopClip("bg_fight");

		AudioManager.Instance.PlayClip(battleReport.bVictory ? "sfx_win" : "sfx_lose", AudioManager.AudioType.sfx, false, true);

		ActiveAnim();
		ViewBase avb = UIManager.Instance.GetViewByType(typeof(AttackViewInterface));
		avb.DeActiveAnim();
	}

	public override void RefreshView()
	{
		base.RefreshView();

		_isWaitForEquipment = false;

		//开始处理事件的战斗按钮领取装备开始
		if(!LevelStageConfig.Pvp && EventManage.Instance.GetEventRun)
		{
			if (EventState.Instance.GetIsGetEquipment)
			{
				OnDelGetInventry(EventState.Instance.GetHaveEquipName);
			}

		}
		else if (!LevelStageConfig.Pvp && EventManage.Instance.GetIsStageLevelEquip && EventManage.Instance.GetStageLevelinfos != null && StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID).StarNumber == 3 && EventManage.Instance.GetStageLevelinfos [2] > 0) 
		{
			OnDelGetInventry(EventManage.Instance.GetStageLevelinfos [2]);
			StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID).LevelEventIsGetEquip = 3;

		}
		//开始处理事件的战斗按钮领取装备结束


		title.text = (_battleReport.bVictory) ? Localization.instance.Get("VICTORY") : Localization.instance.Get("DEFEAT");
		// For example, a damageExtent of 75 gives the localized TOTAL_DAMAGE text followed by
		// "75%".
		damageExtent.text = Localization.instance.Get("TOTAL_DAMAGE") + _battleReport.damageExtent + "%";

		LableNumAnim numAnim;
		// Reuses an existing LableNumAnim or adds one, so repeated refreshes do not stack
		// components. Only the gold count-up carries OnTextFinished, so the text step counts as
		// finished when gold finishes.
		numAnim = gold.gameObject.GetComponent<LableNumAnim>() ?? gold.gameObject.AddComponent<LableNumAnim>();
		numAnim.SetAnimation (0, _battleReport.gold, 50, OnTextFinished);
		numAnim = energy.gameObject.GetComponent<LableNumAnim>() ?? energy.gameObject.AddComponent<LableNumAnim>();
		numAnim.SetAnimation(0, _battleReport.energy, 50);
		if (LevelStageConfig.Pvp)
		{
			numAnim = fame.gameObject.GetComponent<LableNumAnim>() ?? fame.gameObject.AddComponent<LableNumAnim>();
			// A PvP win gives the win fame adjusted by the star count; a loss gives the fixed lose
			// fame.
			numAnim.SetAnimation(0, _battleReport.bVictory ? BattleLogManager.AdjustBattleFame(BattleLogManager.Instance.Fame_atk_win, _battleReport.starNum) : BattleLogManager.Instance.Fame_atk_lose, 50);
		}
		else
		{
			fame.text = "0";
		}
		numAnim = heroExp.gameObject.GetComponent<LableNumAnim>() ?? heroExp.gameObject.AddComponent<LableNumAnim>();
		numAnim.SetAnimation(0, _battleReport.heroGetExp, 50);

		// The bonus labels stay hidden until StartBonusAnimation turns on the ones that have a
		// nonzero value.
		BonusEnergy.gameObject.SetActive(false);
		BonusGold.gameObject.SetActive(false);
		BonusExp.gameObject.SetActive(false);

		dropedTroopList.RefreshItemsByData(_battleReport.dropedTroopInfo, _battleReport.isDropAllianceTroop);
		

	    for (int i = 0; i < this.StarEffects.Length; i++)
	    {
	        StarEffects[i].gameObject.SetActive(false);
	    }

	    // With zero stars no star coroutine runs, so StarAnimationFinish is set to 0 to satisfy
	    // the star check in CheckAllAnimationFinish at once.
	    if (_battleReport.starNum > 0)
	    {
            StarAnimationFinish = -1;
	        StartCoroutine(PlayStarEffect());
	    }
	    else
	    {
	        StarAnimationFinish = 0;
	    }
		

		if (_battleReport.bVictory)
		{
			// A win with 0 to 2 stars plays effectWin2, and 3 or more stars plays effectWin3.
			if(_battleReport.starNum <= 2)
			{
				effectWin2.gameObject.SetActive(true);
				effectWin3.gameObject.SetActive(false);
			}
			else
			{
				effectWin2.gameObject.SetActive(false);
				effectWin3.gameObject.SetActive(true);
			}

			effectLose.gameObject.SetActive(false);
		}
		else
		{
			effectWin3.gameObject.SetActive(false);
			effectWin2.gameObject.SetActive(false);
			effectLose.gameObject.SetActive(true);
		}

	    // These flags are reset after the star coroutine starts, which is safe because that
	    // coroutine first waits AnimationTime before it touches anything.
	    TextAnimationFinish = false;
	    BonusAnimationFinish = false;
	    btnContinue.SetClickEnable(false);

	    HeroInfo Hero = Level.Instance.PlayerRole.Troops.GetHeroInfo();
	    if (Hero != null)
	    {
	        CurrHero.gameObject.SetActive(true);
	        CurrHero.spriteName = ((AutoGenerate.Type.HeroName) Hero.HeroName).ToString();
	    }
	    else
	    {
	        CurrHero.gameObject.SetActive(false);
	    }
        #region refresh vip description
        VipManager tempVM = VipManager.Instance;
        if (tempVM != null)
        {
            // The VIP description shows only in PvP with no VIP time left, and then only when the
            // random draw is above 0.5, so about half the time.
            float rnd = UnityEngine.Random.Range(0f, 1f);
            vipDecsRoot.gameObject.SetActive((tempVM.GetRemainSeconds() <= 0) && LevelStageConfig.Pvp && rnd > 0.5f);
        }
        #endregion
	}

    /// <summary>
    /// Outside PvP, or once the bonuses are done, the bonus step is marked finished at once. In PvP
    /// the bonus pop-ups start instead.
    /// </summary>
    private void OnTextFinished(int idx)
    {
        TextAnimationFinish = true;

        if (!BonusAnimationFinish && LevelStageConfig.Pvp)
        {
            StartBonusAnimation();
        }
        else
        {
            BonusAnimationFinish = true;
            CheckAllAnimationFinish();
        }
    }

    /// <summary>
    /// Each bonus whose absolute value is above 0.001 gets its label and a scale tween. Only the
    /// last tween attached, checked in the order gold, energy, exp, receives the finish callback,
    /// and all tweens last the same 0.4 s. With no bonus at all, every flag except the stars is set
    /// true here.
    /// </summary>
    private void StartBonusAnimation()
    {
        TweenScale bonus = null;
        if (Math.Abs(_battleReport.LootGoldBonus) > 0.001f)
        {
            // Convert.ToInt32 rounds to the nearest integer, so a bonus of 2.6 is shown as "+3".
            this._bonusGold = Convert.ToInt32(_battleReport.LootGoldBonus);
            BonusGold.text = "+" + this._bonusGold;
            bonus = AttachBonusAnimation(BonusGold.gameObject, 0.4f);
        }
        if (Math.Abs(_battleReport.LootEnergyBonus) > 0.001f)
        {
            this._bonusEnergy = Convert.ToInt32(_battleReport.LootEnergyBonus);
            BonusEnergy.text = "+" + this._bonusEnergy;
            bonus = AttachBonusAnimation(BonusEnergy.gameObject, 0.4f);
        }
        if (Math.Abs(_battleReport.HeroExpBonus) > 0.001f)
        {
            this._bonusExp = Convert.ToInt32(_battleReport.HeroExpBonus);
            BonusExp.text = "+" + this._bonusExp;
            bonus = AttachBonusAnimation(BonusExp.gameObject, 0.4f);
        }
        if (bonus != null)
        {
            bonus.onFinished = OnBonusTweenFinished;
        }
        else
        {
            TextAnimationFinish = true;
            BonusAnimationFinish = true;
            CheckAllAnimationFinish();
        }
    }

    private void OnBonusTweenFinished(UITweener tween)
    {
        BonusAnimationFinish = true;
        CheckAllAnimationFinish();
    }

    /// <summary>
    /// Activates the label and starts a single bounce-in scale from 220 down to 25. onFinished is
    /// cleared so a callback left from an earlier refresh cannot fire.
    /// </summary>
    private TweenScale AttachBonusAnimation(GameObject root, float duration)
    {
        root.SetActive(true);

        TweenScale ts = null;
        ts = UITweener.Begin<TweenScale>(root, duration);
        ts.from = new Vector3(220, 220, 1);
        ts.to = new Vector3(25, 25, 1);
        ts.style = UITweener.Style.Once;
        ts.method = UITweener.Method.BounceIn;
        ts.onFinished = null;

        return ts;
    }

    /// <summary>
    /// Called after each part finishes; whichever part completes last enables Continue.
    /// </summary>
    private void CheckAllAnimationFinish()
    {
        // Stars are done once StarAnimationFinish reaches starNum - 1 (e.g. 3 stars: indices 0, 1,
        // 2); while it is lower Continue stays disabled.
        btnContinue.SetClickEnable(TextAnimationFinish && 
            StarAnimationFinish >= _battleReport.starNum - 1 && 
            BonusAnimationFinish);
    }

    /// <summary>
    /// Chains the stars. With starNum 3, the first tween makes the value 0 and 0+1&lt;3 starts star
    /// 1; after star 2 the value is 2 and 3&lt;3 ends the chain.
    /// </summary>
    protected void OnStarAnimationFinish(UITweener tween)
    {
        StarAnimationFinish++;
        if (StarAnimationFinish + 1 < _battleReport.starNum)
        {
            StartCoroutine(PlayStarEffect());
        }

        CheckAllAnimationFinish();
    }

    /// <summary>
    /// Waits AnimationTime, then resets and plays the tween, particle effect and sound for the star
    /// at index StarAnimationFinish+1.
    /// </summary>
    private IEnumerator PlayStarEffect()
    {
        yield return new WaitForSeconds(AnimationTime);

        TweenScale ts = iconDamageExtents[StarAnimationFinish + 1].GetComponent<TweenScale>();
        ts.Reset();
        ts.onFinished = OnStarAnimationFinish;

        StarEffects[StarAnimationFinish + 1].gameObject.SetActive(true);
        StarEffects[StarAnimationFinish + 1].Play(true);
        AudioManager.Instance.PlayClip("sfx_star_appear", AudioManager.AudioType.sfx, false, true);
        ts.Play(true);
    }
}
