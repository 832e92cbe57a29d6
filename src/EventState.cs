/*
 * Holds the tutorial and event flags that the game shares through one lazily created instance.
 * Most settings are a private field reached through a write-only Set property and a read-only Get
 * property. A few values are public fields, and two helpers handle the battle music and a
 * click-range check. Clear drops the instance, so the next Instance read starts over with every
 * field back at its initial value.
 */
using UnityEngine;

/// <summary>
/// Most flags start false. IsFristAttack, IsShowAttackHelp, isStartBuilding, IsShowTargetAim and
/// CardEventFinish start true, so a fresh instance created after Clear restores those defaults.
/// </summary>
public class EventState {
	
	/// <summary>
	/// Null until the first Instance read, and null again after Clear; volatile makes each read see
	/// the latest reference written.
	/// </summary>
	static volatile EventState _instance;
	
	//戰子旗標
	bool EventBuildingPauseBuild = false;
	/// <summary>
	/// Each Set/Get pair splits one field into a write-only and a read-only property: callers
	/// assign through SetX and read through GetX, and the pattern repeats for every flag below.
	/// </summary>
	public bool SetEventBuildingPauseBuild{
		set{
			EventBuildingPauseBuild = value;
		}
	}	
	public bool GetEventBuildingPauseBuild{
		get{
			return EventBuildingPauseBuild;
		}
	}	
	
	//停止AI建戰
	bool EventAIPause;
	public bool SetEventAIPause{
		set{
			EventAIPause = value;
		}
	}	
	public bool GetEventAIPause{
		get{
			return EventAIPause;
		}
	}
	//手動點擊造兵
	bool  isClickPause = false;
	/// <summary>
	/// Both times are stored exactly as given; this class never counts them down or compares them,
	/// so their unit and meaning come from the callers.
	/// </summary>
	float isClickPauseTime = 0.0f;
	float isThrowPauseTime = 0.0f;
	public bool SetisClickPause{
		set{
			isClickPause = value;
		}
	}
	public bool GetisClickPause{
		get{
			return isClickPause;
		}
	}
	public float SetisClickPauseTime{
		set{
			isClickPauseTime = value;
		}
	}
	public float GetisClickPauseTime{
		get{
			return isClickPauseTime;
		}
	}
	//手動點擊造兵  丟兵時間
	public float SetisThrowPauseTime{
		set{
			isThrowPauseTime = value;
		}
	}
	public float GetisThrowPauseTime{
		get{
			return isThrowPauseTime;
		}
	}
	
	//AI暫停建造持續時間
	bool AIAddPauseTime = false;
	float EventAIPauseTime = 0.0f;
	/// <summary>
	/// AIAddPauseTime and EventAIPauseTime are independent; setting one never changes the other.
	/// </summary>
	public bool SetAIAddPauseTime{
		set{
			AIAddPauseTime = value;
		}
	}	
	public bool GetAIAddPauseTime{
		get{
			return AIAddPauseTime;
		}
	}
	public float SetEventAIPauseTime{
		set{
			EventAIPauseTime = value;
		}
	}	
	public float GetEventAIPauseTime{
		get{
			return EventAIPauseTime;
		}
	}
	
	//暫停高塔丟兵
	float TowerPauseTimeWait = 0.0f;
	public float SetTowerPauseTimeWait{
		set{
			TowerPauseTimeWait = value;
		}
	}
	public float GetTowerPauseTimeWait{
		get{
			return TowerPauseTimeWait;
		}
	}
	
	//取得裝備事件
	bool IsGetEquipment = false;
	public bool SetIsGetEquipment{
		set{
			IsGetEquipment = value;
		}
	}	
	public bool GetIsGetEquipment{
		get{
			return IsGetEquipment;
		}
	}
	//所指定的移動速度裝備
	AutoGenerate.Type.EquipName HaveEquipName = AutoGenerate.Type.EquipName.accurate_watch;
	public AutoGenerate.Type.EquipName SetHaveEquipName{
		set{
			HaveEquipName = value;
		}
	}	
	public AutoGenerate.Type.EquipName GetHaveEquipName{
		get{
			return HaveEquipName;
		}
	}
	
	//控制建築物能否放置於指定點
	bool IsControlBuildingCreatPos = false;
	public bool SetIsControlBuildingCreatPos{
		set{
			IsControlBuildingCreatPos = value;
		}
	}
	public bool GetIsControlBuildingCreatPos{
		get{
			return IsControlBuildingCreatPos;
		}
	}
	//建築物能放置的位置
	Vector3 BuildingCreatPos = Vector3.zero;
	public Vector3 SetBuildingCreatPos{
		set{
			BuildingCreatPos = value;
		}
	}	
	public Vector3 GetBuildingCreatPos{
		get{
			return BuildingCreatPos;
		}
	}
	
