using System;

namespace AutoGenerate.Type
{
	/// <summary>
	/// 目标类型
	/// </summary> 
	public enum TargetType : int
	{
		/// <summary>
		/// 空中
		/// </summary>
		Air = 1,
		/// <summary>
		/// 地面
		/// </summary>
		Ground = 2,
		/// <summary>
		/// 地面和空中
		/// </summary>
		Both = 3,
		}
	/// <summary>
	/// Values start at 1, so a zero read from a table matches no size and should be treated as
	/// unset.
	/// </summary>
	public enum TextBoxSize : int
	{
		/// <summary>
		/// Big, Mid and Small run 1 to 3 in that order; a table that stores the number keeps its
		/// meaning only while these values stay fixed.
		/// </summary>
		Big = 1,
		Mid = 2,
		Small = 3,
		}
	/// <summary>
	/// Box1 to Box3 are numbered 1 to 3 with no zero member, so default(TextBoxType) is not a named
	/// value.
	/// </summary>
	public enum TextBoxType : int
	{
		Box1 = 1,
		Box2 = 2,
		Box3 = 3,
		}
	/// <summary>
	/// TextID numbers run 1 to 22 without gaps; any table keyed by these numbers breaks if a member
	/// is inserted or renumbered instead of appended.
	/// </summary>
	public enum  TextID : int
	{
		/// <summary>
		/// 作战室
		/// </summary>
		BASE = 1,
		/// <summary>
		/// 研究所
		/// </summary>
		RESEARCH = 2,
		/// <summary>
		/// 联盟
		/// </summary>
		ALLIANCE = 3,
		/// <summary>
		/// 金矿
		/// </summary>
		GOLDMINE = 4,
		/// <summary>
		/// 抽水机
		/// </summary>
		GENERATOR = 5,
		/// <summary>
		/// 金库
		/// </summary>
		VAULT = 6,
		/// <summary>
		/// 能源罐
		/// </summary>
		ENERGYCELL = 7,
		/// <summary>
		/// 兵营
		/// </summary>
		BARRACKS = 8,
		/// <summary>
		/// 军队营地
		/// </summary>
		CAMP = 9,
		/// <summary>
		/// 祭坛
		/// </summary>
		SHRINE = 10,
		/// <summary>
		/// 防护墙
		/// </summary>
		WALL = 11,
		/// <summary>
		/// 攻城塔
		/// </summary>
		TOWER1 = 12,
		/// <summary>
		/// 加农炮
		/// </summary>
		TOWER2 = 13,
		/// <summary>
		/// 狙击塔
		/// </summary>
		TOWER3 = 14,
		/// <summary>
		/// 箭塔
		/// </summary>
		TOWER4 = 15,
		/// <summary>
		/// 烈焰喷火器
		/// </summary>
		TOWER5 = 16,
		/// <summary>
		/// 冰塔
		/// </summary>
		TOWER6 = 17,
		/// <summary>
		/// 闪电塔
		/// </summary>
		TOWER7 = 18,
		/// <summary>
		/// 底层陷阱
		/// </summary>
		TRAP = 19,
		/// <summary>
		/// 狂轰陷阱
		/// </summary>
		HEAVYTRAP = 20,
		/// <summary>
		/// 空中钢铁矿
		/// </summary>
		WORKERSHACK = 21,
		
