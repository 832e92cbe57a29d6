using System;

namespace AutoGenerate.DbClass
{
	/// <summary>
	/// A quest target keyed by an int Id, which commonQuest Targets point to. TargetNum is the
	/// count required.
	/// </summary>
	public class db_commonQuestTarget_define:db_base
	{

		
		/// <summary>
		/// 目标ID Id
		/// </summary>

		public int Id;
		
		/// <summary>
		/// 目标达成关联事件
		/// </summary>

		public AutoGenerate.Type.QuestTriggerType QuestTriggerType;
		
		/// <summary>
		/// Params：[Targer][TargetNums]
		/// </summary>

		public string Target;
		
		/// <summary>
		/// TargetNums
		/// </summary>

		public int TargetNum;
		public db_commonQuestTarget_define()
		{
		}
		}
}
