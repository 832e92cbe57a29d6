/*
 * Shared base for hero units, built on Unit. It tracks level and experience, HP scaled by
 * equipment and buffs, and per-slot skill charges with both a wall-clock recharge and an in-battle
 * cooldown. Casting goes from UseSkill through a range check, then either straight to ExecuteSkill
 * or to a ControllerHero move command that runs the skill on arrival. Update drives healing over
 * time, the battle cooldown countdown, buffs and the hint and HP-bar display each frame.
 * Subclasses supply the level-based stats, the skill tables and the skill behaviour through
 * abstract and virtual members, and Init must run before any skill-count array is indexed.
 */
using System.Collections.Generic;

internal abstract class HeroBase : Unit
{
	protected enum HeroStateList
	{
		building,
		free,
		moving
	}

	/// <summary>
	/// Each member's value is its bit position inside heroSubFlag.
	/// </summary>
	protected enum HeroSubFlagList
	{
		beCuring,
		waitForInputPos,
		fakeUsedSkill
	}

	private BuildingShrine _myShrine;

	protected ControllerHero _controllerHero;

	/// <summary>
	/// Loaded from the hero settings table in InitProperty; a positive value makes RangeAttack
	/// return true.
	/// </summary>
	protected int _bulletName;

	/// <summary>
	/// Level as a BufferBite byte array; null until first read or write, and the getter treats null
	/// as level 1.
	/// </summary>
	private byte[] _heroLevelBytes;

	/// <summary>
	/// Experience as a BufferBite byte array; null reads as 0 experience.
	/// </summary>
	private byte[] _heroExpBytes;

	/// <summary>
	/// Max HP after equipment and percent buffs; set to Life in Init and recomputed by
	/// SetMaxHPBuff.
	/// </summary>
	public float CurrentMaxHP;

	private HeroInfo _info;

	private float _attackRange;

	private AutoGenerate.Type.Favorite _attackFavorite;

	protected float _favoriteAdvantage;

	private int _targetValue;

	private ItemImage _skillSelHint;

	/// <summary>
	/// Bit set of HeroSubFlagList values, changed only through addHeroSubFlag and
	/// removeHeroSubFlag.
	/// </summary>
	protected int heroSubFlag;

	private HeroStateList _state;

	public abstract int Life { get; }

	public abstract int GetLife(int level);

	public abstract int HeroTitle { get; }

	public abstract int GetHeroTitle(int level);

	public abstract int Dps { get; }

	public abstract int GetDps(int level);

	public abstract float DamagePerAttack { get; }

	public abstract float AttackPerSecond { get; }

	public abstract int Exp { get; }

	public abstract int GetExp(int level);

	public abstract int Speed { get; }

	public abstract int MaxLevel { get; }

	public abstract int TotalSkillTypeCount { get; }

	public abstract float CuringSpeed { get; }

	/// <summary>
	/// Per skill slot, the number of ExecuteSkill calls; allocated in InitSkillCount.
	/// </summary>
	protected int[] skillExecuteCount;

	/// <summary>
	/// Per skill slot, the stored charge count; a null entry reads as 0 charges.
	/// </summary>
	protected byte[][] _skillAvailableCountBytes;

	/// <summary>
	/// Per skill slot, the TimerManager second from which the current recharge is measured.
	/// </summary>
	public long[] skillCollDownStartTimer;

	/// <summary>
	/// Per skill slot, seconds left on the in-battle cooldown; allocated lazily and counted down in
	/// Update.
	/// </summary>
	public float[] skillBattleCollDownRestTimer;

	/// <summary>
	/// While true, updateSkillCollDown returns at once; DelOnRefeshSkillCollDownTimer clears it.
	/// </summary>
	public bool PauseSkillRecharge;

	/// <summary>
	/// Holds the slot and seconds passed to RefeshSkillCollDownTimer until the crystal-cost
	/// callback applies them.
	/// </summary>
	private int _willSkillIdx;

	private long _willRefreshDt;

	/// <summary>
	/// Static scratch info shared by every hero and refilled by each range or use check;
	/// ExecuteSkill reads its inputType, so it depends on the latest fill.
	/// </summary>
	private static SkillInfo tempSkillInfo;

	/// <summary>
	/// -1 until Cure stamps it; subUpdate_Cure moves it to now on every call it heals.
	/// </summary>
	public long StartCureTime = -1L;

	protected int _willDoSkillTypeIdx;

	protected List<UnityEngine.Vector3> currentDestPos = new List<UnityEngine.Vector3>();

	public List<BuffBase> HeroBuffList = new List<BuffBase>();

	/// <summary>
	/// Experience earned in battle, kept apart from _currentExp until GainInTroopExp folds it in.
	/// </summary>
	private float _inTroopExp;

	/// <summary>
	/// Total dt since creation; the DPS and HP plates in Update are shown only once it passes 0.4.
	/// </summary>
	private float _stateTimer;

	protected UnityEngine.Vector3 skillDestPoint;

	protected BuildingBase skillDestBuilding;

	/// <summary>
	/// Throwaway ref target for markCanBeSelectedBuildings, which never needs the selected
	/// building.
	/// </summary>
	private static BuildingBase dummyBuildingBase;

	private RangeViewer rangeViewer2nd;

	private RangeViewer rangeMagic;

	private RangeViewer rangeBlizzard;

	private RangeViewer rangeWarp;

	/// <summary>
	/// Set by the debug spinach message; while true TakeDamage returns 0.
	/// </summary>
	private bool cheatNoDamage;

	public HeroEquipmentPackage EquipmentPackage { get; set; }

	/// <summary>
	/// Defaults return 0; subclasses with timed skills override both.
	/// </summary>
	public virtual float GetSkillTotalTime(AutoGenerate.Type.HeroSkill heroSkillName)
	{
		return 0f;
	}

	public virtual float GetSkillRestTime(AutoGenerate.Type.HeroSkill heroSkillName)
	{
		return 0f;
	}

	public abstract int GetSkillRechargeTime(int typeIndex);

	public abstract int GetSkillMaxvAilableCount(int typeIndex);

	public abstract int GetSkillUnlockLevel(int typeIndex);

	public abstract AutoGenerate.Type.HeroName HeroName { get; }

	public UnityEngine.Vector3 screenPos
	{
		get
		{
			return Position;
		}
	}

	/// <summary>
	/// Reads the transform directly, while screenPos returns the cached Position; setLogicPos keeps
	/// them equal.
	/// </summary>
	public UnityEngine.Vector3 LogicPos
	{
		get
		{
			UnityEngine.Vector3 position = _unitObj.transform.position;
			return position;
		}
	}

	/// <summary>
	/// Writes the position to the object, its transform, this unit and the object's unit so every
	/// position reader agrees.
	/// </summary>
	public void setLogicPos(UnityEngine.Vector3 pos)
	{
		_unitObj.Position = pos;
		_unitObj.transform.position = pos;
		Position = pos;
		_unitObj.unit.Position = pos;
	}

	/// <summary>
	/// Registers with HeroUpdateManager, which GetHeroByName searches, and builds EquipmentPackage
	/// here because the HeroLevel setter and the damage helpers read it.
	/// </summary>
	public HeroBase(Role role, UnityEngine.Vector3 pos)
		: base(role, pos, 2, 2, UnitType.Hero, true)
	{
		_role = role;
		_navAgent = getNavGent();
		HeroUpdateManager.registInupdateManager(this);
		MsgCenter.GUICenter.SendMsg(new MsgUnit(MsgUnitDefine.onCreate));
		EquipmentPackage = new HeroEquipmentPackage(this);
		MsgCenter.DebugCenter.AddListener(OnDebugCheat, MsgInternalDefine.Debug);
	}

	/// <summary>
	/// Matches the exact runtime type, so a subclass of the requested buff type is not found;
	/// returns the first match or null.
	/// </summary>
	protected BuffBase GetBuff(System.Type type)
	{
		BuffBase buffBase = HeroBuffList.Find((BuffBase tmp) => tmp.GetType() == type);
		if (buffBase != null)
		{
			return buffBase;
		}
		return null;
	}

