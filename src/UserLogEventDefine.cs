/*
 * Names user-log events as string fields, grouped by area: buildings, hiring and speed-ups, PvP,
 * network errors, PvE, items, alliances, store, heroes, tutorial, player level, fame, login, skill
 * recharge and unit upgrades. They are static but neither const nor readonly, so any code can
 * reassign them at runtime, and they cannot serve as switch case labels.
 */
using AutoGenerate.Type;

public class UserLogEventDefine
{
	/// <summary>
	/// Each value is the field name in mixed case with its underscores kept, for example
	/// BASE_UPGRADE gives "Base_Upgrade"; the exceptions are noted below.
	/// </summary>
	public static string BUILDING_UPGRADE = "Building_Upgrade";
	/// <summary>
	/// The value reads "Building_Creat", unlike the field name, so code comparing against it must
	/// use this exact string.
	/// </summary>
	public static string BUILDING_CREATE = "Building_Creat";
	
	public static string BASE_UPGRADE = "Base_Upgrade";
	
	public static string HIRED = "Hired";
	
	public static string SPEED_BUILDING = "Speed_Building";
	
	public static string SPEED_UNIT = "Speed_Unit";
	
	public static string PVP_SEARCH = "PVP_Search";
	
	public static string PVP_HERO_DEPLOY = "PVP_Hero_Deploy";
	
	public static string PVP_SKILL_USE = "PVP_Skill_Use";
	
	public static string PVP_RESULT = "PVP_Result";
	
	public static string PVP_UNIT_TYPE = "PVP_Unit_Type";
	
	public static string NET_ERROR = "Net_Error";

	public static string PVE_HERO_DEPLOY = "PVE_Hero_Deploy";

	public static string PVE_CLEAR_STAGE = "PVE_Clear_Stage";

	public static string PVE_FAIL_STAGE = "PVE_Fail_Stage";

	public static string ITEM_KEEP = "Item_Keep";

	public static string ITEM_SALE = "Item_Sale";

	public static string ITEM_BUY_SLOT = "Item_Buy_Slot";

	public static string ITEM_EQUIP = "Item_Equip";

	public static string ITEM_GAMBLE = "Item_Gamble";

	public static string ALLIANCE_NEW = "Alliance_New";

	public static string ALLIANCE_JOIN = "Alliance_Join";

	public static string ALLIANCE_LEAVE = "Alliance_Leave";

	public static string ALLIANCE_REINFORCE = "Alliance_Reinforce";

	public static string STORE_RESOURCE = "Store_Resource";

	public static string STORE_CRYSTAL = "Store_Crystal";

	public static string STORE_SHIELD = "Store_Shield";

	/// <summary>
	/// The value keeps "EXP" in capitals, unlike the mixed case of the other values.
	/// </summary>
	public static string STORE_EXP = "Store_EXP";
	
	public static string STORE_WORKER = "Store_Worker";

	public static string HERO_LEVELUP = "Hero_Levelup";

	public static string TUTORIAL_FINISH = "Tutorial_Finish";

	public static string TUTORIAL_START = "Tutorial_Start";

	/// <summary>
	/// The value spells "Fisrt" exactly as the field name does.
	/// </summary>
	public static string TUTORIAL_FISRT_FIGHT = "Tutorial_Fisrt_Fight";

	public static string TUTORIAL_DEFENCE_WIN = "Tutorial_Defence_Win";

	public static string TUTORIAL_BUILD_GOLDSTORAGE = "Tutorial_Build_GoldStorage";

	public static string TUTORIAL_BUILD_MANASTORAGE = "Tutorial_Build_ManaStorage";

	public static string TUTORIAL_BUILD_BARRACKS = "Tutorial_Build_Barracks";

	public static string TUTORIAL_UNIT_TRAINED = "Tutorial_Unit_Trained";

	public static string TUTORIAL_MT_HIRED = "Tutorial_MT_Hired";

	public static string TUTORIAL_MT_EQUIPED = "Tutorial_MT_Equiped";

	public static string TUTORIAL_SECOND_FIGHT = "Tutorial_Second_Fight";

	public static string TUTORIAL_NAME = "Tutorial_Name";

	public static string TUTORIAL_ACHIEVEMENT = "Tutorial_Achievement";

	/// <summary>
	/// The field name and the value both read "Activiton".
	/// </summary>
	public static string ACTIVITON = "Activiton";
	
	public static string PLAYER_LEVEL = "Player_Level";
	
	public static string FAME_CHANGE = "Fame_Change";
	
	public static string LOGIN = "Login";

	public static string SKILL_RECHARGE = "Skill_Recharge";

	//unit upgrade
	public static string FOOTMAN_UPGRADE = "Footman_Upgrade";
	/// <summary>
	/// These upgrade values share the Name_Upgrade pattern.
	/// </summary>
	public static string SNIPER_UPGRADE = "Sniper_Upgrade";
	public static string GREED_UPGRADE = "Greed_Upgrade";
	public static string GOLEM_UPGRADE = "Golem_Upgrade";
	public static string BOMB_UPGRADE = "Bomb_Upgrade";
	/// <summary>
	/// The value capitalises the C in "AirCraft", so case-sensitive matching needs this form.
	/// </summary>
	public static string AIRCRAFT_UPGRADE = "AirCraft_Upgrade";
	public static string TANK_UPGRADE = "Tank_Upgrade";
	public static string DRAGON_UPGRADE = "Dragon_Upgrade";
}
