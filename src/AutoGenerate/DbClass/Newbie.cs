/*
 * Declares row types for several configuration tables, each a set of public fields, and for most
 * of them a store that holds rows of that type. A store gets rows through AddDbData, which appends
 * in call order; GetDataList hands back the store's own list, and GeDbByKey walks it for the first
 * row whose key field equals the given object. None of these stores overrides GeDbByForeignKey, so
 * that call returns null from the base class. Integer keys compare through Int32.Equals(object),
 * so the key must be a boxed int for a match.
 */
using System.Collections.Generic;
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
	/// <summary>
	///总的活动
	/// </summary>
	public class db_Action : db_base
	{
		/// <summary>
		/// Key field that db_Action_manager.GeDbByKey compares against.
		/// </summary>
		public int ActionID;
		public int ActionType;
		public int StartNextAction;
		public int SaveActionID;
		public string TipTextID;
		public bool IsPause;
	}

	public class db_Action_manager : db_manager_base
	{
		/// <summary>
		/// readonly fixes only the reference; rows are still appended, and GetDataList exposes this
		/// same instance.
		/// </summary>
		readonly List<db_Action> _db_ActionList = new List<db_Action>();

		public override void AddDbData(db_base data)
		{
			// The as cast yields null for a row of another type, so a mismatched row is stored as
			// null instead of throwing, and a later GeDbByKey scan that reaches it throws
			// NullReferenceException.
			_db_ActionList.Add(data as db_Action);
		}
		
		public List<db_Action> GetDataList()
		{
			// Returns the live list, not a copy, so a caller's changes alter the store's contents.
			return _db_ActionList;
		}

		/// <summary>
		/// Linear scan for the first row whose ActionID matches. ActionID is an int, so
		/// GeDbByKey(5) finds ActionID 5, while GeDbByKey(5L) or a null key returns null.
		/// </summary>
		public override db_base GeDbByKey(object key)
		{
			foreach(db_Action data in _db_ActionList)
			{
				if(data.ActionID.Equals(key))
				{
					return data;
				}
			}
			// Also the result for an empty store.
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///计算系数
	/// </summary>
	public class db_Coef : db_base
	{
		/// <summary>
		/// Key field for db_Coef_manager lookups.
		/// </summary>
		public int ID;
		public float Wwin;
		public float Wdefeat;
		public float a;
		public float Uattack;
		public float Udefense;
		public float C1;
		public float C2;
	}

	public class db_Coef_manager : db_manager_base
	{
		readonly List<db_Coef> _db_CoefList = new List<db_Coef>();

		public override void AddDbData(db_base data)
		{
			// A non-db_Coef row is stored as null by the as cast.
			_db_CoefList.Add(data as db_Coef);
		}
		
		public List<db_Coef> GetDataList()
		{
			return _db_CoefList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_Coef data in _db_CoefList)
			{
				// Boxed int comparison; two rows with the same ID leave the later one unreachable
				// through this method.
				if(data.ID.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///对话
	/// </summary>
	public class db_DialogAction : db_base
	{
		public int ActionType;
		public DialogHeadType DialogHead;
		public AnchorPoint DialogHeadPostion;
		public TextBoxType DialogTextBoxType;
		public TextBoxSize DialogTextBoxSize;
		public AnchorPoint TextBoxPostion;
		public string[] DialogTextID;
		public string[] ShowHeads;
	}

	public class db_DialogAction_manager : db_manager_base
	{
		readonly List<db_DialogAction> _db_DialogActionList = new List<db_DialogAction>();

		public override void AddDbData(db_base data)
		{
			// Appends in call order; a row of another type becomes a null entry.
			_db_DialogActionList.Add(data as db_DialogAction);
		}
		
		public List<db_DialogAction> GetDataList()
		{
			return _db_DialogActionList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_DialogAction data in _db_DialogActionList)
			{
				// Keyed by ActionType rather than an id field, the same as db_InitTroops,
				// db_LoosenAction and db_NPCAction; the first row with that ActionType wins.
				if(data.ActionType.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///事件
	/// </summary>
	public class db_Event : db_base
	{
		public int EventID;
		public EventStartCondition EventStart;
		public string ConditionID;
		public int StartNextEvent;
		public int EventStartActionID;
	}

	public class db_Event_manager : db_manager_base
	{
		readonly List<db_Event> _db_EventList = new List<db_Event>();

		public override void AddDbData(db_base data)
		{
			// Rows keep the order in which AddDbData was called.
			_db_EventList.Add(data as db_Event);
		}
		
		public List<db_Event> GetDataList()
		{
			return _db_EventList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_Event data in _db_EventList)
			{
				// Matches on EventID; an empty store or an unmatched key returns null.
				if(data.EventID.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///初始化
	/// </summary>
	public class db_InitTroops : db_base
	{
		public int ActionType;
		public string[] TroopsType;
		public int[] TroopsLV;
		public int[] TroopsNumber;
		public HeroName HeroType;
		public int HeroLV;
		public int[] HeroSkillsNumber;
	}

	public class db_InitTroops_manager : db_manager_base
	{
		readonly List<db_InitTroops> _db_InitTroopsList = new List<db_InitTroops>();

		public override void AddDbData(db_base data)
		{
			_db_InitTroopsList.Add(data as db_InitTroops);
		}
		
		public List<db_InitTroops> GetDataList()
		{
			return _db_InitTroopsList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_InitTroops data in _db_InitTroopsList)
			{
				// Looked up by ActionType, so the key must be a boxed int.
				if(data.ActionType.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///扣分
	/// </summary>
	public class db_KFame : db_base
	{
		public int ID;
		public float PlayerFameForK;
		public float KFame;
	}

	public class db_KFame_manager : db_manager_base
	{
		readonly List<db_KFame> _db_KFameList = new List<db_KFame>();

		public override void AddDbData(db_base data)
		{
			// A mismatched row type is stored as null by the as cast.
			_db_KFameList.Add(data as db_KFame);
		}
		
		public List<db_KFame> GetDataList()
		{
			return _db_KFameList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_KFame data in _db_KFameList)
			{
				// Returns the first row whose ID matches, else null.
				if(data.ID.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///放开限制
	/// </summary>
	public class db_LoosenAction : db_base
	{
		public int ActionType;
		public GameRuningStateType GameRuningState;
		public FinishConditionType FinishCondition;
		public string[] ProhibitAction;
	}

	public class db_LoosenAction_manager : db_manager_base
	{
		readonly List<db_LoosenAction> _db_LoosenActionList = new List<db_LoosenAction>();

		public override void AddDbData(db_base data)
		{
			_db_LoosenActionList.Add(data as db_LoosenAction);
		}
		
		public List<db_LoosenAction> GetDataList()
		{
			return _db_LoosenActionList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_LoosenAction data in _db_LoosenActionList)
			{
				// Matches on ActionType; earlier duplicates take precedence.
				if(data.ActionType.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///掠夺系数
	/// </summary>
	public class db_LootCoef : db_base
	{
		public BuildingType BuildingType;
		public float PercentagePreserve;
		public int ResourceCeiling;
	}

	public class db_LootCoef_manager : db_manager_base
	{
		readonly List<db_LootCoef> _db_LootCoefList = new List<db_LootCoef>();

		public override void AddDbData(db_base data)
		{
			_db_LootCoefList.Add(data as db_LootCoef);
		}
		
		public List<db_LootCoef> GetDataList()
		{
			return _db_LootCoefList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_LootCoef data in _db_LootCoefList)
			{
				// Matches through the BuildingType value's own Equals(object); the first matching
				// row is returned.
				if(data.BuildingType.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///掠夺资源倍率
	/// </summary>
	public class db_LootMapMultiplier : db_base
	{
		public int ID;
		public int DiffBaseLV;
		public float Multiplier;
	}

	public class db_LootMapMultiplier_manager : db_manager_base
	{
		readonly List<db_LootMapMultiplier> _db_LootMapMultiplierList = new List<db_LootMapMultiplier>();

		public override void AddDbData(db_base data)
		{
			_db_LootMapMultiplierList.Add(data as db_LootMapMultiplier);
		}
		
		public List<db_LootMapMultiplier> GetDataList()
		{
			return _db_LootMapMultiplierList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_LootMapMultiplier data in _db_LootMapMultiplierList)
			{
				// ID comparison needs a boxed int key; a key of another numeric type never
				// matches.
				if(data.ID.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///匹配
	/// </summary>
	public class db_MatchPlayers : db_base
	{
		public int ID;
		public float FameAttacker;
		public float FameDelta;
	}

	public class db_MatchPlayers_manager : db_manager_base
	{
		readonly List<db_MatchPlayers> _db_MatchPlayersList = new List<db_MatchPlayers>();

		public override void AddDbData(db_base data)
		{
			_db_MatchPlayersList.Add(data as db_MatchPlayers);
		}
		
		public List<db_MatchPlayers> GetDataList()
		{
			return _db_MatchPlayersList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_MatchPlayers data in _db_MatchPlayersList)
			{
				// First row whose ID matches, or null.
				if(data.ID.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///匹配规则
	/// </summary>
	public class db_MatchRules : db_base
	{
		public int ID;
		public float AW_BaseFameInitial;
		public float AW_BaseFameDelta;
		public float AW_LeftThreshold;
		public float AW_RightThresholdCoef;
		public float AW_PlayerFameInitial;
		public float AW_PlayerFameDelta;
		public float AW_FameDecreaseCoef;
		public float AD_BaseFameInitial;
		public float AD_BaseDelta;
		public float AD_LeftThreshold;
		public float AD_RightThresholdCoef;
		public float AD_PlayerFameInitial;
		public float AD_PlayerFameDelta;
		public float FameDDefeatCoef;
		public float FameDWinCoef;
	}

	public class db_MatchRules_manager : db_manager_base
	{
		readonly List<db_MatchRules> _db_MatchRulesList = new List<db_MatchRules>();

		public override void AddDbData(db_base data)
		{
			_db_MatchRulesList.Add(data as db_MatchRules);
		}
		
		public List<db_MatchRules> GetDataList()
		{
			return _db_MatchRulesList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_MatchRules data in _db_MatchRulesList)
			{
				// Same linear ID scan as the other stores; the result is null when nothing
				// matches.
				if(data.ID.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///NPC
	/// </summary>
	public class db_NPCAction : db_base
	{
		public int ActionType;
		public TroopsStateType TroopsState;
		public TroopName NPCTroopName;
		public int TroopsNumber;
		public float[] TroopsPutPostion;
		public int TroopsPutVelocity;
		public bool AtOnceNext;
	}

	public class db_NPCAction_manager : db_manager_base
	{
		readonly List<db_NPCAction> _db_NPCActionList = new List<db_NPCAction>();

		public override void AddDbData(db_base data)
		{
			_db_NPCActionList.Add(data as db_NPCAction);
		}
		
		public List<db_NPCAction> GetDataList()
		{
			return _db_NPCActionList;
		}

		public override db_base GeDbByKey(object key)
		{
			foreach(db_NPCAction data in _db_NPCActionList)
			{
				// Keyed by ActionType; the key must be a boxed int of equal value.
				if(data.ActionType.Equals(key))
				{
					return data;
				}
			}
			return null;
		}
	}
}

namespace AutoGenerate.DbClass
{
	/// <summary>
	///操作
	/// </summary>
	public class db_OperationAction : db_base
	{
		/// <summary>
		/// ActionType here is the same kind of field that the other action row types use as their
		/// store key.
		/// </summary>
		public int ActionType;
		public GameRuningStateType GameRuningState;
		public TipButtonType TipButton;
		public ArrowType TipArrowType;
		public AnchorPoint TipArrowPostion;
		public bool IsContainCamera;
		public float[] CameraLookPostion;
		public float CameraSale;
		public float[] TipPostion;
		public CompleteConditionsType CompleteConditions;
		public int ConditionsNumber;
		public float[] BuildingCreatPos;
		public float DelayTimeNumber;
	}
}
