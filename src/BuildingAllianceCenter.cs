/*
 * Alliance-centre building. Its per-level stats come from AllianceCenterPropertyData keyed by
 * level, and its sprite, shadow scale and offsets come from AllianceCenterSizePropertyData keyed
 * by BuildingLevelNoneZero. ChangeAlliance, run on StartWork, keeps a pooled clan badge at
 * CenterPostion in step with the role's clan, and the Position setter and OnMove keep it there.
 * Each SubUpdate shows an ask-for-assist status hint while the building is unselected, the role is
 * in a clan and it can request donations; otherwise the hint is hidden.
 */
using AutoGenerate.Data;
using Navigation;
using System;

using UnityEngine;

class BuildingAllianceCenter : BuildingBase
{
	protected ItemClanInfo _itemClanInfo;
	/// <summary>
	/// Pooled status label, created on first ShowEmpty and then only shown or hidden.
	/// </summary>
	protected ItemLabel _emptyStatus;
	private bool _showStatus = false;

    public BuildingAllianceCenter(
		Role role, 
		TileMap tilemap, 
		Vector3 pos, 
		int buildingType, 
		int buildSize, 
		int blockSize) : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }
	/// <summary>
	/// 拥有大本营的等级
	/// </summary>
	public override int UpgradeRequireMainLevel
	{
		get
		{
			// BuildingLevel + 1 reads the next level's row, which holds the upgrade requirements;
			// this also holds for the gold and time getters.
			return CharacterDefineData.Instance.Manager.AllianceCenterPropertyData.GetPropertyByKeyName(BuildingLevel + 1).MainBuildingLv;
		}
	}
	/// <summary>
	/// 对应表格中InstanceID的最大值
	/// </summary>
	public override int LevelMax
	{
		get
		{
			// The maximum level is the number of rows, so levels are expected to run from 1 to
			// Count.
			return CharacterDefineData.Instance.Manager.AllianceCenterPropertyData.AllianceCenterPropertyList.Count;
		}
	}

	/// <summary>
	/// 当前等级所有生命
	/// </summary>
	protected override int GetHpMax
	{
		get
		{
			// Level 0 returns 0 instead of looking up a row for level 0.
			if (BuildingLevel == 0)
			{
				return 0;
			}
			return CharacterDefineData.Instance.Manager.AllianceCenterPropertyData.GetPropertyByKeyName(BuildingLevel).Hitpoints;
		}
	}

	/// <summary>
	/// 升级后的金钱
	/// </summary>
	public override int UpgradingCostGold
	{
		get
		{
			return CharacterDefineData.Instance.Manager.AllianceCenterPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostGold;
		}
	}

	/// <summary>
	/// 升级后的法力
	/// </summary>
	public override int UpgradingCostMana
	{
		get
		{
			// Upgrades here never cost mana.
			return 0;
		}
	}

    /// <summary>
	/// 升级时间
	/// </summary>
	public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.AllianceCenterPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime;
        }
    }

    /// <summary>
    /// 根据等级获取联盟中心等级属性
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
	public AutoGenerate.Data.AllianceCenterProperty GetPropertyData(int level)
	{
		return CharacterDefineData.Instance.Manager.AllianceCenterPropertyData.GetPropertyByKeyName(level);
	}

	/// <summary>
	/// 当前等级的经验值
	/// </summary>
	public override int EXP
	{
		get
		{
			// BuildingLevelNoneZero is used so a level-0 building still finds a row; the size
			// getters below use it too.
			return CharacterDefineData.Instance.Manager.AllianceCenterPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Exp;
		}
	}

	//对应表格的BuildingLevel
	public AutoGenerate.Data.AllianceCenterSizeProperty GetSizePropertyData(int level)
	{
		return CharacterDefineData.Instance.Manager.AllianceCenterSizePropertyData.GetPropertyByKeyName(level);
	}

	//缩放参数
	public override float ScaleX
	{
		get
		{
			return GetSizePropertyData(BuildingLevelNoneZero).ScaleX;
		}
	}
	public override float ScaleY
	{
		get
		{
			return GetSizePropertyData(BuildingLevelNoneZero).ScaleY;
		}
	}
	//影子的缩放
	public override float ShadowScaleX
	{
		get
		{
			return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleX;
		}
	}
	public override float ShadowScaleY
	{
		get
		{
			return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleY;
		}
	}
	//影子的位移
	public override float ShadowPosX
	{
		get
		{
			return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosX;
		}
	}
	public override float ShadowPosY
	{
		get
		{
			return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosY;
		}
	}
	public override float ShadowPosZ
	{
		get
		{
			return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosZ;
		}
	}

	//建筑位移
	public override float PosX
	{
		get
		{
			return GetSizePropertyData(BuildingLevelNoneZero).PosX;
		}
	}
	public override float PosY
	{
		get
		{
			return GetSizePropertyData(BuildingLevelNoneZero).PosY;
		}
	}
	public override float PosZ
	{
		get
		{
			return GetSizePropertyData(BuildingLevelNoneZero).PosZ;
		}
	}

	public override bool CanMove()
	{
		// A level-0 centre cannot be moved, and a centre can never be removed.
		return BuildingLevel > 0;
	}
	public override bool CanRemove()
	{
		return false;
	}

	public int GetMaxDonateCount(int level = -1)
	{
		// -1 means the current level.
		if (level == -1)
		{
			level = BuildingLevel;
		}
		return CharacterDefineData.Instance.Manager.AllianceCenterPropertyData.GetPropertyByKeyName(level).TroopCapacity;
	}

	public int CurrentDonateCount
	{
		get
		{
			// Read from Level.Instance.PlayerRole rather than from this building's _role.
			return Level.Instance.PlayerRole.ClanManager.CurrentDonateCount;
		}
	}

	/// <summary>
	/// 设置建筑的逻辑坐标，将建筑上的数值提示位置同步
	/// </summary>
	public override Vector3 Position
	{
		get
		{
			return base.Position;
		}
		set
		{
			//父类设置完了
			base.Position = value;
			// The badge follows the building after the base class has moved it.
			if (_itemClanInfo)
			{
				//大本营标识ui
				_itemClanInfo.transform.position = CenterPostion;
			}
		}
	}

	public override void OnMove(Vector3 trans)
	{
		//如果建筑已被毁坏则不处理
		if (IsDestroyed())
		{
			return;
		}
		//调用父类的位置，去处理位置
		base.OnMove(trans);
		// 处理父位置下挂载的UI位置
		if (_itemClanInfo)
		{
			_itemClanInfo.transform.position = CenterPostion;
		}
	}
	public override void StartWork()
	{
		base.StartWork();
		ChangeAlliance();
	}

	//在工作模式下，大本营被拆除下逻辑
	public override void Dismantle()
	{
		base.Dismantle();
		if (_itemClanInfo)
		{
			// The field is cleared here, so a later ChangeAlliance with a clan creates a new badge.
			ObjectPoolManager.Instance.RemoveObject("ui/AllianceInfo", _itemClanInfo.gameObject);
			_itemClanInfo = null;
		}
	}

	/// <summary>
	/// 处理大本营的形象更新
	/// </summary>
	public void ChangeAlliance()
	{
		// With a clan, the badge is created once and its position, icon and name refreshed on
		// every call; without a clan it goes back to the pool.
		if (_role.ClanManager.HasClan())
		{
			if (_itemClanInfo == null)
			{
				GameObject go = ObjectPoolManager.Instance.CreateObject("ui/AllianceInfo");
				_itemClanInfo = go.GetComponentInChildren<ItemClanInfo>();
				Level.Instance.AttachGameUI(_itemClanInfo.transform);
				go.transform.localScale = Vector3.one;
			}
			_itemClanInfo.transform.position = CenterPostion;
			_itemClanInfo.clanIcon.spriteName = _role.ClanManager.ClanIconSpriteName;
			_itemClanInfo.clanName.text = _role.ClanManager.ClanName;

		}
		else
		{
			if (_itemClanInfo != null)
			{
				ObjectPoolManager.Instance.RemoveObject("ui/AllianceInfo", _itemClanInfo.gameObject);
				_itemClanInfo = null;
			}

		}
	}

	/// <summary>
	/// 大本营上建筑信息的展示
	/// </summary>
	/// <param name="bShow"></param>
	public override void ShowBuildingInfo(bool bShow)
	{
		base.ShowBuildingInfo(bShow);

        if (_itemClanInfo == null)
		{
			return;
		}
		// Hiding clears only the clan name text; the badge and its icon stay.
		if (bShow)
		{
			_itemClanInfo.clanName.text = _role.ClanManager.ClanName;
		}
		else
		{
			_itemClanInfo.clanName.text = string.Empty;
		}
	}

	protected override void SubUpdate()
	{
		base.SubUpdate();
		// Being selected hides the status, even when a donation request is possible.
		if (!_isSelected && _role.ClanManager.HasClan() && _role.ClanManager.CanRequestDonate())
		{
			ShowEmpty();
		}
		else
		{
			HideEmpty();
		}
	}

	private void ShowEmpty()
	{
		if (_topHintManager == null)
		{
			return;
		}
		if (_emptyStatus == null)
		{
			// The first call creates, fills, registers and shows the label; later calls only
			// reshow it when it is inactive.
			GameObject go = ObjectPoolManager.Instance.CreateObject("ui/FullStatus");
			Level.Instance.AttachGameUI(go.transform);
			_emptyStatus = go.GetComponentInChildren<ItemLabel>();
			_emptyStatus.FillData(Localization.instance.Get("STATU_ASK_FOR_ASSIST"));
			_topHintManager.Add(go, TopHintType.BuildingStatus, 4f);
			_topHintManager.Sort();
			_topHintManager.Show(TopHintType.BuildingStatus);
			_topHintManager.RePosition();
			_emptyStatus.transform.localScale = Vector3.one;
		}
		else
		{
			if (_emptyStatus && !_emptyStatus.gameObject.activeSelf)
			{
				_topHintManager.Show(TopHintType.BuildingStatus);
				_topHintManager.RePosition();
			}
		}
	}

	private void HideEmpty()
	{
		// Hides the label only and leaves it registered, so ShowEmpty can show it again without
		// creating a new one.
		if (_emptyStatus && _emptyStatus.gameObject.activeSelf)
		{
			_topHintManager.Hide(TopHintType.BuildingStatus);
		}
	}
}
