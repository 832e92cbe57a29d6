/*
 * Turns a placed trap building into a BuildingDefenseBase whose visuals and stats come from a
 * separate BuildingTrapUnit and from per-level rows of the trap property table.
 * CreateSpriteAnimation builds the unit and hands it the block tile, and from then on the
 * animatedSprite property reads and writes through that unit. Stat properties look up the row
 * keyed by BuildingLevelNoneZero, and upgrade properties look up the row for the next level. After
 * a successful Build, the trap finds the sides where other traps of the role touch it and asks the
 * scene to build one more building of the same type on a side that is free.
 */
using System;
using System.Collections.Generic;
using Navigation;
using UnityEngine;

internal class BuildingTrap : BuildingDefenseBase
{
	public const float BeatBackVelocity = -0.1f;

	/// <summary>
	/// Stays null if CreateSpriteAnimation runs without a tile map; animatedSprite then reads null
	/// and ignores writes.
	/// </summary>
	protected BuildingTrapUnit _trapUnit;

	/// <summary>
	/// Sides on which other live traps of the role touch this one; refilled by InitWallNeighbour
	/// and turned into a bitmask by CreateWaitingTrap.
	/// </summary>
	private readonly List<NavPoly.NeighbourType> _neighbourTypes = new List<NavPoly.NeighbourType>();

	public BuildingTrap(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize) : base(role, tilemap, pos, buildingType, buildSize, blockSize)
	{
		DebugLog.Log("init BuildingTrap");
	}

