/*
 * Runs the combat side of a trap as a Soldier of unit type Trap, tied to the building that owns
 * it. The constructor records the trap type, level and building. CreateController loads damage,
 * range, radius, AOE limit, damage type, target type and delay from one of two property tables
 * chosen by type, and HpMax reads hit points the same way. AssignBuilding puts the sprite on the
 * building's tile, and SeekSurroundEnemyTrap returns the nearest living, active attackers inside
 * the radius, up to the AOE limit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class BuildingTrapUnit : Soldier
{
	public BuildingTrapUnit(Role role, Vector3 pos, int row, int col, int soldierType, int level, BuildingBase trapBuilding) : base(role, pos, row, col, soldierType, level, Unit.UnitType.Trap)
	{
		_TrapType = soldierType;
		_level = level;
		_trapBuilding = trapBuilding;
	}

	public void AssignBuilding(Transform root, Tile blockTile)
	{
		float cellSize = Level.Instance.gameScene.sceneMap.cellSize;
		_unitObj.transform.parent = root.transform;
		// Scale grows with the footprint: with cellSize 1, 2 rows and 2 columns the sprite is 5 by
		// 5.
		animatedSprite.scale = new Vector3(cellSize * row * 2.5f, cellSize * col * 2.5f);
		_unitObj.transform.position = blockTile.GetPoly().BottomRight;
		// The unit is placed on the poly's bottom-right corner, and its first child's local offset
		// is zeroed so the visual sits exactly there.
		if (_unitObj.transform.childCount > 0)
		{
			Transform child = _unitObj.transform.GetChild(0);
			child.localPosition = Vector3.zero;
		}
	}

	protected override void CreateController()
	{
		// Properties are loaded before the controller is built; the controller is kept both as the
		// base _controller and as the typed _controllerTrap.
		InitSoldierProperty();
		_controller = (_controllerTrap = new ControllerTrap(_unitObj));
	}

	protected override string UnitResourceName
	{
		get
		{
			return CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((AutoGenerate.Type.BuildingType)_TrapType).AnimationBaseName;
		}
	}

	public AutoGenerate.Type.BuildingType GetTrapType
	{
		get
		{
			return (AutoGenerate.Type.BuildingType)_TrapType;
		}
	}

	protected override void InitSoldierProperty()
	{
		// Level 0 reads row 1. Type 19 reads TrapPropertyData, type 20 reads
		// HeavyTrapPropertyData, and any other type leaves every field unchanged.
		if (_level == 0)
		{
			_level = 1;
		}
		switch (_TrapType)
		{
		case 19:
			_damagePerAttack = CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(_level).Damage;
			_attackRange = CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(_level).Range;
			_Radius = CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(_level).Radius;
			_AoeLimit = CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(_level).AoeLimit;
			_DamageType = CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(_level).DamageType;
			_TargetType = CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(_level).TargetType;
			_delayTime = CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(_level).Delay;
			break;
		case 20:
			_damagePerAttack = CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(_level).Damage;
			_attackRange = CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(_level).Range;
			_Radius = CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(_level).Radius;
			_AoeLimit = CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(_level).AoeLimit;
			_DamageType = CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(_level).DamageType;
			_TargetType = CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(_level).TargetType;
			_delayTime = CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(_level).Delay;
			break;
		}
	}

	protected override int HpMax
	{
		get
		{
			switch (_TrapType)
			{
			case 19:
				return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(_level).Hitpoints;
			case 20:
				return CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(_level).Hitpoints;
			// Types other than 19 and 20 report 0 hit points.
			default:
				return 0;
			}
		}
	}

	protected override float AttackPerSecond { get { return _attackPerSecond; } }
	protected override int DamagePerAttack
	{
		get
		{
			// The damage value is truncated, so 12.8 gives 12.
			return (int)_damagePerAttack;
		}
	}

	public AutoGenerate.Type.DamageType GetDamageType
	{
		get
		{
			return _DamageType;
		}
	}

	public AutoGenerate.Type.TargetType GetTargetType
	{
		get
		{
			return _TargetType;
		}
	}

	public float GetDelayTime
	{
		get
		{
			return _delayTime;
		}
	}

	public List<Unit> SeekSurroundEnemyTrap()
	{
		List<Unit> enemies = new List<Unit>();
		if (Level.Instance.AttackRole == null)
		{
			return enemies;
		}
		if (Level.Instance.AttackRole.Troops == null)
		{
			return enemies;
		}
		HeroBase dropedHero = Level.Instance.AttackRole.Troops.dropedHero;
		List<Soldier> dropedSoldiers = Level.Instance.AttackRole.Troops.dropedSoldiers;
		// Distances are measured from the owning building's position, not from this unit's.
		Vector3 position = _trapBuilding.Position;
		if (dropedHero != null)
		{
			if (!dropedHero.IsDead())
			{
				if (dropedHero.GetIsActive())
				{
					Vector3 heroOffset = dropedHero.Position - position;
					// The test takes squared distance against _Radius squared: with radius 2, units
					// up to a distance of 2 count.
					if (heroOffset.sqrMagnitude <= _Radius * _Radius)
					{
						enemies.Add(dropedHero);
					}
				}
			}
		}
		foreach (Soldier soldier in dropedSoldiers)
		{
			if (soldier != null)
			{
				if (!soldier.IsDead())
				{
					if (soldier.GetIsActive())
					{
						Vector3 soldierOffset = soldier.Position - position;
						if (soldierOffset.sqrMagnitude <= _Radius * _Radius)
						{
							enemies.Add(soldier);
						}
					}
				}
			}
		}
		// Pairwise swaps sort the list by ascending squared distance, so offsets of 9, 1 and 4 end
		// up as 1, 4, 9.
		for (int i = 0; i < enemies.Count; i++)
		{
			for (int j = i + 1; j < enemies.Count; j++)
			{
				Vector3 offsetA = enemies[i].Position - position;
				Vector3 offsetB = enemies[j].Position - position;
				if (offsetA.sqrMagnitude > offsetB.sqrMagnitude)
				{
					Unit swap = enemies[i];
					enemies[i] = enemies[j];
					enemies[j] = swap;
				}
			}
		}
		// Only the nearest _AoeLimit units are kept: five found with a limit of 3 drops the two
		// farthest.
		if (enemies.Count > _AoeLimit)
		{
			enemies.RemoveRange(_AoeLimit, enemies.Count - _AoeLimit);
		}
		return enemies;
	}

	/// <summary>
	/// Reports the owning building's destroyed state, not this unit's own health.
	/// </summary>
	public bool IsDeadTower()
	{
		return _trapBuilding.IsDestroyed();
	}

	public BuildingBase GetBuildingTrap
	{
		get
		{
			return _trapBuilding;
		}
	}

	/// <summary>
	/// The soldierType given at construction, also cast to a BuildingType to choose the animation
	/// resource.
	/// </summary>
	private int _TrapType;

	public BuildingBase _trapBuilding;

	private ControllerTrap _controllerTrap;

	private float _delayTime;
}