	//暫停部隊更替
	bool NotRemoveTroops = false;
	public bool SetNotRemoveTroops{
		set{
			NotRemoveTroops = value;
		}
	}	
	public bool GetNotRemoveTroops{
		get{
			return NotRemoveTroops;
		}
	}
	
	//暫停所有製造兵完成flag
	bool NotFinishMakeTroops = false;	
	public bool SetNotFinishMakeTroops{
		set{
			NotFinishMakeTroops = value;
		}
	}
	public bool GetNotFinishMakeTroops{
		get{
			return NotFinishMakeTroops;
		}
	}
	
	//暫停製造步兵
	bool NotMakeFootMan = false;	
	public bool SetNotMakeFootMan{
		set{
			NotMakeFootMan = value;
		}
	}
	public bool GetNotMakeFootMan{
		get{
			return NotMakeFootMan;
		}
	}
	
	//指定可以使用的按鈕
	AutoGenerate.Type.TipButtonType NowTipButtonType = AutoGenerate.Type.TipButtonType.nullButton ;
	public AutoGenerate.Type.TipButtonType SetNowTipButtonType{
		set{
			NowTipButtonType = value;
		}
	}
	public AutoGenerate.Type.TipButtonType GetNowTipButtonType{
		get{
			return NowTipButtonType;
		}
	}
	
	//隱藏TipText 所有文字秀出
	bool _hideTipText = false;
	public bool SetHideTipText{
		set{
			_hideTipText = value;
		}
	}
	public bool GetHideTipText{
		get{
			return _hideTipText;
		}
	}
	
	/// <summary>
	/// With true, starts the "bg_fight" clip on the bg channel without stopping anything. With
	/// false, stops "bg_fight", then starts "bg_main" on bg and "sfx_ambient_all" on envm.
	/// </summary>
	public void EventPlayAttackMusic(bool isPlay)
	{
		if(isPlay)
		{
			AudioManager.Instance.PlayClip("bg_fight", AudioManager.AudioType.bg, true, false);
		}else{
			AudioManager.Instance.StopClip("bg_fight");
			AudioManager.Instance.PlayClip("bg_main", AudioManager.AudioType.bg, true, false);
			AudioManager.Instance.PlayClip("sfx_ambient_all", AudioManager.AudioType.envm, true, false);
		}
	}
	
	//紫晶礦事件取出部隊
	public bool SeleteBuildingManaMineGet = false;
	public bool SetSeleteBuildingManaMineGet{
		set{
			SeleteBuildingManaMineGet = value;
		}
	}	
	public bool GetSeleteBuildingManaMineGet{
		get{
			return SeleteBuildingManaMineGet;
		}
	}
	
	//指定點擊放兵位置
	bool IsAppointClickPos = false;
	public bool SetIsAppointClickPos{
		set{
			IsAppointClickPos = value;
		}
	}	
	public bool GetIsAppointClickPos{
		get{
			return IsAppointClickPos;
		}
	}
	
	//教學事件丟英雄攻打兵營按鈕
	bool isEventDropHero = false;
	bool isEventDropHeroFinish =false;
	public bool SetisEventDropHero{
		set{
			isEventDropHero = value;
		}
	}
	public bool GetisEventDropHero{
		get{
			return isEventDropHero;
		}
	}
	public bool SetisEventDropHeroFinish{
		set{
			isEventDropHeroFinish = value;
		}
	}
	public bool GetisEventDropHeroFinish{
		get{
			return isEventDropHeroFinish;
		}
	}		
	
	//判斷是否點擊指定位置範圍
	public float ControlClickRange = 0.0f;
	public Vector3 ControlClickPos = Vector3.zero;
	/// <summary>
	/// Compares squared distances, so no square root is taken, and a click exactly on the edge
	/// counts as inside. Example: ClickPos (3,4,0), ControlClickPos zero and range 5 give 25 &gt;
	/// 25, which is false, so the method returns true. A range of 0 accepts only the exact point,
	/// and a negative range acts like its absolute value.
	/// </summary>
	public bool EventClickRange(){
	   	if( (OperationAction.ClickPos - ControlClickPos ).sqrMagnitude > ControlClickRange * ControlClickRange ){
			return false;
		}
		return true;
	} 		
	
	//鬆開兵種事件
	bool IsLoosen = false;
	public bool SetIsLoosen{
		set{
			IsLoosen = value;
		}
	}
	public bool GetIsLoosen{
		get{
			return IsLoosen;
		}
	}
	
	//引導第一次取得Info物品資訊
	bool IsLoadTeachingAttackInfo = false;
	public bool SetIsLoadTeachingAttackInfo{
		set{
			IsLoadTeachingAttackInfo = value;
		}
	}
	public bool GetIsLoadTeachingAttackInfo{
		get{
			return IsLoadTeachingAttackInfo;
		}
	}
	