	/// <summary>
	/// At most one buff per exact type: a duplicate refreshes the existing buff and the new object
	/// is not stored.
	/// </summary>
	public void addBuff(BuffBase buff)
	{
		BuffBase buff2 = GetBuff(buff.GetType());
		if (buff2 != null)
		{
			DebugLog.LogWarning(_unitObj.name + " already have buff of " + buff.GetType());
			buff2.OnRefesh();
		}
		else
		{
			HeroBuffList.Add(buff);
		}
	}

	/// <summary>
	/// Takes the buff out of the list before calling onRemove.
	/// </summary>
	public void removeBuff(System.Type type)
	{
		BuffBase buff = GetBuff(type);
		if (buff != null)
		{
			HeroBuffList.Remove(buff);
			buff.onRemove();
		}
	}

	/// <summary>
	/// The getter floors the float HP, so 12.9 reads as 12; the setter can only store whole values.
	/// </summary>
	public int HP
	{
		get
		{
			return UnityEngine.Mathf.FloorToInt(_hp);
		}
		set
		{
			_hp = value;
		}
	}

	/// <summary>
	/// Sets HP without rounding, for fractional values.
	/// </summary>
	public void SetHpFixed(float v)
	{
		_hp = v;
	}

	public int HeroLevel
	{
		get
		{
			if (_heroLevelBytes == null)
			{
				// The first read stores level 1, so a new hero starts at level 1.
				_heroLevelBytes = BufferBite.Bite(1L);
			}
			return BufferBite.DebiteInt(_heroLevelBytes);
		}
		set
		{
			// Writing 0 is ignored; any other level rescales max HP while keeping the current HP
			// ratio.
			if (value != 0)
			{
				_heroLevelBytes = BufferBite.Bite(value);
				SetMaxHPBuff(EquipmentPackage.HeroHpBuff);
			}
		}
	}

	/// <summary>
	/// Private setter with no level-up loop, used by LevelUp and GainInTroopExp, which handle
	/// levels themselves.
	/// </summary>
	private int _currentExp
	{
		get
		{
			return (_heroExpBytes == null) ? 0 : BufferBite.DebiteInt(_heroExpBytes);
		}
		set
		{
			_heroExpBytes = BufferBite.Bite(value);
		}
	}

	public int CurrentExp
	{
		get
		{
			return _currentExp;
		}
		// Levels up while experience covers the current level's Exp. With Exp 100 then 120,
		// setting 250 levels twice: 250-100 = 150, then 150-120 = 30.
		set
		{
			_currentExp = value;
			while (_currentExp >= Exp && HeroLevel < MaxLevel)
			{
				LevelUp();
			}
		}
	}

	/// <summary>
	/// Keeps the HP fraction across the change. With Life 1000, max 1000, HP 500, constValue 200
	/// and percentValue 0.1: the ratio is 0.5, the new max is 1000*1.1+200 = 1300 and HP becomes
	/// 650.
	/// </summary>
	public void SetMaxHPBuff(float constValue, float percentValue = 0f)
	{
		float num = 1f + percentValue;
		// A zero max is replaced by Life first so the ratio below does not divide by zero.
		if (CurrentMaxHP == 0f)
		{
			CurrentMaxHP = Life;
		}
		float num2 = _hp / CurrentMaxHP;
		CurrentMaxHP = (float)Life * num;
		CurrentMaxHP += constValue;
		_hp = CurrentMaxHP * num2;
		if (_hp > CurrentMaxHP)
		{
			_hp = CurrentMaxHP;
		}
	}

	/// <summary>
	/// Multiplies base damage by 1 plus the equipment percent plus the sum of buff multipliers,
	/// then spreads flat equipment DPS over each attack. With 50 damage, 0.2 percent, 0.1 from
	/// buffs, flat 30 and 1.5 attacks per second: 50*1.3 + 30/1.5 = 85.
	/// </summary>
	public float GetBufferedDamagePerAtack()
	{
		float num = DamagePerAttack;
		float num2 = 0f;
		for (int i = 0; i < HeroBuffList.Count; i++)
		{
			num2 += HeroBuffList[i].DamagePerAttackMulti;
		}
		num *= 1f + EquipmentPackage.HeroDpsPercentBuff + num2;
		num += EquipmentPackage.HeroDpsBuff / AttackPerSecond;
		return num;
	}

	/// <summary>
	/// Adds only the flat equipment DPS; percent and buff multipliers are not applied here.
	/// </summary>
	public float GetBufferedDamagePerSecond()
	{
		float num = Dps + EquipmentPackage.HeroDpsBuff;
		return num;
	}

	/// <summary>
	/// Rescales current HP to unbuffed Life: HP 650 of max 1300 with Life 1000 gives 500.
	/// </summary>
	public float HpWithoutBuff
	{
		get
		{
			return _hp * (float)Life / CurrentMaxHP;
		}
	}

	/// <summary>
	/// Each equipment item adds the Number of at most one SkillPlus entry matching this slot's
	/// skill type, because the inner loop breaks on the first match.
	/// </summary>
	public int GetBufferedSkillMaxvAilableCount(int index)
	{
		int skillMaxvAilableCount = GetSkillMaxvAilableCount(index);
		foreach (EquipmentInfo info in EquipmentPackage.GetInfoList())
		{
			if (info.SkillPlusList == null)
			{
				continue;
			}
			foreach (AutoGenerate.Data.EquipSkillPlus skillPlus in info.SkillPlusList)
			{
				if (SkillIndexToType(index) == (int)skillPlus.EquipAffectHeroSkill)
				{
					skillMaxvAilableCount += skillPlus.Number;
					break;
				}
			}
		}
		return skillMaxvAilableCount;
	}

	/// <summary>
	/// Uses floored HP and is separate from IsDead, so it can be true before death handling has
	/// run.
	/// </summary>
	public bool isDeadInTroop
	{
		get
		{
			return HP <= 0;
		}
	}

	/// <summary>
	/// Hides every top hint each time the base reports death.
	/// </summary>
	public override bool IsDead()
	{
		bool flag = base.IsDead();
		if (flag)
		{
			_topHintManager.HideAll();
		}
		return flag;
	}

	/// <summary>
	/// Refilled from the hero on every read; the same HeroInfo instance is reused.
	/// </summary>
	public HeroInfo Info
	{
		get
		{
			RefreshHeroInfo();
			return _info;
		}
	}

	private void RefreshHeroInfo()
	{
		if (_info == null)
		{
			_info = new HeroInfo();
		}
		_info.fill(this);
	}

	public float AttackRange
	{
		get
		{
			return _attackRange;
		}
	}

	public override AutoGenerate.Type.Favorite FavoriteBuildingType
	{
		get
		{
			return _attackFavorite;
		}
	}

	public override float FavoriteAdvantage
	{
		get
		{
			return _favoriteAdvantage;
		}
	}

	public override float SizeAdjust
	{
		get
		{
			return CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(HeroName).SizeAdjust;
		}
	}

	public int TargetValue
	{
		get
		{
			return _targetValue;
		}
	}

	/// <summary>
	/// Copies the range, favourite target, bullet, scale and beat-back values from the hero
	/// settings row for HeroName.
	/// </summary>
	private void InitProperty()
	{
		_attackRange = CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(HeroName).Range;
		_attackFavorite = CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(HeroName).Favorite;
		_targetValue = CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(HeroName).TargetValue;
		_bulletName = (int)CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(HeroName).BulletName;
		TroopUnitScale = CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(HeroName).HeroUnitScale;
		BeatBackRemove = CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(HeroName).BeatBackRemove;
		BeatBackPauseTime = CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(HeroName).BeatBackPauseTime;
		_favoriteAdvantage = CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(HeroName).FavoriteAdvantage;
	}