	protected override void CreateSpriteAnimation()
	{
		var cellSize = Level.Instance.gameScene.sceneMap.buildCellSize;
		Transform root = _blockTile.Root;
		if (_tileMap != null)
		{
			_trapUnit = new BuildingTrapUnit(_role, _blockTile.Position, _blockSize, _blockSize, _buildingType, BuildingLevel, this);
			_trapUnit.Init(BuildingType);
			_trapUnit.SetVisiable(true, false);
			// AssignBuilding parents the unit under the block tile's root and sets its own sprite
			// scale, which the block below then replaces with 4.5 build cells per axis.
			_trapUnit.AssignBuilding(root, _blockTile);
		}
		if (animatedSprite != null)
		{
			animatedSprite.scale = new Vector3(4.5f * cellSize, 4.5f * cellSize);
			animatedSprite.color = ConfigManager.Instance.NowSceneColor;
			_initColor = animatedSprite.color;
		}
		PlayClip(BuidingAnimationState.Idle);
		// The sprite stays active only in Normal and Editor modes; any other mode deactivates it
		// and its children.
		if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Normal)
		{
			if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Editor)
			{
				animatedSprite.gameObject.SetActiveRecursively(false);
			}
		}
		if (_buildingTile != null && _buildingTile.GetPlat != null)
		{
			_buildingTile.ShowHideTile(false);
		}
	}

	protected override bool HasProtectTile()
	{
		return false;
	}

	public override tk2dAnimatedSprite animatedSprite
	{
		get
		{
			return (this._trapUnit != null) ? this._trapUnit.animatedSprite : null;
		}
		set
		{
			if (this._trapUnit != null)
			{
				this._trapUnit.animatedSprite = value;
			}
		}
	}

	public BuildingTrapUnit GetTrapUnit
	{
		get
		{
			return _trapUnit;
		}
	}

	/// <summary>
	/// Levels run from 1 up to the row count of the trap property list, so 10 rows give a maximum
	/// of 10.
	/// </summary>
	public override int LevelMax
	{
		get
		{
			return CharacterDefineData.Instance.Manager.TrapPropertyData.TrapPropertyList.Count;
		}
	}

	protected override int GetHpMax
	{
		get
		{
			return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Hitpoints;
		}
	}

	/// <summary>
	/// Upgrade values read the row for the next level: at level 3, gold, main-building level and
	/// time all come from row 4.
	/// </summary>
	public override int UpgradeRequireMainLevel
	{
		get
		{
			return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(BuildingLevel + 1).MainBuildingLv;
		}
	}

	public override int UpgradingCostGold
	{
		get
		{
			return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostGold;
		}
	}

	public override int UpgradingCostMana
	{
		get
		{
			return 0;
		}
	}

	public override int UpgradingTime
	{
		get
		{
			return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime;
		}
	}

	public AutoGenerate.Data.TrapProperty GetPropertyData(int level)
	{
		return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(level);
	}

	public override int EXP
	{
		get
		{
			DebugLog.LogError("none exp propertyData");
			return 0;
		}
	}

	public override float Dps
	{
		get
		{
			return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Damage;
		}
	}

	public override float ScaleX
	{
		get
		{
			return 0f;
		}
	}

	public override float ScaleY
	{
		get
		{
			return 0f;
		}
	}

	public override float ShadowScaleX
	{
		get
		{
			return 0f;
		}
	}

	public override float ShadowScaleY
	{
		get
		{
			return 0f;
		}
	}

	public override float ShadowPosX
	{
		get
		{
			return 0f;
		}
	}

	public override float ShadowPosY
	{
		get
		{
			return 0f;
		}
	}

	public override float ShadowPosZ
	{
		get
		{
			return 0f;
		}
	}

	public override float PosX
	{
		get
		{
			return 0f;
		}
	}

	public override float PosY
	{
		get
		{
			return 0f;
		}
	}

	public override float PosZ
	{
		get
		{
			return 0f;
		}
	}

	/// <summary>
	/// Clamps level into 1..LevelMax, so 0 reads level 1, like GetRange.
	/// </summary>
	public override float GetDps(int level)
	{
		int clampedLevel = level;
		if (clampedLevel == 0)
		{
			clampedLevel = 1;
		}
		if (clampedLevel > LevelMax)
		{
			clampedLevel = LevelMax;
		}
		return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(clampedLevel).Damage;
	}

	public override float Range
	{
		get
		{
			return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Range;
		}
	}

	/// <summary>
	/// As in GetDps, only exactly 0 is raised to 1: level 7 with LevelMax 5 reads row 5, while a
	/// negative level passes through unchanged.
	/// </summary>
	public override float GetRange(int level)
	{
		if (level == 0)
		{
			level = 1;
		}
		if (level > LevelMax)
		{
			level = LevelMax;
		}
		return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(level).Range;
	}

	public override AutoGenerate.Type.DamageType DamageType
	{
		get
		{
			return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).DamageType;
		}
	}

	public override AutoGenerate.Type.DamageType GetDamageType(int level)
	{
		int clampedLevel = level;
		if (clampedLevel == 0)
		{
			clampedLevel = 1;
		}
		if (clampedLevel > LevelMax)
		{
			clampedLevel = LevelMax;
		}
		return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(clampedLevel).DamageType;
	}

	public override AutoGenerate.Type.TargetType TargetType
	{
		get
		{
			return CharacterDefineData.Instance.Manager.TrapPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).TargetType;
		}
	}

	public override void Build()
	{
		base.Build();
		// The follow-up placement runs only once base.Build reports the building as created.
		if (!IsCreated())
		{
			return;
		}
		CreateWaitingTrap();
	}

	private void UpdateWallNeighbour()
	{
		InitWallNeighbour();
	}

	/// <summary>
	/// Clearing first stops repeated calls from piling up sides. Two traps touching on the same
	/// side each add an entry, so the count can exceed the number of distinct sides.
	/// </summary>
	private void InitWallNeighbour()
	{
		_neighbourTypes.Clear();
		List<BuildingBase> trapList = _role.trapList;
		NavPoly poly = Tile.GetPoly();
		foreach (BuildingBase buildingBase in trapList)
		{
			if (buildingBase != this)
			{
				if (!buildingBase.IsDestroyed())
				{
					if (buildingBase.Tile != null)
					{
						NavPoly otherPoly = buildingBase.Tile.GetPoly();
						NavPoly.NeighbourType neighbourType = poly.IsNeighbour(otherPoly);
						if (neighbourType != NavPoly.NeighbourType.Empty)
						{
							_neighbourTypes.Add(neighbourType);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Looks for a spot one whole poly away from this trap on a side that no neighbouring trap
	/// takes, then asks the scene to build there.
	/// </summary>
	private void CreateWaitingTrap()
	{
		NavPoly poly = Tile.GetPoly();
		UpdateWallNeighbour();
		Vector3 position = poly.Center;
		bool found = false;
		NavMesh navMesh = Level.Instance.gameScene.GetNavMesh();
		// Offsets are one full poly size: with CellSize 1, 2 rows and 3 columns, Top and Bottom
		// move 2 along z, and Left and Right move 3 along x.
		float height = poly.CellSize * poly.Row;
		float width = poly.CellSize * poly.Col;
		// With every bit set, all sides count as free when there are no neighbours. Each neighbour
		// clears the bit at its enum value, so a neighbour of value 2 makes side 2 be skipped
		// below.
		int freeSides = -1;
		int startSide = 2;
		if (_neighbourTypes.Count > 0)
		{
			using (List<NavPoly.NeighbourType>.Enumerator enumerator = _neighbourTypes.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					NavPoly.NeighbourType neighbourType = enumerator.Current;
					freeSides &= ~(1 << (int)neighbourType);
				}
			}
			// A single neighbour picks the start side from this table, two or more entries start
			// at 3, and no neighbours keep 2.
			if (_neighbourTypes.Count == 1)
			{
				switch (_neighbourTypes[0])
				{
				case NavPoly.NeighbourType.Left:
					startSide = 2;
					break;
				case NavPoly.NeighbourType.Right:
					startSide = 1;
					break;
				case NavPoly.NeighbourType.Top:
					startSide = 4;
					break;
				case NavPoly.NeighbourType.Bottom:
					startSide = 3;
					break;
				}
			}
			else
			{
				startSide = 3;
			}
		}
		// Side values 1 to 4 are probed in a cycle from startSide, each at most once; from 3 the
		// order is 3, 4, 1, 2. The loop stops at the first candidate the nav mesh accepts for this
		// poly's rows and columns, or after a full turn.
		int side = startSide;
		while (!found)
		{
			if ((freeSides & 1 << side) > 0)
			{
				position = GetContinuePosByNeighbour(poly, (NavPoly.NeighbourType)side, width, height);
				found = navMesh.IsValidBuildingField(position, poly.Row, poly.Col, Level.Instance.gameScene.BuildingFlag);
			}
			side++;
			if (side >= 5)
			{
				side = 1;
			}
			if (side == startSide)
			{
				break;
			}
		}
		// If no side was accepted, position holds the last candidate probed, or the poly centre if
		// no side bit was set, and it goes to BuildABuilding instead of BuildABuildingUnsafe.
		if (found)
		{
			Level.Instance.gameScene.BuildABuildingUnsafe(BuildingType, position);
		}
		else
		{
			Level.Instance.gameScene.BuildABuilding(BuildingType, position);
		}
	}

	/// <summary>
	/// Left and Right shift along x, and Top and Bottom along z with Top positive; any other value
	/// returns Vector3.zero, not an offset from the centre.
	/// </summary>
	private Vector3 GetContinuePosByNeighbour(NavPoly np, NavPoly.NeighbourType nt, float w, float h)
	{
		Vector3 position = Vector3.zero;
		switch (nt)
		{
		case NavPoly.NeighbourType.Left:
			position = np.Center + new Vector3(-w, 0f, 0f);
			break;
		case NavPoly.NeighbourType.Right:
			position = np.Center + new Vector3(w, 0f, 0f);
			break;
		case NavPoly.NeighbourType.Top:
			position = np.Center + new Vector3(0f, 0f, h);
			break;
		case NavPoly.NeighbourType.Bottom:
			position = np.Center + new Vector3(0f, 0f, -h);
			break;
		}
		return position;
	}
}