	//取得Info物品頁面
	bool IsGetEquipmentView = false;
	public bool SetIsGetEquipmentView{
		set{
			IsGetEquipmentView = value;
		}
	}
	public bool GetIsGetEquipmentView{
		get{
			return IsGetEquipmentView;
		}
	}
		
	//是否為第一次執行攻擊
	bool IsFristAttack = true;
	public bool SetIsFristAttack{
		set{
			IsFristAttack = value;
		}
	}
	public bool GetIsFristAttack{
		get{
			return IsFristAttack;
		}
	}	
		
	//是否顯示第一次攻擊說明
	bool IsShowAttackHelp = true;
	public bool SetIsShowAttackHelp{
		set{
			IsShowAttackHelp = value;
		}
	}
	public bool GetIsShowAttackHelp{
		get{
			return IsShowAttackHelp;
		}
	}	
	
	//開始建戰事件
	bool isStartBuilding = true;
	public bool SetisStartBuilding{
		set{
			isStartBuilding = value;
		}
	}
	public bool GetisStartBuilding{
		get{
			return isStartBuilding;
		}
	}
	
	/// <summary>
	/// Public fields without accessors, all false on a fresh instance; nothing in this class reads
	/// them.
	/// </summary>
	public bool IsGoldStorageFinish = false;
	public bool IsManaStorageFinish = false;
	public bool IsBarracksFinish = false;
	public bool IsHiredMTFinish = false;
	
	//新手引導，指定不顯示浮游箭頭
	bool IsNotShowArrow = false;
	public bool SetIsNotShowArrow{
		set{
			IsNotShowArrow = value;
		}
	}
	public bool GetIsNotShowArrow{
		get{
			return IsNotShowArrow;
		}
	}
		
	//新手引導，丟兵到軍營
	bool IsDropTroops = false;
	public bool SetIsDropTroops{
		set{
			IsDropTroops = value;
		}
	}
	public bool GetIsDropTroops{
		get{
			return IsDropTroops;
		}
	}	
		
	//新手引導，存在事件商人
	bool IsEventStore = false;
	public bool SetIsEventStore{
		set{
			IsEventStore = value;
		}
	}
	public bool GetIsEventStore{
		get{
			return IsEventStore;
		}
	}	
	
	/// <summary>
	/// Starts as none, and ArrowPostion below starts at LeftTop; both are plain public fields.
	/// </summary>
	public AutoGenerate.Type.ArrowType TipArrowType = AutoGenerate.Type.ArrowType.none;
	
	public AutoGenerate.Type.AnchorPoint ArrowPostion = AutoGenerate.Type.AnchorPoint.LeftTop;
	
	//新手引導，是否顯示目標物
	bool IsShowTargetAim = true;
	public bool SetIsShowTargetAim{
		set{
			IsShowTargetAim = value;
		}
	}
	public bool GetIsShowTargetAim{
		get{
			return IsShowTargetAim;
		}
	}	
	
	//新手引導，判斷對話中
	bool IsEventDialoging = false;
	public bool SetIsEventDialoging{
		set{
			IsEventDialoging = value;
		}
	}
	public bool GetIsEventDialoging{
		get{
			return IsEventDialoging;
		}
	}
	
	//新手引導，wifi頁面
	bool IsMessageBoxPop = false;
	public bool SetIsMessageBoxPop{
		set{
			IsMessageBoxPop = value;
		}
	}
	public bool GetIsMessageBoxPop{
		get{
			return IsMessageBoxPop;
		}
	}
	
	//新手引導，擊殺立刻增加英雄經驗
	bool IsAddHeroExp = false;
	public bool SetIsAddHeroExp{
		set{
			IsAddHeroExp = value;
		}
	}
	public bool GetIsAddHeroExp{
		get{
			return IsAddHeroExp;
		}
	}	
	
	
	//CardS教學
	bool CardEventFinish = true;
	public bool SetCardEventFinish{
		set{
			CardEventFinish = value;
		}
	}
	public bool GetCardEventFinish{
		get{
			return CardEventFinish;
		}
	}		
	
	//法師台設置
	bool EventHeroLevelUp = false;
	public bool SetEventHeroLevelUp{
		set{
			EventHeroLevelUp = value;
		}
	}
	public bool GetEventHeroLevelUp{
		get{
			return EventHeroLevelUp;
		}
	}	
	
	
	
	#region Singleton Constructor
	/// <summary>
	/// Private constructor, so outside code can reach the shared object only through Instance.
	/// </summary>
	EventState(){}
	
	/// <summary>
	/// Creates the object on the first read and returns that same object until Clear is called.
	/// </summary>
	public static EventState Instance {
		get {
			if(_instance==null){
				_instance = new EventState();
			}
			
		  	return _instance;
		}
	}
	
	/// <summary>
	/// Later Instance reads build a new object with every flag, time, position and enum reset.
	/// References to the old object held elsewhere keep its values.
	/// </summary>
	public static void Clear()
	{
		_instance = null;
	}
	#endregion		
}
