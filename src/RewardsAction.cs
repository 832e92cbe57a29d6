/*
 * A one-shot reward step: the first Run records the configured reward in the EventState singleton,
 * then marks the action finished. Only Exp and Equipment change any state; the other reward types
 * just finish. The write-only setters must be called before Run.
 */
using UnityEngine;

public class RewardsAction : ActionBase {
	AutoGenerate.Type.RewardType RewardActionType;
	AutoGenerate.Type.EquipName EquipmentName;
	int RewardNumber;
	public AutoGenerate.Type.RewardType SetRewardActionType{
		set{
			RewardActionType=value;
		}
	}
	public AutoGenerate.Type.EquipName SetEquipmentName{
		
		set{
			EquipmentName = value;
		}
	}
	public int SetRewardNumber{
		set{
			RewardNumber=value;
		}
	}
	public override void Run(){
		// ActionActivation sets IsActionActivation, so any later Run call does nothing.
		if (!IsActionActivation) {
			ActionActivation ();
		}
	}
	protected override void ActionActivation()
	{
		IsActionActivation = true;
		switch (RewardActionType) {
		case AutoGenerate.Type.RewardType.Exp:
			EventState.Instance.SetIsAddHeroExp=true;
			break;
		case AutoGenerate.Type.RewardType.Gold:
			break;
		case AutoGenerate.Type.RewardType.Energy:
			break;
		case AutoGenerate.Type.RewardType.Troops:
			break;
		case AutoGenerate.Type.RewardType.Crystal:
			break;
		case AutoGenerate.Type.RewardType.Equipment:
			EventState.Instance.SetIsGetEquipment=true;
			EventState.Instance.SetHaveEquipName=EquipmentName;
			break;
		}
		SetRunFinish = true;
	}
}