		/// <summary>
		/// LUCKYHOUSE is the last and highest value, 22, and new members should take 23 and up so
		/// stored ids keep their meaning.
		/// </summary>
		LUCKYHOUSE = 22,
	}
	/// <summary>
	/// Only two entries exist; nullBuilding is 1, not 0, so default(TipBuildingType) is outside the
	/// named range.
	/// </summary>
	public enum TipBuildingType : int
	{
		/// <summary>
		/// 用于学习按钮操作：空
		/// </summary>
		nullBuilding = 1,
		/// <summary>
		/// 用于学习按钮操作：攻城塔
		/// </summary>
		Tower1 = 2,

		}
	/// <summary>
	/// Values are fixed from 1 to 111 and are matched by number, so removing or reordering members
	/// changes which button a stored tip points at.
	/// </summary>
	public enum TipButtonType : int
	{
		/// <summary>
		/// 打开市场界面
		/// </summary>
		BtnShop = 1,
		/// <summary>
		/// 打开防御建筑界面
		/// </summary>
		BtnDef = 2,
		/// <summary>
		/// 打开资源建筑界面
		/// </summary>
		BtnRes = 3,
		/// <summary>
		/// 打开战争指挥室界面
		/// </summary>
		BtnArmy = 4,
		/// <summary>
		/// 点击研究按钮
		/// </summary>
		BtnTower1 = 5,
		/// <summary>
		/// 随意界面的按钮，一般用于关闭界面
		/// </summary>
		BtnOK = 6,
		/// <summary>
		/// 加速按钮
		/// </summary>
		BtnSpeed = 7,
		/// <summary>
		/// 界面上的升级按钮
		/// </summary>
		BtnUpgrade = 8,
		/// <summary>
		/// 点击军队营地
		/// </summary>
		BtnCamp = 9,
		/// <summary>
		/// 点击进攻界面
		/// </summary>
		BtnAtk = 10,
		/// <summary>
		/// 金矿
		/// </summary>
		BtnGoldMine = 11,
		/// <summary>
		/// 收获按钮
		/// </summary>
		BtnCollect = 12,
		/// <summary>
		/// 点击金库
		/// </summary>
		BtnGoldStorage = 13,
		/// <summary>
		/// 点击抽水机
		/// </summary>
		BtnEnergy = 14,
		/// <summary>
		/// 添加工人
		/// </summary>
		BtnAddWorker = 15,
		/// <summary>
		/// 能源贮存仓
		/// </summary>
		BtnEnergyStorage = 16,
		/// <summary>
		/// 进入兵营界面
		/// </summary>
		BtnBarracks = 17,
		/// <summary>
		/// 训练按钮
		/// </summary>
		BtnTrain = 18,
		/// <summary>
		/// 战斗机
		/// </summary>
		BtnFighter = 19,
		/// <summary>
		/// 训练加速
		/// </summary>
		BtnTrainSpeed = 20,
		/// <summary>
		/// 祭坛
		/// </summary>
		BtnShrine = 21,
		/// <summary>
		/// 英雄按钮
		/// </summary>
		BtnHero = 22,
		/// <summary>
		/// 关闭界面
		/// </summary>
		BtnClose = 23,
		/// <summary>
		/// 刀盾兵增加按钮。
		/// </summary>
		BtnSwordMan = 24,
		/// <summary>
		/// 防御升级界面-建筑-攻城塔
		/// </summary>
		Building_Tower1 = 25,
		/// <summary>
		/// 等级1
		/// </summary>
		Level1 = 26,
		/// <summary>
		/// 等级2
		/// </summary>
		Level2 = 27,
		/// <summary>
		/// 攻城部落
		/// </summary>
		BtnUnit1 = 28,
		/// <summary>
		/// 攻城塔
		/// </summary>
		BtnSkill1 = 29,
		/// <summary>
		/// 炸弹
		/// </summary>
		BtnSkill2 = 30,
		/// <summary>
		/// 进入站斗英雄界面
		/// </summary>
		BtnBattleHero = 31,
		/// <summary>
		/// 点击英雄装备
		/// </summary>
		BtnEquip = 32,
		/// <summary>
		/// 出征按钮
		/// </summary>
		BtnHeroAtk = 33,
		/// <summary>
		/// 非修改类Pop界面关闭按钮
		/// </summary>
		BtnPopOK = 34,
		/// <summary>
		/// 空
		/// </summary>
		nullButton = 35,
		/// <summary>
		/// 对话界面继续按钮
		/// </summary>
		DialogButtonOk = 36,
		/// <summary>
		/// 物资背包按钮
		/// </summary>
		BtnInventory = 37,
		/// <summary>
		/// 系统设置按钮
		/// </summary>
		BtnSettings = 38,
		/// <summary>
		/// 消息按钮
		/// </summary>
		BtnMessages = 39,
		/// <summary>
		/// 清晰VIP加速按钮?
		/// </summary>
		BtnAddShield = 40,
		/// <summary>
		/// 金矿
		/// </summary>
		Building_GoldMine = 41,
		/// <summary>
		/// 投放军队提示
		/// </summary>
		TipDropTroops = 42,
		/// <summary>
		/// 投放工人
		/// </summary>
		BtnWorker = 43,
		/// <summary>
		/// 兵营界面中的建筑投放按钮
		/// </summary>
		Building_Barracks = 44,
		/// <summary>
		/// 进攻界面的投放全部按钮。
		/// </summary>
		BtnAll = 45,
		/// <summary>
		/// 进攻界面英雄投放界面的装备按钮。
		/// </summary>
		BtnEquipSlot1 = 46,
		/// <summary>
		/// 兵营界面中的"返回按钮"按钮
		/// </summary>
		BtnTrainBack = 47,
		/// <summary>
		/// 战斗界面中英雄详细信息的返回按钮。
		/// </summary>
		BtnHeroBack = 48,
		/// <summary>
		/// 战斗界面结束战斗按钮
		/// </summary>
		BtnEndBattle = 49,
		/// <summary>
		/// 金库
		/// </summary>
		Building_GoldStorage = 50,
		/// <summary>
		/// 能源池
		/// </summary>
		Building_Energy = 51,
		/// <summary>
		/// 作战室
		/// </summary>
		Building_Base = 52,
		/// <summary>
		/// 点击陷阱后，接触陷阱界面的按钮。
		/// </summary>
		ClickSurface = 53,
		/// <summary>
		/// 升级按钮
		/// </summary>
		ConfirmUpgrade = 54,
		/// <summary>
		/// 军队营地
		/// </summary>
		Building_Camp = 55,
		/// <summary>
		/// 宝石祭坛
		/// </summary>
		Building_Shrine = 56,
		/// <summary>
		/// 等其他界面的关闭按钮
		/// </summary>
		BtnLevelClose = 57,
		/// <summary>
		/// 搜索对方
		/// </summary>
		BtnSearchPlayer = 58,
		/// <summary>
		/// 查找对方
		/// </summary>
		BtnFindPlayer = 59,
		/// <summary>
		/// 进攻界面的撤销部分已经派出的部队
		/// </summary>
		BtnRemoveTroops = 60,
		/// <summary>
		/// 详细信息界面-返回按钮
		/// </summary>
		BtnHeroInfoReturn = 61,
		/// <summary>
		/// 英雄界面，技能按钮UI1
		/// </summary>
		BtnHeroSkillItem1 = 62,
		/// <summary>
		/// 英雄界面，技能按钮UI2
		/// </summary>
		BtnHeroSkillItem2 = 63,
		/// <summary>
		/// 放了道具后，提示界面的确认按钮
		/// </summary>
		BtnAddExp = 64,
		/// <summary>
		/// 英雄信息界面左上角返回按钮
		/// </summary>
		BtnHeroInfoBack = 65,
		/// <summary>
		/// 物资背包界面左上角返回按钮
		/// </summary>
		BtnInventoryBack = 66,
		/// <summary>
		/// 进攻界面，换一个对手按钮
		/// </summary>
		BtnNextPlayer = 67,
		/// <summary>
		/// 英雄详细信息-确认按钮
		/// </summary>
		BtnHeroInfoMenuBack = 68,
		/// <summary>
		/// 英雄详细信息-左上角返回按钮
		/// </summary>
		BtnHeroInfoMenuReturn = 69,
		/// <summary>
		/// 物资背包界面的返回按钮
		/// </summary>
		BtnInventoryReturn = 70,
		/// <summary>
		/// 英雄界面的返回按钮
		/// </summary>
		BtnHeroReturn = 71,
		/// <summary>
		/// 防守搭配界面中，箭塔的按钮。
		/// </summary>
		BtnTower4 = 72,
		/// <summary>
		/// 弓箭塔
		/// </summary>
		Building_Tower4 = 73,
		/// <summary>
		/// 能源贮存仓
		/// </summary>
		Building_EnergyStorage = 74,
		/// <summary>
		/// 进入英雄祭台英雄界面
		/// </summary>
		BtnShrineHero = 75,
		/// <summary>
		/// 普通攻城塔-攻击示意动画
		/// </summary>
		Attack_Tower1 = 76,
		/// <summary>
		/// 瓦片祭坛界下面的增加瓦片按钮
		/// </summary>
		BtnAddCrystal = 77,
		/// <summary>
		/// 切换到播放器详细界面
		/// </summary>
		BtnPlayer = 78,
		/// <summary>
		/// 切换到声望界面
		/// </summary>
		BtnFame = 79,
		/// <summary>
		/// 箭塔-攻击示意动画
		/// </summary>
		Attack_Tower4 = 80,
		/// <summary>
		/// 改名按钮
		/// </summary>
		BtnChangeName = 81,
		/// <summary>
		/// 打开大厅任务界面按钮
		/// </summary>
		BtnAchievement = 82,
		/// <summary>
		/// 登录按钮
		/// </summary>
		BtnLogin = 83,
		/// <summary>
		/// 新账号注册按钮
		/// </summary>
		BtnNewAccount = 84,
		/// <summary>
		/// 更改Email和Passwordd按钮
		/// </summary>
		BtnChange = 85,
		/// <summary>
		/// 账号界面关闭按钮（左上方X）
		/// </summary>
		BtnPlayerInfoClose = 86,
		/// <summary>
		/// 新账号注册、旧账号一键登录界面领取按钮
		/// </summary>
		BtnClaim = 87,
		/// <summary>
		/// 新名字输入框
		/// </summary>
		NewNameInput = 88,
		/// <summary>
		/// 账户设置界面邮箱输入栏
		/// </summary>
		EmailInput = 89,
		/// <summary>
		/// 账户设置界面密码输入栏
		/// </summary>
		PasswordInput = 90,
		/// <summary>
		/// 铁匠铺装备购买-购买按钮
		/// </summary>
		BtnGetEquipment = 91,
		/// <summary>
		/// 购买新英雄按钮
		/// </summary>
		BtnBuyHero = 92,
		/// <summary>
		/// 购买扩展按钮
		/// </summary>
		BtnBuyExpand = 93,
		/// <summary>
		/// 打开消息界面，系统按钮
		/// </summary>
		BtnNotice = 94,
		/// <summary>
		/// 英雄快速恢复关闭按钮
		/// </summary>
		BtnHeroRechargeClose = 95,
		/// <summary>
		/// 英雄快速恢复宝石增加按钮
		/// </summary>
		BtnHeroRechargePluse = 96,
		/// <summary>
		/// 英雄快速恢复宝石减少按钮
		/// </summary>
		BtnHeroRechargeMinus = 97,
		/// <summary>
		/// 英雄快速恢复扣宝石回血按钮
		/// </summary>
		BtnHeroRechargeSubmit = 98,
		/// <summary>
		/// 战斗界面旁加血按钮
		/// </summary>
		BtnAddHP = 99,
		/// <summary>
		/// 打开大厅任务界面按钮
		/// </summary>
		BtnQuest = 100,
		/// <summary>
		/// 关闭大厅任务界面
		/// </summary>
		BtnQuestMenuClose = 101,
		/// <summary>
		/// 任务每日任务界面
		/// </summary>
		BtnQuestMenuAchievement = 102,
		/// <summary>
		/// 任务限时任务界面
		/// </summary>
		BtnQuestMenuTimeQuest = 103,
		/// <summary>
		/// 任务新手任务
		/// </summary>
		BtnQuestMenuBaseGoTo = 104,
		/// <summary>
		/// 中键等级提升按钮
		/// </summary>
		BtnHeroLevelUpOK = 105,
		/// <summary>
		/// 添加玩家英雄生命
		/// </summary>
		BtnAddHeroHP = 106,
		/// <summary>
		/// 加农炮-攻击示意动画
		/// </summary>
		Attack_Tower2 = 107,
		/// <summary>
		/// 任务界面领取按钮
		/// </summary>
		BtnQuestReceive = 108,
		/// <summary>
		/// 任务提示确认领取按钮
		/// </summary>
		BtnQuestReceiveOK = 109,
		/// <summary>
		/// VIP充值按钮
		/// </summary>
		BtnVIP = 110,
		/// <summary>
		/// 乱斗单位
		/// </summary>
		BtnUnit2 = 111,
		}
	/// <summary>
	/// 宝石交换类型
	/// </summary> 
	public enum TokenExchangeType : int
	{
		/// <summary>
		/// 减少加速时间
		/// </summary>
		TokenExchangeTime = 1,
		/// <summary>
		/// 加经验类型
		/// </summary>
		TokenExchangeEXP = 2,
		/// <summary>
		/// 直接购买
		/// </summary>
		TokenExchangeResource = 3,
		}
	/// <summary>
	/// Triggers are numbered 1 to 14; BattleWinStar (2) and BattleWin (9) are separate kinds, so a
	/// quest counting stars and one counting wins must use different values.
	/// </summary>
	public enum TriggerType : int
	{
		/// <summary>
		/// 升级建筑
		/// </summary>
		UpgradeBuilding = 1,
		/// <summary>
		/// 战斗胜利
		/// </summary>
		BattleWinStar = 2,
		/// <summary>
		/// 清理障碍
		/// </summary>
		CleanObstacles = 3,
		/// <summary>
		/// 解锁
		/// </summary>
		Unlock = 4,
		/// <summary>
		/// 掠夺资源
		/// </summary>
		Loot = 5,
		/// <summary>
		/// 提升
		/// </summary>
		Gain = 6,
		/// <summary>
		/// 建造
		/// </summary>
		Build = 7,
		/// <summary>
		/// 拆除
		/// </summary>
		BringDown = 8,
		/// <summary>
		/// 战斗胜利次数
		/// </summary>
		BattleWin = 9,
		/// <summary>
		/// /提升英雄等级
		/// </summary>
		LevelUpHero = 10,
		/// <summary>
		/// 防守胜利
		/// </summary>
		DefendSuccessfully = 11,
		/// <summary>
		/// 捐献兵种
		/// </summary>
		Donate = 12,
		/// <summary>
		/// 分享
		/// </summary>
		SNS = 13,
		/// <summary>
		/// 解锁英雄
		/// </summary>
		UnlockHero = 14,
		}
	/// <summary>
	/// 兵种名字
	/// </summary> 
	public enum TroopName : int
	{
		/// <summary>
		/// 刀盾兵
		/// </summary>
		Footman = 1,
		/// <summary>
		/// 狙击兵
		/// </summary>
		Sniper = 2,
		/// <summary>
		/// 贪残兵
		/// </summary>
		Greed = 3,
		/// <summary>
		/// 魔像
		/// </summary>
		Golem = 4,
		/// <summary>
		/// 炸弹人
		/// </summary>
		Bomb = 5,
		/// <summary>
		/// 坦克
		/// </summary>
		Tank = 6,
		/// <summary>
		/// 战斗机
		/// </summary>
		AirCraft = 7,
		/// <summary>
		/// 龙
		/// </summary>
		Dragon = 8,
		/// <summary>
		/// 工兵
		/// </summary>
		Worker = 9,
		}
	/// <summary>
	/// Values start at 1, so an unset zero matches none of these troop states.
	/// </summary>
	public enum TroopsStateType : int
	{
		/// <summary>
		/// 训练部队
		/// </summary>
		Reinforce = 1,
		/// <summary>
		/// 进攻
		/// </summary>
		EnemyAttack = 2,
		/// <summary>
		/// 归队
		/// </summary>
		Withdraw = 3,
		/// <summary>
		/// 进攻结束
		/// </summary>
		AttackFinish = 4,
		}
	/// <summary>
	/// 单位大小
	/// </summary> 
	public enum UnitScale : int
	{
		/// <summary>
		/// Unlike the other tables here, UnitScale starts at 0, so default(UnitScale) is Small
		/// rather than an unnamed value.
		/// </summary>
		Small = 0,
		/// <summary>
		/// Middle is 1 and Large is 2; the three sizes run in ascending order, so comparing the
		/// numbers compares the sizes.
		/// </summary>
		Middle = 1,
		Large = 2,
		}
}