	/// <summary>
	/// InitSkillCount must run here because every skill method indexes the arrays it allocates; HP
	/// starts full. A hidden skill-select hint is then created, attached to the game UI and
	/// registered with the top hint manager.
	/// </summary>
	public override void Init(int type)
	{
		base.Init(type);
		_unitObj.name = HeroName.ToString();
		InitProperty();
		InitSkillCount();
		CurrentMaxHP = Life;
		_hp = Life;
		ShowHideShadow(true);
		UnityEngine.GameObject gameObject = UnityEngine.Resources.Load("ui/HeroSkillSelect") as UnityEngine.GameObject;
		gameObject = UnityEngine.Object.Instantiate(gameObject) as UnityEngine.GameObject;
		gameObject.name = "heroSkillSelect";
		_skillSelHint = gameObject.GetComponent<ItemImage>();
		_skillSelHint.gameObject.SetActiveRecursively(state: false);
		Level.Instance.AttachGameUI(_skillSelHint.transform);
		_topHintManager.Add(gameObject, TopHintType.SkillSel, 3f);
		_topHintManager.Sort();
	}

	/// <summary>
	/// Sets the icon to the skill name plus "Icon" and asks the manager to show it only when
	/// hidden, because Update calls this every frame.
	/// </summary>
	protected void ShowSkillSelHint(AutoGenerate.Type.HeroSkill skillType)
	{
		_skillSelHint.FillData(string.Empty, skillType + "Icon");
		if (!_skillSelHint.gameObject.activeSelf)
		{
			_topHintManager.Show(TopHintType.SkillSel);
		}
	}

	protected void HideSkillSelHint()
	{
		if (_skillSelHint.gameObject.activeSelf)
		{
			_topHintManager.Hide(TopHintType.SkillSel);
		}
	}

	public int BulletName
	{
		get
		{
			return _bulletName;
		}
	}

	public override bool RangeAttack()
	{
		return _bulletName > 0;
	}

	/// <summary>
	/// The same ControllerHero sits in both fields, so base-unit logic and hero commands drive one
	/// controller.
	/// </summary>
	protected override void CreateController()
	{
		_controller = (_controllerHero = new ControllerHero(_unitObj));
		_unitObj.controller = _controller;
	}

	/// <summary>
	/// Linear search of the registered heroes; returns the first one with the matching name, or
	/// null.
	/// </summary>
	public static HeroBase GetHeroByName(int heroName)
	{
		foreach (HeroBase hero in HeroUpdateManager.getHeroList())
		{
			if ((int)hero.HeroName == heroName)
			{
				return hero;
			}
		}
		return null;
	}

	protected void addHeroSubFlag(HeroSubFlagList flag)
	{
		// Sets the bit for the flag, e.g. waitForInputPos (1) sets the value 2.
		heroSubFlag |= 1 << ((int)flag & 31);
	}

	protected void removeHeroSubFlag(HeroSubFlagList flag)
	{
		heroSubFlag &= ~(1 << ((int)flag & 31));
	}

	protected bool haveSubFlag(HeroSubFlagList flag)
	{
		return (heroSubFlag & (1 << (int)flag)) != 0;
	}

	public bool CanSetEquipment(EquipmentInfo info)
	{
		return Info.CanSetEquipment(info);
	}

	/// <summary>
	/// Marks the hero as curing and stamps the start time that subUpdate_Cure measures from.
	/// </summary>
	public void Cure()
	{
		addHeroSubFlag(HeroSubFlagList.beCuring);
		StartCureTime = TimerManager.GetSecondFromTodayDateTime();
	}

	/// <summary>
	/// Compares the raw float HP with the floored max, so 999.5 of 999.7 is already treated as
	/// full.
	/// </summary>
	public bool CanSpeedUpCured()
	{
		return _hp < UnityEngine.Mathf.FloorToInt(CurrentMaxHP);
	}

	/// <summary>
	/// Seconds left = missing HP / (CuringSpeed * max HP per second): max 1000, HP 400 and speed
	/// 0.01 give 600/10 = 60.
	/// </summary>
	public float GetRestCureTime()
	{
		float num = CurrentMaxHP - HP;
		return num / (CuringSpeed * CurrentMaxHP);
	}

	/// <summary>
	/// The static cost context is set before CrystalCost; the heal itself happens in
	/// DelSpeedUpCure, passed as the callback.
	/// </summary>
	public void SpeedUpCure(int costCrystals)
	{
		ResourceManager.costCrystalsContex.costEventType = Message.RecordMessageEncoder.CostCrystalsEventType.normal;
		ResourceManager.costCrystalsContex.normalCostType = Message.RecordMessageEncoder.CostCrystalsType.BuyHeroHp;
		_role.ResourceManager.CrystalCost(costCrystals, DelSpeedUpCure);
	}

	/// <summary>
	/// Heals to full, clears the curing flag and reports that curing has finished.
	/// </summary>
	private void DelSpeedUpCure()
	{
		_hp = CurrentMaxHP;
		removeHeroSubFlag(HeroSubFlagList.beCuring);
		MsgCenter.GUICenter.SendMsg(new MsgUnit(MsgUnitDefine.onFinishCure));
	}

	/// <summary>
	/// Goes through CurrentExp so any level-ups are applied.
	/// </summary>
	public void GainExp(int exp)
	{
		CurrentExp += exp;
	}

	public void SetSkillAvalableCount(int typeIndex, int count)
	{
		// Emptying the last charge starts the recharge clock now; ExecuteSkill restores its own
		// timestamp afterwards.
		if (count == 0)
		{
			skillCollDownStartTimer[typeIndex] = TimerManager.GetSecondFromTodayDateTime();
		}
		_skillAvailableCountBytes[typeIndex] = BufferBite.Bite(count);
	}

	public int GetSkillAvailableCount(int typeIndex)
	{
		int result = ((_skillAvailableCountBytes[typeIndex] != null) ? BufferBite.DebiteInt(_skillAvailableCountBytes[typeIndex]) : 0);
		return result;
	}

	public int GetSkillExecuteInBattleCount(int typeIndex)
	{
		return skillExecuteCount[typeIndex];
	}

	public long GetSkillCollDownStartTimer(int typeIndex)
	{
		// Returns -1 for a slot index at or past TotalSkillTypeCount.
		return (typeIndex >= TotalSkillTypeCount) ? (-1) : skillCollDownStartTimer[typeIndex];
	}

	/// <summary>
	/// Seconds to the next charge: recharge time minus time since the clock started, e.g. 600 - 150
	/// = 450; 0 when charges are full.
	/// </summary>
	public long GetSkillCollDownLeftTimes(int typeIndex)
	{
		if (typeIndex > TotalSkillTypeCount)
		{
			return -1L;
		}
		if (GetSkillAvailableCount(typeIndex) >= GetBufferedSkillMaxvAilableCount(typeIndex))
		{
			return 0L;
		}
		return GetSkillRechargeTime(typeIndex) - (TimerManager.GetSecondFromTodayDateTime() - skillCollDownStartTimer[typeIndex]);
	}

	/// <summary>
	/// Adds one full recharge for each further missing charge: max 3, 1 available, 450 left,
	/// recharge 600 gives 450 + 1*600 = 1050.
	/// </summary>
	public long GetSkillCollDownTotalLeftTimes(int typeIndex)
	{
		if (typeIndex > TotalSkillTypeCount)
		{
			return -1L;
		}
		if (GetSkillAvailableCount(typeIndex) >= GetBufferedSkillMaxvAilableCount(typeIndex))
		{
			return 0L;
		}
		return GetSkillCollDownLeftTimes(typeIndex) + (GetBufferedSkillMaxvAilableCount(typeIndex) - GetSkillAvailableCount(typeIndex) - 1) * GetSkillRechargeTime(typeIndex);
	}

