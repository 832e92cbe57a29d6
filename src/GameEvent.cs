/*
 * Holds one event's ID, start settings, its actions in the order added, and a finish flag that
 * starts false.
 */
using System.Collections.Generic;

public class GameEvent{
		
		public int EventID;
		public string ConditionID;
		public int StartNextEvent;//開始直接執行下個事件
		public AutoGenerate.Type.EventStartCondition EventStart = AutoGenerate.Type.EventStartCondition.UNSET;
		
		System.Collections.Generic.List<ActionBase> ActionList = new List<ActionBase>();
		bool EventFinish = false;
		
		public void AddAction(ActionBase action ){
			ActionList.Add(action);
		}

		public List<ActionBase> GetActionList {
			get{return ActionList;}
		}
		
		public bool IsEventFinish{
			get{ return EventFinish;}
		}
		public bool SetIsEventFinish{
			set{ EventFinish = value;}
		}	
		
		/// <summary>
		/// Searches the list in order and returns the first action whose ActionID matches. With no
		/// match it returns a new ActionBase with SetRunFinish set to true instead of null.
		/// </summary>
		public ActionBase GetAction(int actionID)
		{
			for(int i = 0 ;i < ActionList.Count; i++ )
			{
				if(ActionList[i].ActionID == actionID)
				{
					return ActionList[i];
				}
			}
			return new ActionBase{SetRunFinish = true};
		}
}