	/// <summary>
	/// Tops every slot up to its buffered max; a nonzero count leaves the recharge clock untouched.
	/// </summary>
	public void RefeshSkillCollDownTimer()
	{
		for (int i = 0; i < TotalSkillTypeCount; i++)
		{
			int num = GetBufferedSkillMaxvAilableCount(i) - GetSkillAvailableCount(i);
			if (num > 0)
			{
				SetSkillAvalableCount(i, GetBufferedSkillMaxvAilableCount(i));
			}
		}
	}

	/// <summary>
	/// The refresh runs in DelOnRefeshSkillCollDownTimer, passed to CrystalCost as the callback,
	/// using the slot and seconds stored here.
	/// </summary>
	public void RefeshSkillCollDownTimer(int skillIdx, long dt, int costCrystals)
	{
		_willSkillIdx = skillIdx;
		_willRefreshDt = dt;
		ResourceManager.costCrystalsContex.costEventType = Message.RecordMessageEncoder.CostCrystalsEventType.normal;
		ResourceManager.costCrystalsContex.normalCostType = Message.RecordMessageEncoder.CostCrystalsType.skillColldown;
		_role.ResourceManager.CrystalCost(costCrystals, DelOnRefeshSkillCollDownTimer);
	}

	public bool CheckBattleSkillCollDownOkToUse(AutoGenerate.Type.HeroSkill skillName)
	{
		// Only two slots are considered: a skill that is not slot 0's type maps to slot 1.
		int index = ((SkillIndexToType(0) != (int)skillName) ? 1 : 0);
		return CheckBattleSkillCollDownOkToUse(index);
	}

	public long GetBattleSkillCollDownTotalTime(AutoGenerate.Type.HeroSkill skillName)
	{
		int index = ((SkillIndexToType(0) != (int)skillName) ? 1 : 0);
		// Scaled by 1000 to match GetBattleSkillCollDownRestTime.
		return SkillBattleCollDownTotalTime(index) * 1000;
	}

	public float GetBattleSkillCollDownRestTime(AutoGenerate.Type.HeroSkill skillName)
	{
		CheckattleCollDownInited();
		int num = ((SkillIndexToType(0) != (int)skillName) ? 1 : 0);
		float num2 = skillBattleCollDownRestTimer[num] * 1000f;
		return num2;
	}

	/// <summary>
	/// Allocates the countdown array on first use; a new float array already holds zeros.
	/// </summary>
	private void CheckattleCollDownInited()
	{
		if (skillBattleCollDownRestTimer == null)
		{
			skillBattleCollDownRestTimer = new float[TotalSkillTypeCount];
			for (int i = 0; i < skillBattleCollDownRestTimer.Length; i++)
			{
				skillBattleCollDownRestTimer[i] = 0f;
			}
		}
	}

	/// <summary>
	/// Starts the full in-battle cooldown, which Update counts down by dt.
	/// </summary>
	public void RecordLastBattleSkillTime(int index)
	{
		CheckattleCollDownInited();
		skillBattleCollDownRestTimer[index] = SkillBattleCollDownTotalTime(index);
	}

	private bool CheckBattleSkillCollDownOkToUse(int index)
	{
		CheckattleCollDownInited();
		return skillBattleCollDownRestTimer[index] <= 0f;
	}

	/// <summary>
	/// Turns the bought seconds into whole charges for the stored slot only, then grants one more
	/// if the remainder plus time already elapsed covers a recharge. With recharge 600, 1500
	/// seconds, 0 of 3 charges and 400 elapsed: two charges leave 300, then 400+300 &gt;= 600 gives
	/// a third. The slot's clock restarts now.
	/// </summary>
	private void DelOnRefeshSkillCollDownTimer()
	{
		PauseSkillRecharge = false;
		for (int i = 0; i < TotalSkillTypeCount; i++)
		{
			if (i != _willSkillIdx || GetSkillAvailableCount(i) >= GetBufferedSkillMaxvAilableCount(i))
			{
				continue;
			}
			int num = GetSkillAvailableCount(i);
			while (_willRefreshDt >= GetSkillRechargeTime(i) && num < GetBufferedSkillMaxvAilableCount(i))
			{
				num++;
				_willRefreshDt -= GetSkillRechargeTime(i);
			}
			if (num < GetBufferedSkillMaxvAilableCount(i) && TimerManager.GetSecondFromTodayDateTime() - skillCollDownStartTimer[i] + _willRefreshDt >= GetSkillRechargeTime(i))
			{
				num++;
			}
			if (num > 0)
			{
				SetSkillAvalableCount(i, num);
			}
			skillCollDownStartTimer[i] = TimerManager.GetSecondFromTodayDateTime();
		}
	}

	/// <summary>
	/// Moves the slot's recharge start back by the stored seconds, so that much recharge counts as
	/// already elapsed.
	/// </summary>
	private void DelOnRefeshAllSkillCollDownTimer()
	{
		skillCollDownStartTimer[_willSkillIdx] -= _willRefreshDt;
	}

	/// <summary>
	/// Sums, over every slot below max, the full recharges after the next one plus the time to the
	/// next one.
	/// </summary>
	public long GetTotalSkillRestCoolDownTime()
	{
		long num = 0L;
		for (int i = 0; i < TotalSkillTypeCount; i++)
		{
			if (GetSkillAvailableCount(i) < GetBufferedSkillMaxvAilableCount(i))
			{
				num += GetSkillRechargeTime(i) * (GetBufferedSkillMaxvAilableCount(i) - 1 - GetSkillAvailableCount(i));
				num += GetSkillCollDownLeftTimes(i);
			}
		}
		return num;
	}

	public virtual bool OnSelectSkill(SkillInfo info, out string hintText)
	{
		hintText = null;
		return false;
	}

	public virtual void OnSelectHero()
	{
	}

	public void onFakeUseSkill(int typeIndex)
	{
	}

	public void onChancelExecSkill(int typeIndex)
	{
	}

	protected virtual UnityEngine.Vector3 fixSkillDestPos(UnityEngine.Vector3 pos, int typeIndex)
	{
		return pos;
	}

	protected virtual void onMoveToUseSkill(UnityEngine.Vector3 pos, int typeIndex)
	{
	}

	protected virtual void onCancelMoveToUseSkill(int typeIndex = -1)
	{
	}

	/// <summary>
	/// Static scratch list shared by all heroes; each user refills it first, so its contents last
	/// only until the next fill.
	/// </summary>
	protected static List<BuildingBase> buildingList = new List<BuildingBase>();

	/// <summary>
	/// With fromShirne set, the hero is placed at the door of the first building returned for type
	/// 10 before being sent to its camp action.
	/// </summary>
	public void Move2Camp(bool fromShirne)
	{
		if (!isVisiable)
		{
			SetVisiable(true);
		}
		Role.GetAllBuildingByType(10, buildingList);
		if (buildingList.Count > 0 && fromShirne)
		{
			Position = buildingList[0].DoorPosition;
			_unitObj.transform.position = Position;
		}
		_controllerHero.Command(ControllerHero.CommandType.moveToShrineAction);
	}

	public void Move2Shrine()
	{
		_controllerHero.Command(ControllerHero.CommandType.moveToShrineIdle);
	}

	/// <summary>
	/// Checks both slots for the name, and a later match wins; a name matching neither slot checks
	/// slot 0.
	/// </summary>
	public bool CanUseSkillByName(int SkillName)
	{
		int num = 0;
		for (int i = 0; i < 2; i++)
		{
			if (SkillIndexToType(i) == SkillName)
			{
				num = i;
			}
		}
		if (GetSkillAvailableCount(num) <= 0 || isDeadInTroop)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Range comes from the skill data at the current level plus the CastDistance of the first
	/// equipment item tied to this skill. A negative range means no limit, so the check passes.
	/// </summary>
	public bool IsInSkillRange(int typeIndex)
	{
		if (tempSkillInfo == null)
		{
			tempSkillInfo = new SkillInfo();
		}
		tempSkillInfo.fill((int)HeroName, typeIndex, HeroLevel);
		foreach (EquipmentInfo info in EquipmentPackage.GetInfoList())
		{
			if (info.EquipAffectHeroSkill == SkillIndexToType(typeIndex))
			{
				tempSkillInfo.range += info.CastDistance;
				break;
			}
		}
		bool flag = tempSkillInfo.range < 0f;
		if (!flag)
		{
			// Point inputs measure to skillDestPoint, building inputs to the target building's
			// position, and any other input passes.
			if (tempSkillInfo.inputType == SkillInfo.WantedInputType.destPoint || tempSkillInfo.inputType == SkillInfo.WantedInputType.destGroundPoint || tempSkillInfo.inputType == SkillInfo.WantedInputType.destPointWithCallBack)
			{
				flag = Navigation.NavGeometry.NearEnoughWith2D(screenPos, skillDestPoint, tempSkillInfo.range);
			}
			else if (tempSkillInfo.inputType == SkillInfo.WantedInputType.destBuilding || tempSkillInfo.inputType == SkillInfo.WantedInputType.DestDefenseBuilding)
			{
				flag = Navigation.NavGeometry.NearEnoughWith2D(screenPos, skillDestBuilding.Position, tempSkillInfo.range);
			}
			else
			{
				flag = true;
			}
		}
		return flag;
	}

	/// <summary>
	/// Unlike IsInSkillRange, there is no negative-range shortcut; it measures from Position and
	/// widens the range by the mistake tolerance.
	/// </summary>
	public bool IsCurrentPosInSkillRange(int typeIndex, float mistake = 2.88f)
	{
		bool flag = true;
		if (tempSkillInfo == null)
		{
			tempSkillInfo = new SkillInfo();
		}
		tempSkillInfo.fill((int)HeroName, typeIndex, HeroLevel);
		foreach (EquipmentInfo info in EquipmentPackage.GetInfoList())
		{
			if (info.EquipAffectHeroSkill == SkillIndexToType(typeIndex))
			{
				tempSkillInfo.range += info.CastDistance;
				break;
			}
		}
		if (tempSkillInfo.inputType == SkillInfo.WantedInputType.destPoint || tempSkillInfo.inputType == SkillInfo.WantedInputType.destGroundPoint || tempSkillInfo.inputType == SkillInfo.WantedInputType.destPointWithCallBack)
		{
			flag = Navigation.NavGeometry.NearEnoughWith2D(Position, skillDestPoint, tempSkillInfo.range + mistake);
		}
		else if (tempSkillInfo.inputType == SkillInfo.WantedInputType.destBuilding || tempSkillInfo.inputType == SkillInfo.WantedInputType.DestDefenseBuilding)
		{
			flag = Navigation.NavGeometry.NearEnoughWith2D(Position, skillDestBuilding.Position, tempSkillInfo.range + mistake);
		}
		else
		{
			flag = true;
		}
		return flag;
	}

	/// <summary>
	/// Replays always pass; otherwise the hero needs a charge, must be alive with an unpaused
	/// controller, and the in-battle cooldown must be over, which shows a red screen hint if not.
	/// </summary>
	public bool CanUseSkill(int typeIndex)
	{
		if (!Level.Instance.IsReplay())
		{
			if (GetSkillAvailableCount(typeIndex) <= 0 || isDeadInTroop || controllerHero.IsPause)
			{
				return false;
			}
			if (!CheckBattleSkillCollDownOkToUse(typeIndex))
			{
				LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_SKILL_IS_NOT_COLL_DOWN_IN_BATTLE"), LeTextAnimatorManager.Red);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns true once the request is accepted, even when the cast is deferred until the hero has
	/// moved into range.
	/// </summary>
	public bool UseSkill(int typeIndex)
	{
		if (!CanUseSkill(typeIndex))
		{
			return false;
		}
		if (tempSkillInfo == null)
		{
			tempSkillInfo = new SkillInfo();
		}
		tempSkillInfo.fill((int)HeroName, typeIndex, HeroLevel);
		foreach (EquipmentInfo info in EquipmentPackage.GetInfoList())
		{
			if (info.EquipAffectHeroSkill == SkillIndexToType(typeIndex))
			{
				tempSkillInfo.range += info.CastDistance;
				break;
			}
		}
		bool flag = tempSkillInfo.range < 0f;
		UnityEngine.Vector3 attackPos = UnityEngine.Vector3.zero;
		if (!flag)
		{
			if (tempSkillInfo.inputType == SkillInfo.WantedInputType.destPoint || tempSkillInfo.inputType == SkillInfo.WantedInputType.destGroundPoint || tempSkillInfo.inputType == SkillInfo.WantedInputType.destPointWithCallBack)
			{
				attackPos = skillDestPoint;
				flag = Navigation.NavGeometry.NearEnoughWith2D(screenPos, skillDestPoint, tempSkillInfo.range);
			}
			else if (tempSkillInfo.inputType == SkillInfo.WantedInputType.destBuilding || tempSkillInfo.inputType == SkillInfo.WantedInputType.DestDefenseBuilding)
			{
				// Building targets aim at the point of the building's block polygon nearest its
				// position.
				attackPos = skillDestBuilding.GetBlockPoly().GetNearestPoint(skillDestBuilding.Position);
				flag = Navigation.NavGeometry.NearEnoughWith2D(screenPos, skillDestBuilding.Position, tempSkillInfo.range);
			}
			else
			{
				flag = true;
			}
			// Subclasses may adjust the aim point; onMoveToUseSkill receives skillDestPoint, not
			// the adjusted point.
			attackPos = fixSkillDestPos(attackPos, typeIndex);
			onMoveToUseSkill(skillDestPoint, typeIndex);
		}
		if (flag)
		{
			ExecuteSkill(typeIndex);
		}
		else
		{
			// Out of range: the controller moves to an attack position and keeps the slot in
			// nextToExecuteSkillId to cast on arrival.
			attackPos = BehaviorAttack.GetAttackPosByTarget(tempSkillInfo.range, this, attackPos);
			_controllerHero.nextToExecuteSkillId = typeIndex;
			_controllerHero.CurrentCommandParm.destPoint = attackPos;
			_controllerHero.Command(ControllerHero.CommandType.attackTroop);
		}
		return true;
	}

	public void CancelUseSkill(int typeIndex)
	{
		onCancelMoveToUseSkill(typeIndex);
	}

	/// <summary>
	/// Spends one charge and records use; returns null here, and subclasses override it to return
	/// the skill they create.
	/// </summary>
	public virtual SkillBase ExecuteSkill(int typeIndex)
	{
		_willDoSkillTypeIdx = typeIndex;
		if (tempSkillInfo.inputType == SkillInfo.WantedInputType.destBuilding || tempSkillInfo.inputType == SkillInfo.WantedInputType.DestDefenseBuilding)
		{
			skillDestBuilding.ShowAttackTargetHint(show: false);
		}
		// Only a live attack by the player's own role logs a PVP_SKILL_USE event and the quest
		// message.
		if (!Level.Instance.IsReplay() && Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack && _role == Level.Instance.PlayerRole)
		{
			NativeBridges.LogEventWithParam(UserLogEventDefine.PVP_SKILL_USE, "Type", SkillInfo.HeroSkill(HeroName, typeIndex).ToString());
			MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.SkillUsed, SkillInfo.HeroSkill(HeroName, typeIndex)));
		}
		DebugLog.Log("on execute skill");
		RecordLastBattleSkillTime(typeIndex);
		int skillAvailableCount = GetSkillAvailableCount(typeIndex);
		// Using from full charges starts the recharge clock now.
		if (skillAvailableCount == GetBufferedSkillMaxvAilableCount(typeIndex))
		{
			skillCollDownStartTimer[typeIndex] = TimerManager.GetSecondFromTodayDateTime();
		}
		// SetSkillAvalableCount resets the clock when the count reaches 0, so it is saved and
		// restored. With 2 max, 1 left and 300 seconds already recharged, using the last charge
		// keeps those 300 seconds.
		long skillCollDownStart = skillCollDownStartTimer[typeIndex];
		SetSkillAvalableCount(typeIndex, skillAvailableCount - 1);
		skillCollDownStartTimer[typeIndex] = skillCollDownStart;
		skillExecuteCount[typeIndex]++;
		MsgCenter.GUICenter.SendMsg(new MsgUnit(MsgUnitDefine.onExecuteSkill));
		DisableAimObj();
		return null;
	}

	/// <summary>
	/// After the skill animation, resumes attacking the building if it is still standing.
	/// </summary>
	public virtual void SetSkillAnimCompleteNextDo(bool isAttacking, BuildingBase attackToBuild, BehaviorPlayAnimationOnce behavior)
	{
		if (isAttacking && attackToBuild != null && !attackToBuild.IsDestroyedOrLevel0())
		{
			behavior.SetNextCommand(controllerHero, (int)ControllerHero.CommandType.attackBuilding, attackToBuild, UnityEngine.Vector3.zero);
		}
	}

	/// <summary>
	/// All charges start as null, reading 0, until something sets them.
	/// </summary>
	public virtual void InitSkillCount()
	{
		_skillAvailableCountBytes = new byte[TotalSkillTypeCount][];
		skillCollDownStartTimer = new long[TotalSkillTypeCount];
		skillExecuteCount = new int[TotalSkillTypeCount];
	}

	/// <summary>
	/// For each slot below max, adds a charge per full recharge elapsed and moves the start forward
	/// by one recharge each time, keeping the leftover. With recharge 600, 1300 elapsed and 0 of 3:
	/// the first charge leaves 700, the second leaves 100, so it stops at 2.
	/// </summary>
	public virtual void updateSkillCollDown()
	{
		if (PauseSkillRecharge)
		{
			return;
		}
		for (int i = 0; i < TotalSkillTypeCount; i++)
		{
			long secondFromTodayDateTime = TimerManager.GetSecondFromTodayDateTime();
			if (GetSkillAvailableCount(i) < GetBufferedSkillMaxvAilableCount(i))
			{
				long num = secondFromTodayDateTime - skillCollDownStartTimer[i];
				int num2 = GetSkillAvailableCount(i);
				int num3 = num2;
				while (num >= GetSkillRechargeTime(i) && num2 < GetBufferedSkillMaxvAilableCount(i))
				{
					num2++;
					skillCollDownStartTimer[i] += GetSkillRechargeTime(i);
					num = TimerManager.GetSecondFromTodayDateTime() - skillCollDownStartTimer[i];
				}
				if (num2 != num3)
				{
					SetSkillAvalableCount(i, num2);
				}
				// Once full, the clock follows the current time so the next use starts a fresh
				// recharge.
				if (GetSkillAvailableCount(i) == GetBufferedSkillMaxvAilableCount(i))
				{
					skillCollDownStartTimer[i] = secondFromTodayDateTime;
				}
			}
			else
			{
				skillCollDownStartTimer[i] = secondFromTodayDateTime;
				// Clamps down when the buffered max has dropped, for example after equipment
				// changes.
				if (GetSkillAvailableCount(i) > GetBufferedSkillMaxvAilableCount(i))
				{
					SetSkillAvalableCount(i, GetBufferedSkillMaxvAilableCount(i));
				}
			}
		}
	}

	/// <summary>
	/// Maps a slot index to its HeroSkill value as an int.
	/// </summary>
	public abstract int SkillIndexToType(int index);

	protected abstract long SkillBattleCollDownTotalTime(int index);

	protected override string UnitResourceName
	{
		get
		{
			return HeroName.ToString();
		}
	}

	/// <summary>
	/// Loads the hero's sprite resource from the low-quality or the normal folder according to the
	/// quality setting and discards the returned object.
	/// </summary>
	public static void PreLoadFromFile(int heroName)
	{
		if (ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Low)
		{
			UnityEngine.Resources.Load("Building/tkDataLow/Sprite/" + (AutoGenerate.Type.HeroName)heroName);
		}
		else
		{
			UnityEngine.Resources.Load("Building/tkData/Sprite/" + (AutoGenerate.Type.HeroName)heroName);
		}
	}

	public float InTroopExp
	{
		get
		{
			return _inTroopExp;
		}
	}

	/// <summary>
	/// Counts only when stage config allows experience, and shows a floating value with one
	/// decimal, e.g. "+Exp 12.5".
	/// </summary>
	public void AddInTroopExp(float e)
	{
		if (LevelStageConfig.bCanGetExp)
		{
			LeTextAnimatorManager.ThrowEffect("ui/TextEffect/TextEffectExp", string.Format("+Exp {0:0.#}", e), _topHintManager.TopPosition, UnityEngine.Color.yellow);
			_inTroopExp += e;
		}
	}

	/// <summary>
	/// Folds the floored battle experience in without leveling, or zeroes experience at max level,
	/// then resets the battle total, runs the cancel hook for the pending skill and starts curing.
	/// </summary>
	public void GainInTroopExp()
	{
		if (HeroLevel < MaxLevel)
		{
			_currentExp += UnityEngine.Mathf.FloorToInt(_inTroopExp);
		}
		else
		{
			_currentExp = 0;
		}
		_inTroopExp = 0f;
		onChancelExecSkill(controllerHero.nextToExecuteSkillId);
		Cure();
	}

	/// <summary>
	/// E.g. 80 stored plus 25.5 from battle against an Exp of 100 is true.
	/// </summary>
	public bool CanLevelUpByInTroopExp()
	{
		return HeroLevel < MaxLevel && CurrentExp + _inTroopExp >= (float)Exp;
	}

	/// <summary>
	/// Credits the role's dropped hero, which need not be this one, with the building's EXP times
	/// the yield ratio from role property 1.
	/// </summary>
	public override void OnDestoryBuilding(BuildingBase build)
	{
		if (Role.Troops != null && Role.Troops.dropedHero != null)
		{
			float eXP = build.EXP;
			Role.Troops.dropedHero.AddInTroopExp(eXP * CharacterDefineData.Instance.Manager.RolePropertyData.GetPropertyByKeyName(1).ExpRatioHeroYield);
			PlayPreLoadFx(FxPool.PreLoadFxName.LastHit, 4, null);
		}
	}

	/// <summary>
	/// Reads both slots' max and current charges before the level changes, and subtracts the
	/// current level's Exp before incrementing.
	/// </summary>
	public virtual void LevelUp(bool bNotify = true)
	{
		if (HeroLevel >= MaxLevel)
		{
			return;
		}
		int skillMaxvAilableCount = GetBufferedSkillMaxvAilableCount(0);
		int skillMaxvAilableCount2 = GetBufferedSkillMaxvAilableCount(1);
		int skillAvailableCount = GetSkillAvailableCount(0);
		int skillAvailableCount2 = GetSkillAvailableCount(1);
		_currentExp -= Exp;
		DebugLog.Assert(CurrentExp >= 0, _unitObj.name + "try to level up with exp " + (CurrentExp + _inTroopExp) + " ,from level:" + HeroLevel + " but exp not enough");
		HeroLevel++;
		AudioManager.Instance.PlayClip("sfx_hero_lvlup", AudioManager.AudioType.sfx, false, true);
		// A slot whose max was 0 before this level gains every charge now unlocked, e.g. a max
		// going from 0 to 2 adds 2; other slots keep their counts.
		if (skillMaxvAilableCount == 0)
		{
			skillAvailableCount += GetBufferedSkillMaxvAilableCount(0) - skillMaxvAilableCount;
		}
		if (skillMaxvAilableCount2 == 0)
		{
			skillAvailableCount2 += GetBufferedSkillMaxvAilableCount(1) - skillMaxvAilableCount2;
		}
		SetSkillAvalableCount(0, skillAvailableCount);
		SetSkillAvalableCount(1, skillAvailableCount2);
		if (bNotify)
		{
			NotifyLevelUp(-1, null);
		}
		AchievementManager.Instance.TriggerAchievement(AutoGenerate.Type.TriggerType.LevelUpHero, HeroLevel, "Any");
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary["Type"] = HeroName.ToString();
		dictionary["HeroLv"] = HeroLevel.ToString();
		NativeBridges.LogEventWithParam(UserLogEventDefine.HERO_LEVELUP, dictionary);
		RefreshHeroInfo();
	}

	public void NotifyLevelUp(int lastLevel, ItemButton.OnButtonIdxPressedDelegate onClose = null)
	{
		MessageBoxManager.Instance.OpenMessageBoxHeroLevelUpNew(this, lastLevel, onClose);
	}

	/// <summary>
	/// The cheat or an already-dead hero takes no damage; the HP bar updates only when damage was
	/// dealt.
	/// </summary>
	public override float TakeDamage(float damage)
	{
		if (cheatNoDamage)
		{
			return 0f;
		}
		if (IsDead())
		{
			return 0f;
		}
		damage = base.TakeDamage(damage);
		if (damage > 0f)
		{
			ShowHp(System.Convert.ToInt32(_hp), System.Convert.ToInt32(CurrentMaxHP));
		}
		return damage;
	}

	protected override void Dead()
	{
		base.Dead();
		if (GetUnitType == UnitType.Hero)
		{
			AudioManager.Instance.PlayClip("vfx_" + UnitName.ToLower() + "_death", AudioManager.AudioType.vfx, false);
		}
		// At zero HP: removes soldier buffs, stops commands, clamps HP to 0, starts curing and
		// hides every range and target marker.
		if (HP <= 0)
		{
			EquipmentPackage.RemoveAllSoldierBuff();
			MsgCenter.GUICenter.SendMsg(new MsgUnit(MsgUnitDefine.onHeroDead));
			controllerHero.Command(ControllerHero.CommandType.doNothing);
			HP = 0;
			Cure();
			if (rangeViewer2nd != null)
			{
				rangeViewer2nd.Hide();
			}
			HideSkillRange();
			hideCanBeSelectedBuildingsMark();
			DisableAimObj();
		}
		onCancelMoveToUseSkill();
	}

	protected bool goToState(HeroStateList state)
	{
		_state = state;
		return true;
	}

	/// <summary>
	/// Order per frame: base and equipment, curing, in-battle cooldown countdown, buffs, plates,
	/// the skill-select hint, then the low-HP pulse.
	/// </summary>
	public override void Update(float dt)
	{
		base.Update(dt);
		EquipmentPackage.Update();
		_stateTimer += dt;
		subUpdate_Cure(dt);
		if (skillBattleCollDownRestTimer != null)
		{
			for (int i = 0; i < skillBattleCollDownRestTimer.Length; i++)
			{
				// A timer counts down until it is no longer positive, then is clamped to 0 on the
				// next frame.
				if (skillBattleCollDownRestTimer[i] > 0f)
				{
					skillBattleCollDownRestTimer[i] -= dt;
				}
				else
				{
					skillBattleCollDownRestTimer[i] = 0f;
				}
			}
		}
		for (int j = 0; j < HeroBuffList.Count; j++)
		{
			HeroBuffList[j].Update(dt);
		}
		if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Battle || Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
		{
			if (_stateTimer > 0.4f)
			{
				ShowHideDpsPlat(EquipmentPackage.AddDpsBuff > 0f && isVisiable);
				ShowHideHpPlat(EquipmentPackage.AddLifeBuff > 0f && isVisiable);
			}
		}
		// Slot 0's selection takes priority over slot 1's when both are selected.
		if (!IsDead() && Level.Instance.unitManager.skillUpdateManager.IsSelectOn(UnitManager.SelType.HeroSkill, SkillIndexToType(0)) && isVisiable)
		{
			ShowHideHeroSkillTopHint(isShow: true, SkillIndexToType(0));
		}
		else if (!IsDead() && Level.Instance.unitManager.skillUpdateManager.IsSelectOn(UnitManager.SelType.HeroSkill, SkillIndexToType(1)) && isVisiable)
		{
			ShowHideHeroSkillTopHint(isShow: true, SkillIndexToType(1));
		}
		else
		{
			ShowHideHeroSkillTopHint(isShow: false, -1);
		}
		// Below a quarter of the HP bar, the foreground pulses white to gray; the tween is added
		// once and reused, and HideHp stops it.
		if (!(_hpProgressBar != null) || !_hpProgressBar.gameObject.activeSelf || !(_hpProgressBar.processBar.sliderValue < 0.25f))
		{
			return;
		}
		UISprite component = _hpProgressBar.processBar.foreground.GetComponent<UISprite>();
		TweenColor tweenColor = component.GetComponent<TweenColor>();
		if (tweenColor == null)
		{
			tweenColor = UITweener.Begin<TweenColor>(component.gameObject, 0.5f);
			tweenColor.style = UITweener.Style.PingPong;
			tweenColor.from = UnityEngine.Color.white;
			tweenColor.to = UnityEngine.Color.gray;
		}
		tweenColor.enabled = true;
		component.spriteName = "HpColor";
	}

	/// <summary>
	/// Resets the pulse tint and sprite before the base hides the bar.
	/// </summary>
	protected override void HideHp()
	{
		if (_hpProgressBar != null)
		{
			TweenColor component = _hpProgressBar.processBar.foreground.GetComponent<TweenColor>();
			if (component != null)
			{
				component.color = UnityEngine.Color.white;
				component.enabled = false;
			}
			UISprite component2 = _hpProgressBar.processBar.foreground.GetComponent<UISprite>();
			component2.spriteName = "HpColor";
		}
		base.HideHp();
	}

	public ControllerHero controllerHero
	{
		get
		{
			return _controllerHero;
		}
	}

	public virtual void ShowHideHeroSkillTopHint(bool isShow, int skillName)
	{
		if (isShow)
		{
			ShowSkillSelHint((AutoGenerate.Type.HeroSkill)skillName);
		}
		else
		{
			HideSkillSelHint();
		}
	}

	/// <summary>
	/// Skips when a defending role exists and is another role. It heals CuringSpeed times max HP
	/// per second, e.g. 10 HP/s for max 1000 and speed 0.01.
	/// </summary>
	protected virtual void subUpdate_Cure(float dt)
	{
		if (Level.Instance.DefendRole != null && Level.Instance.DefendRole != Role)
		{
			return;
		}
		if (_hp >= CurrentMaxHP)
		{
			return;
		}
		float num = CuringSpeed * CurrentMaxHP;
		// A gap of more than one second since the last stamp is healed in one step, e.g. 30
		// seconds adds 300, before this frame's dt is added.
		if ((float)(TimerManager.GetSecondFromTodayDateTime() - StartCureTime) > 1f)
		{
			_hp += num * (float)(TimerManager.GetSecondFromTodayDateTime() - StartCureTime);
		}
		_hp += num * dt;
		if (_hp >= CurrentMaxHP)
		{
			_hp = CurrentMaxHP;
			removeHeroSubFlag(HeroSubFlagList.beCuring);
			MsgCenter.GUICenter.SendMsg(new MsgUnit(MsgUnitDefine.onFinishCure));
		}
		StartCureTime = TimerManager.GetSecondFromTodayDateTime();
	}

	public bool reached(UnityEngine.Vector3 pre, UnityEngine.Vector3 dest, UnityEngine.Vector3 movedPos)
	{
		return Navigation.NavGeometry.CheckReached(pre, dest, movedPos);
	}

	/// <summary>
	/// Rotates the normalized vector (-1,0,1) about the Y axis by the orientation value times 45
	/// degrees.
	/// </summary>
	public UnityEngine.Vector3 OrientationToVector()
	{
		UnityEngine.Vector3 unitTo = new UnityEngine.Vector3(-1f, 0f, 1f).normalized;
		return UnityEngine.Quaternion.Euler(0f, (int)GetOrientation() * 45, 0f) * unitTo;
	}

	public void setSkillDestPoint(UnityEngine.Vector3 destPos)
	{
		skillDestPoint = destPos;
	}

	public void setSkillDestBuilding(BuildingBase destBuilding)
	{
		skillDestBuilding = destBuilding;
	}

	/// <summary>
	/// Only marks eligible buildings; the selection outputs go to scratch variables.
	/// </summary>
	public bool markCanBeSelectedBuildings(int inputType)
	{
		bool isPointOK = false;
		return checkCanBeSelectedBuildings(inputType, ref dummyBuildingBase, ref isPointOK, UnityEngine.Vector3.zero, needOutBuilding: false, needMarkIcon: true);
	}

	public bool getBeSelectedBuildings(int inputType, ref BuildingBase selectedBuilding, ref bool isPointOK, UnityEngine.Vector3 pos)
	{
		return checkCanBeSelectedBuildings(inputType, ref selectedBuilding, ref isPointOK, pos, needOutBuilding: true, needMarkIcon: false);
	}

	/// <summary>
	/// The first pass counts live buildings that target Defense and Resource. Defense buildings are
	/// eligible whenever any exist. Otherwise only inputType 3 selects: Resource buildings if any
	/// exist, else any non-wall building. Types 19 and 20 are never eligible.
	/// </summary>
	private bool checkCanBeSelectedBuildings(int inputType, ref BuildingBase selectedBuilding, ref bool isPointOK, UnityEngine.Vector3 pos, bool needOutBuilding, bool needMarkIcon)
	{
		Level.Instance.DefendRole.GetAllBuilding(buildingList);
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		foreach (BuildingBase building in buildingList)
		{
			if (building.IsDestroyedOrLevel0())
			{
				continue;
			}
			AutoGenerate.Data.BuildingDefines propertyByKeyName = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((AutoGenerate.Type.BuildingType)building.BuildingType);
			if (propertyByKeyName.Target == AutoGenerate.Type.Favorite.Defense)
			{
				num++;
			}
			if (propertyByKeyName.Target == AutoGenerate.Type.Favorite.Resource)
			{
				num2++;
			}
		}
		foreach (BuildingBase building2 in buildingList)
		{
			if (building2.IsDestroyedOrLevel0() || building2.BuildingType == 19 || building2.BuildingType == 20)
			{
				continue;
			}
			AutoGenerate.Data.BuildingDefines propertyByKeyName2 = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((AutoGenerate.Type.BuildingType)building2.BuildingType);
			bool flag = false;
			if (num > 0)
			{
				flag = propertyByKeyName2.Target == AutoGenerate.Type.Favorite.Defense;
			}
			else if (inputType == 3)
			{
				if (num2 > 0)
				{
					flag = propertyByKeyName2.Target == AutoGenerate.Type.Favorite.Resource;
				}
				else if (propertyByKeyName2.Target != AutoGenerate.Type.Favorite.Wall)
				{
					flag = true;
					num3++;
				}
			}
			if (flag)
			{
				if (needMarkIcon)
				{
					building2.ShowAttackTargetHint(show: true);
				}
				// The building whose block polygon contains pos becomes the selection; if several
				// do, the last one wins.
				if (needOutBuilding && building2.GetBlockPoly().IsInPoly(pos))
				{
					selectedBuilding = building2;
					isPointOK = true;
				}
			}
		}
		// True when any defense or resource building exists, even if this inputType selected none.
		return num > 0 || num2 > 0 || num3 > 0;
	}

	/// <summary>
	/// Clears the target hint on every defender building, eligible or not.
	/// </summary>
	public void hideCanBeSelectedBuildingsMark()
	{
		Level.Instance.DefendRole.GetAllBuilding(buildingList);
		foreach (BuildingBase building in buildingList)
		{
			building.ShowAttackTargetHint(show: false);
		}
	}

	/// <summary>
	/// A negative range shows nothing; plus widens the outer radius.
	/// </summary>
	public void ShowSkillRange(SkillInfo info, float plus = 0f)
	{
		if (!(info.range < 0f))
		{
			Level.Instance.rangeViewer.Show(_unitObj.transform);
			Level.Instance.rangeViewer.SetFarRange(info.range + plus);
			Level.Instance.rangeViewer.SetNearRange(0f);
		}
	}

	public void HideSkillRange()
	{
		Level.Instance.rangeViewer.Hide();
	}

	protected Navigation.Agent.NavAgent getNavGent()
	{
		return _navAgent;
	}

	/// <summary>
	/// Created once, parented to the animated sprite and moved 25 units along the main camera's
	/// forward.
	/// </summary>
	public RangeViewer getRangeViewer2nd()
	{
		if (rangeViewer2nd == null)
		{
			UnityEngine.GameObject gameObject = UnityEngine.Resources.Load("plat/tkData/Sprite/RangerViewer") as UnityEngine.GameObject;
			gameObject = UnityEngine.Object.Instantiate(gameObject) as UnityEngine.GameObject;
			gameObject.name = "skill attack range";
			rangeViewer2nd = gameObject.GetComponent<RangeViewer>();
			rangeViewer2nd.Hide();
			rangeViewer2nd.transform.parent = animatedSprite.transform;
			rangeViewer2nd.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
			UnityEngine.Vector3 position = rangeViewer2nd.transform.position;
			rangeViewer2nd.transform.position = position + UnityEngine.Camera.mainCamera.transform.forward * 25f;
		}
		return rangeViewer2nd;
	}

	/// <summary>
	/// Created once from the prefab with a RangeViewer added and hidden; getRangeBlizzard and
	/// getRangeMagic follow the same pattern.
	/// </summary>
	public RangeViewer getRangeWarp()
	{
		if (rangeWarp == null)
		{
			UnityEngine.GameObject gameObject = UnityEngine.Resources.Load("plat/Fx/WrapTarget") as UnityEngine.GameObject;
			gameObject = UnityEngine.Object.Instantiate(gameObject) as UnityEngine.GameObject;
			gameObject.name = "WrapTarget";
			rangeWarp = gameObject.AddComponent<RangeViewer>();
			rangeWarp.inside = gameObject;
			rangeWarp.Hide();
		}
		return rangeWarp;
	}

	public RangeViewer getRangeBlizzard()
	{
		if (rangeBlizzard == null)
		{
			UnityEngine.GameObject gameObject = UnityEngine.Resources.Load("plat/Fx/BlizzardTarget") as UnityEngine.GameObject;
			gameObject = UnityEngine.Object.Instantiate(gameObject) as UnityEngine.GameObject;
			gameObject.name = "rangeBlizzard";
			rangeBlizzard = gameObject.AddComponent<RangeViewer>();
			rangeBlizzard.inside = gameObject;
			rangeBlizzard.Hide();
		}
		return rangeBlizzard;
	}

	public bool hasRangeBlizzard()
	{
		if (rangeBlizzard != null)
		{
			return true;
		}
		return false;
	}

	public RangeViewer getRangeMagic()
	{
		if (rangeMagic == null)
		{
			UnityEngine.GameObject gameObject = UnityEngine.Resources.Load("plat/Fx/HeroMagicTarget") as UnityEngine.GameObject;
			gameObject = UnityEngine.Object.Instantiate(gameObject) as UnityEngine.GameObject;
			gameObject.name = "HeroMagicTarget";
			rangeMagic = gameObject.AddComponent<RangeViewer>();
			rangeMagic.inside = gameObject;
			rangeMagic.Hide();
		}
		return rangeMagic;
	}

	private void OnDebugCheat(MsgBase msg)
	{
		if (this == null)
		{
			return;
		}
		MsgDebug msgDebug = msg as MsgDebug;
		if (msgDebug != null && msgDebug.msgType == MsgDebugDefine.spinach)
		{
			cheatNoDamage = true;
		}
	}

	/// <summary>
	/// Defaults to allowing the selection with no error text; subclasses add checks.
	/// </summary>
	public virtual bool OnCheckSelSkill(int skillName, out string errorText)
	{
		errorText = null;
		return true;
	}

	public virtual void OnNewCommand(ControllerHero.CommandType commandType)
	{
	}
}
