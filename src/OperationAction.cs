using UnityEngine;
using System.Collections.Generic;
using Type = AutoGenerate.Type;

public class OperationAction : ActionBase
{
	//===================== 上一步操作所需参数 =====================

	private bool ThrowTroopsPause = false;


	//===================== 操作步骤所需参数 =====================

	private AutoGenerate.Type.GameRuningStateType GameRuningState;							//菜单类型
	private AutoGenerate.Type.TipButtonType TipButton = Type.TipButtonType.nullButton;		//需要箭头的按钮
	
	private AutoGenerate.Type.ArrowType TipArrowType;										//需要箭头的按钮指向类型
	private AutoGenerate.Type.AnchorPoint ArrowPostion;										//需要箭头的按钮箭头位置

	private bool IsContainCamera = false;													//是否有相机移动
	
	private Vector3 CameraPostion;															//相机移动到,中心坐标
	private float CameraSale;																//相机移动到,缩放比例
	

	private Type.CompleteConditionsType CompleteConditions = Type.CompleteConditionsType.NoCondition;	//完成条件
	
	private int ConditionsNumber = 0;                                  //条件参数个数
	private float[] BuildingCreatPos;	                               //建筑创建点
	
	private float DelayTimeNumber = 0;                                //延时几秒
	
	private bool storeButtonRecovery = false;                          //是否将面板用按钮还原
	private bool TipButtonCollect = false;							   //是否开启收集按钮
	
	private Vector3 TipPostion;                                        //放兵指引点

	public static bool   isClick = false;							  //提示界面被点击

	private Vector3 ControlClickPos = Vector3.zero;                   //控制点击位置
	private float ControlClickRange = 0f;                             //控制点击范围
	private bool ConditionsFinish = true;                             //控制条件是否完成
	private float StartDelayTime = 0f;                                //控制开始时间
	public static Vector3 ClickPos = Vector3.zero;					  //点击位置

	private static BuildingBase TipBuilding;                          //提示建筑
	private BuildingBase AttackBuilding;                     		  //被攻击建筑
	private static Type.TipButtonType LastTipButtonType;              //上一个提示按钮类型
	private bool ActionIsTipBuilding = false;						  //本步骤提示建筑

	private static ItemButton itemButton = null;					  //控制ItemButton
	public static ItemButton GetItemButton {
		get {
			return itemButton;
		}
	}

	private ViewTrainingTroops view;                                  //控制 步兵训练界面
	private bool updataTipArrowPos = false;                           //更新提示箭头
	private bool updataBuildingFuncTool = false;                      //更新建筑功能工具  箭头
	private bool popFristNameActive = false;                          //是否弹出取名界面
	private bool upDataOnlyOnce = true;								  //加速时只进行一次 储存按钮的捡拾 
	private int upDataOnlyOnceIndex = 2;								

	private bool OperationFinish = false;                             //当前步骤完成

	private GameObject RangeObject;                                   //点击范围显示对象


	public AutoGenerate.Type.CompleteConditionsType SetCompleteConditions
	{
		set { 
			CompleteConditions = value; 
		}
	} 
	public AutoGenerate.Type.CompleteConditionsType GetCompleteConditions
	{
		get
		{
			return CompleteConditions;
		}
	} 
	public int SetConditionsNumber
	{
		set { 
			ConditionsNumber = value; 
		}
	} 
	
	public bool SetIsContainCamera
	{
		set { 
			IsContainCamera = value; 
		}
	} 
	
	public Vector3 SetCameraPostion
	{
		set { 
			CameraPostion = value; 
		}
	} 
	public float SetCameraSale
	{
		set { 
			CameraSale = value; 
		}
	} 
	public AutoGenerate.Type.ArrowType SetTipArrowType
	{
		set {
			TipArrowType = value; 
		}
	} 
	public AutoGenerate.Type.TipButtonType SetTipButton
	{
		set {
			TipButton = value; 
		}
	} 
	public AutoGenerate.Type.AnchorPoint SetArrowPostion
	{
		set {
			ArrowPostion = value; 
		}
	} 
	public Vector3 SetTipPostion
	{
		set {
			TipPostion = value; 
		}
	} 
	public AutoGenerate.Type.GameRuningStateType SetGameRuningState
	{
		set { 
			GameRuningState = value; 
		}
	} 
	public AutoGenerate.Type.GameRuningStateType GetGameRuningState
	{
		get { 
			return GameRuningState; 
		}
	} 
	public float[] SetBuildingCreatPos
	{
		set { 
			BuildingCreatPos = value; 
		}
	} 
	public float SetDelayTimeNumber
	{
		set { 
			DelayTimeNumber = value; 
		}
	} 

	public override void Run ()
	{
		base.Run ();
		if (!IsActionActivation) {
			ActionActivation ();
		} else {
			if (TipButton == Type.TipButtonType.BtnTrainSpeed && view != null) {
				// A speed-up training step ends once the barracks queue is empty.
				if (view.GetBarracksLengthNow <= 0) {
					OperationFinishAction (-1);
				}
			}
		}
		//无操作，只是相机移动
		if (IsContainCamera) {
			// When a step has a camera move and no completion condition, it ends as soon as the
			// camera animation stops playing.
			if(CompleteConditions == Type.CompleteConditionsType.NoCondition){
				if (!Level.Instance.gameScene.sceneMap.screenDrag.IsPlayCameraAnim ()) {
					OperationFinishAction (-1);
				}
			}
		}

		//完成条件
		if (CompleteConditions != Type.CompleteConditionsType.NoCondition && IsActionActivation) {
			switch (CompleteConditions) {
			//投放时，场景，届时
			case Type.CompleteConditionsType.ThrowTroops:
				//条件满足，判断投放数量完成则跳转。  不满足，则设置场景箭头，让新手按箭头点击。
				if (!ConditionsFinish) {
					//投放兵数量完成，重置参数，使用退出
					if (Level.Instance.AttackRole.Troops.dropedSoldiers.Count >= ConditionsNumber) {
						// ConditionsFinish is set before finishing so that this branch does not
						// finish the step a second time on later frames.
						ConditionsFinish = true;
						OperationFinishAction (-1);
						
						EventState.Instance.SetisClickPause = false;
						EventState.Instance.SetisClickPauseTime = 0f;
						EventState.Instance.SetAIAddPauseTime = false;
				}
					//测试提示时间
					if (ThrowTroopsPause) {
						//clickPause  
						if (EventState.Instance.GetisClickPause) {

							EventState.Instance.SetAIAddPauseTime = false;
							if (EventState.Instance.GetEventAIPause) {
								EventState.Instance.SetAIAddPauseTime = true;
							}
							IsPause = false;
							SetEventAIPause ();
							
							EventState.Instance.SetisClickPause = false;
							EventState.Instance.SetisClickPauseTime = 0f;
							// The timestamp written here restarts the 0.3-second window that is
							// tested in the else branch below.
							EventState.Instance.SetisClickPauseTime = Time.time;
						} else {
							EventState.Instance.SetAIAddPauseTime = false;
							// After a click, the AI is paused again only once more than 0.3
							// seconds have passed and no event pause is already active.
							if (Time.time - EventState.Instance.GetisClickPauseTime > 0.3f && !EventState.Instance.GetEventAIPause) {
								IsPause = true;
								SetEventAIPause ();
								EventState.Instance.SetisThrowPauseTime = Time.time;
							} 
						}
					}
				}
				// The scene arrow is refreshed every frame, including after the step has
				// completed.
				GameEventViewManage.Instance.SetSceneArrow (TipArrowType, ControlClickPos, ArrowPostion);
				break;
			//制造兵时，界面，即时
			case Type.CompleteConditionsType.MakeTroops:
				if (!ConditionsFinish) {
					if (view != null) {
						if (ConditionsNumber <= view.GetBarracksLengthNow) {
							EventState.Instance.SetNotMakeFootMan = true;
							ConditionsFinish = true;
							OperationFinishAction (-1);
						}
					} else {
						ConditionsFinish = true;
						OperationFinishAction (-1);
					}
				}
				break;
			//点击提示界面，界面，即时
			case Type.CompleteConditionsType.TipScene:
				if (isClick) {
					OperationFinishAction (-1);
				}
				break;
			//点击固定区域，场景，即时
			case Type.CompleteConditionsType.ControlClickPos:
				GameEventViewManage.Instance.SetSceneArrow(TipArrowType, ControlClickPos, ArrowPostion);
				if (ClickRange ()) {
					OperationFinishAction (-1);
				}
				break;
		  //点击固定区域并放英雄，场景，即时
			case Type.CompleteConditionsType.ControlClickPosDropHero:
				GameEventViewManage.Instance.SetSceneArrow(TipArrowType, ControlClickPos, ArrowPostion);
				if (ClickRange ()) {
					OperationFinishAction (-1);
				}
				break;
			//攻击完成，弹出战斗结果框，界面，延迟
			case Type.CompleteConditionsType.AttackResultMenu:
				if(UIManager.Instance.IsBattleEndRepor()){
					OperationFinishAction (-1);
				}
				break;
				//获得经验，英雄升级，界面，延迟
			case Type.CompleteConditionsType.HeroLevelUpMenu:
				if(MessageBoxManager.Instance.IsShowHeroLevelUpMenu()){
					OperationFinishAction (-1);
				}
				break;
				//得到宝箱，界面，延迟
			case Type.CompleteConditionsType.GetEquipmentMenu:
				if (EventState.Instance.GetIsGetEquipmentView) {
					OperationFinishAction (-1);
				}
				break;
			//回防中断建筑，场景，即时
			case Type.CompleteConditionsType.BackoutBuilding:
				if(AttackBuilding != null){
					if(AttackBuilding.IsDestroyed()){
						OperationFinishAction (-1);
						Level.Instance.gameScene.sceneMap.screenDrag.EnableDragCamera(true);
						Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(true);
					}
				}else{
					OperationFinishAction (-1);
				}
				
				break;                                                                  
			}
		}

		if (updataTipArrowPos) {//箭头提示按钮 刷新
			if(!EventState.Instance.GetIsEventStore)
				GameEventViewManage.Instance.SetTipButtonArrow(TipArrowType,itemButton,ArrowPostion);
		
			//本步骤 加速按钮会变成有免费次数的按钮，需要设置。
			if(TipButton == Type.TipButtonType.BtnGoldStorage){
				// The store button is fetched again only once, after upDataOnlyOnceIndex, which
				// starts at 2 and drops by one each frame, has fallen below zero, so this happens
				// no earlier than the fourth Run.
				if(upDataOnlyOnce && upDataOnlyOnceIndex < 0){
				ViewStoreBuilding viewTrainingTroops = UIManager.Instance.GetViewByType (typeof(ViewStoreBuilding)) as ViewStoreBuilding;
				if (viewTrainingTroops) {
					GameEventViewManage.Instance.SetTipStoreButton (TipButton, TipArrowType, ArrowPostion);
					}
					upDataOnlyOnce = false;
				}
			}
		}

		//建筑功能工具，箭头确定   等待刷新
		if (updataBuildingFuncTool) {
			if(itemButton != null){
				// The step ends when the function button disappears while the selected building is
				// not the guided one, and the action manager then steps back one action.
				if(!itemButton.gameObject.active && !IsSelectEventBuilding()){//按钮没了提示步骤完成，及判断是不是引导所要建筑。
					OperationFinishAction(-1);
					EventManage.Instance.BackLastAction(this);
					updataBuildingFuncTool = false;
				}else if(IsSelectEventBuilding() && itemButton.gameObject.active != GameEventViewManage.Instance.GetArrowViewActive()){
					GameEventViewManage.Instance.SetArrowViewActive(itemButton.gameObject.active);
				}
			}else{
				updataBuildingFuncTool = false;
			}
		} else if (ActionIsTipBuilding && TipBuilding != null) {//    正常等待刷新
			//收藏按钮，判断这个过程完成。
			if(Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Build){
				if(TipButtonCollect){
					if(EventState.Instance.GetSeleteBuildingManaMineGet){
						OperationFinishAction(-1);
					}
				}else if(IsSelectEventBuilding()){
					OperationFinishAction(-1);
				}

			}else{
				// Outside build mode, a building-tip step finishes immediately.
				OperationFinishAction(-1);
			}
		}

		//姓名取名框，判断名字框是否关闭
		if (popFristNameActive && PopFristNameFrameClose ()) {
			OperationFinishAction(-1);
			NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_NAME);
		}				

		// A StartDelayTime of 0 means no delay is running, and it is reset to 0 when the step
		// finishes.
		if(StartDelayTime != 0){
			if (Time.time - StartDelayTime >= DelayTimeNumber) {
				OperationFinishAction (-1);
				Level.Instance.gameScene.sceneMap.screenDrag.EnableDragCamera(true);
				Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(true);
			}
		}

		//步骤菜单建筑按钮提示
		if (IsInterFaceMenuTipButton () && Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Build &&  EventButtonManage.Instance.IsLock ()) {
			EventButtonManage.Instance.AllLock (true,true);
			if (itemButton != null && TipButton != Type.TipButtonType.BtnGetEquipment) {
				NGUITools.SetActive (itemButton.gameObject, true);
				itemButton.SetClickEnable (true);
			}
		}

		if(OperationFinish) {
			OperationFinishAction (-1);
		}

		// The counter keeps falling without limit; only the check for a negative value is ever
		// used.
		upDataOnlyOnceIndex--;
	}

	/// <summary>
	/// 设置菜单
	/// </summary>
	public override void SetActionMenu ()
	{
		OperationFinish = false;
		//设置/修改 操作菜单

		base.ActionActivation ();

		// Leaving build mode early hides everything except the end-battle button and skips all
		// locking below.
		switch (GameRuningState) {
		//建造UI菜单
		case Type.GameRuningStateType.GameBuildState:
			if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Build || GameEventViewManage.Instance == null) {
				EventButtonManage.Instance.HideOtherButton (Type.TipButtonType.BtnEndBattle,false);
				return;
			}
			//解决，当建筑提示按钮和功能按钮提示冲突
			if (TipButton == Type.TipButtonType.nullButton || TipButton == Type.TipButtonType.BtnShop || TipButton == Type.TipButtonType.BtnInventory || TipButton == Type.TipButtonType.BtnHero ||
				TipButton == Type.TipButtonType.BtnQuest || TipButton == Type.TipButtonType.BtnAtk || TipButton == Type.TipButtonType.BtnMessages ||
				TipButton == Type.TipButtonType.BtnSettings || TipButton == Type.TipButtonType.BtnNotice || TipButton == Type.TipButtonType.BtnAddWorker ||
				TipButton == Type.TipButtonType.BtnPlayer || TipButton == Type.TipButtonType.BtnAddShield || TipButton == Type.TipButtonType.BtnOK ||
				TipButton == Type.TipButtonType.BtnPopOK || TipButton == Type.TipButtonType.Building_Tower1 || TipButton == Type.TipButtonType.Building_Tower4 ||
				TipButton == Type.TipButtonType.Building_GoldMine || TipButton == Type.TipButtonType.Building_Barracks || TipButton == Type.TipButtonType.BtnSpeed ||
				TipButton == Type.TipButtonType.BtnTrain || TipButton == Type.TipButtonType.BtnShrineHero || TipButton == Type.TipButtonType.Building_Base ||
				TipButton == Type.TipButtonType.Building_Energy || TipButton == Type.TipButtonType.Building_GoldStorage || TipButton == Type.TipButtonType.Building_EnergyStorage ||
				TipButton == Type.TipButtonType.Building_Camp || TipButton == Type.TipButtonType.Building_Shrine ||
				TipButton == Type.TipButtonType.BtnUpgrade) {

				// After a BtnSwordMan step, the lock call passes false as its first argument
				// instead of true.
				if(LastTipButtonType != Type.TipButtonType.BtnSwordMan){
					EventButtonManage.Instance.AllLock (true,true);
				}else{
					EventButtonManage.Instance.AllLock (false,true);
				}

			} else {
				EventButtonManage.Instance.AllLock (false,true);
			}
			break;

		//地图UI菜单
		case Type.GameRuningStateType.LevelMapState:
			//village_map_page UI菜单
			
			break;
		//战斗UI菜单
		case Type.GameRuningStateType.GameAttackState:
			DebugLog.LogWarning ("Level.Instance.gameScene.GameMode == " + Level.Instance.gameScene.GameMode);
			//切换界面时优化
			if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Attack) {
				return;
			}
			Level.Instance.menuBuild.SetTipButtonArrow(false, Type.ArrowType.ScreenArrow1);
			break;
		}


		if (CompleteConditions == Type.CompleteConditionsType.SwitchStage) {
			EventManage.Instance.SwitchStageSave = true;
			if(GameRuningState == Type.GameRuningStateType.GameBuildState){
				EventState.Instance.SetIsShowAttackHelp = true;
			}
		}

		//锁屏
		if(CompleteConditions != Type.CompleteConditionsType.DelayTime){
			EventButtonManage.Instance.AllLock (true,true);
		}else{
			Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(false);
		}

		// The appointed-click flag is cleared first, so it is set only for ControlClickPos steps.
		EventState.Instance.SetIsAppointClickPos = false;
		if (CompleteConditions == Type.CompleteConditionsType.ControlClickPos) {
			SetControlClickPos (BuildingCreatPos);
			EventState.Instance.SetIsAppointClickPos = true;
		}
	}

	/// <summary>
	/// 引导激活时，进行相应的激活。
	/// </summary>
	protected override void ActionActivation ()
	{

		switch (GameRuningState) {
		//建造UI菜单
		case Type.GameRuningStateType.GameBuildState:

			if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Build || GameEventViewManage.Instance == null) {
				if(GameEventViewManage.Instance != null)
					GameEventViewManage.Instance.EventAttackCanClickUnit();
				return;
			}

			
			break;
			//战斗UI菜单
		case Type.GameRuningStateType.GameAttackState:
			if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Attack) {
				return;
			}
			EventButtonManage.Instance.HideOtherButton (Type.TipButtonType.BtnEndBattle,false);
			break;
		}



		LuckClickScreen (true);

		// BtnCollect is rewritten to Building_Energy here, so the building-tip branch below then
		// treats it as a building step.
		switch (TipButton) {
		case Type.TipButtonType.BtnCollect:
			TipButton = Type.TipButtonType.Building_Energy;
			EventManage.Instance.CancelSelectBuilding();
			EventManage.Instance.BuildingEnergyAddMana();
			TipButtonCollect = true;
			EventButtonManage.Instance.AllLock (true,true);
			break;
		case Type.TipButtonType.BtnShop :
			Level.Instance.gameScene.sceneMap.screenDrag.EnableDragCamera(true);
			Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(false);
			break;
		}
		DebugLog.LogWarning("TipButton == " + TipButton);
		//设置界面箭头提示。
		if (TipButton != Type.TipButtonType.nullButton && TipButton != Type.TipButtonType.TipDropTroops) {
	
			if(GameEventViewManage.Instance != null){
				itemButton = GameEventViewManage.Instance.SetTipStoreButton(TipButton, TipArrowType, ArrowPostion);
				if(itemButton != null){
					
					storeButtonRecovery = true;
				}
			}
		}

		// Only tip buttons whose enum name is longer than eight characters and starts with
		// "Building" take the building path, for example Building_Barracks; the bare name
		// "Building" is excluded by the length check.
		if (TipButton.ToString().Length > 8 && TipButton.ToString().Substring(0,8).Equals("Building")) {
			TipBuilding = SetTipBuildingBase(TipButton,TipArrowType);
			GameEventViewManage.Instance.ArrowViewTypesHide ();
			ActionIsTipBuilding = true;
			if(TipBuilding != null){
				// The camera pans only when the building is more than 4 units away from the camera
				// on x or z; for example a building at x=10 with the camera at x=5 triggers the
				// move, while one at x=8 does not.
				if(Mathf.Abs(TipBuilding.Position.x - Camera.mainCamera.transform.position.x) > 4f
					|| Mathf.Abs(TipBuilding.Position.z - Camera.mainCamera.transform.position.z) > 4f)
				{
					Level.Instance.gameScene.sceneMap.screenDrag.BackupCamera();
					// A building tip always animates to a fixed 0.8 scale over 0.5 seconds; the
					// step's own CameraSale is not used here.
					Level.Instance.gameScene.sceneMap.screenDrag.SetCameraScaleAnim(0.8f, 0.5f);
					Level.Instance.gameScene.sceneMap.screenDrag.SetCameraTransAnim(TipBuilding.Position,0.5f);
					Level.Instance.gameScene.sceneMap.screenDrag.PlayCameraAnim();
				}
			}
			if (!IsSelectEventBuilding())
			{
				EventManage.Instance.CancelSelectBuilding ();
			}
		}

		//士兵训练
		if (TipButton == Type.TipButtonType.TipDropTroops) {
			GameEventViewManage.Instance.SetSceneArrow (TipArrowType, TipPostion, ArrowPostion);
			IsActionActivation = true;
			isClick = false;
		} else if (TipButton == Type.TipButtonType.BtnTrainSpeed) {
			view = UIManager.Instance.GetViewByType (typeof(ViewTrainingTroops)) as ViewTrainingTroops;
		}
		
		//判断按钮激活，完成条件 根据类型进行设置   在ActionActivation激活后 再设置按钮激活  功能优先级
		//记录所需参数 （1.按钮 2.提示按钮 3.提示按钮方向 4.提示按钮锚点 ）
		if (CompleteConditions != Type.CompleteConditionsType.NoCondition) {
			//比较特殊的记录，看完成条件，再执行相应操作。
			switch (CompleteConditions) {
			case Type.CompleteConditionsType.ThrowTroops: 
				ConditionsFinish = false;
				//放兵界面需要还原
				storeButtonRecovery = true;
				
				SetControlClickPos(BuildingCreatPos);
				// Clearing itemButton stops the button-callback branch below from finishing this
				// step on a click.
				itemButton = null;

				EventState.Instance.SetIsAppointClickPos = true;
				EventState.Instance.SetIsDropTroops = true;
				if (IsPause) {
					ThrowTroopsPause = true;
				}

				if(GameEventViewManage.Instance != null)
					GameEventViewManage.Instance.LockOtherBtnUnit(false);
				break;
			case Type.CompleteConditionsType.MakeTroops:
				ConditionsFinish = false;
				view = UIManager.Instance.GetViewByType (typeof(ViewTrainingTroops)) as ViewTrainingTroops;
				break;
			case Type.CompleteConditionsType.SwitchStage:
				IsActionActivation = false;
				// A SwitchStage step finishes during its own activation.
				OperationFinishAction (-1);
				break;
			case Type.CompleteConditionsType.TipScene:

				break;
			case Type.CompleteConditionsType.ControlBuildingCreatPos:
				EventState.Instance.SetIsControlBuildingCreatPos = true;
				EventState.Instance.SetBuildingCreatPos = EventManage.FloatToVector3(BuildingCreatPos);
				EventState.Instance.SetIsNotShowArrow = true;
				break;
			case Type.CompleteConditionsType.ControlClickPos:
				IsActionActivation = true;
				SetControlClickPos(BuildingCreatPos);
				itemButton = null;
				
				EventState.Instance.SetIsAppointClickPos = true;

				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill1,false);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill2,false);

				if(GameEventViewManage.Instance != null)
					GameEventViewManage.Instance.LockOtherBtnUnit(false);
				break;
			case Type.CompleteConditionsType.ControlClickPosDropHero:
				IsActionActivation = true;
				SetControlClickPos(BuildingCreatPos);
				itemButton = null;
				
				EventState.Instance.SetIsAppointClickPos = true;
				
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill1,false);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill2,false);
				EventState.Instance.SetisEventDropHero = true;
				EventState.Instance.SetisEventDropHeroFinish = false;
				
				if(GameEventViewManage.Instance != null)
					GameEventViewManage.Instance.LockOtherBtnUnit(false);
				break;
			case Type.CompleteConditionsType.PopPlayerNameFrame:
				//弹出取名框
				LoginManager.Instance.OpenFirstNickNameView();
				IsActionActivation = true;
				popFristNameActive = true;

				break;
			case Type.CompleteConditionsType.DelayTime:
				StartDelayTime = Time.time;

				IsActionActivation = true;

				Level.Instance.gameScene.sceneMap.screenDrag.EnableDragCamera(true);//拖动功能开启
				Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(false);//点击功能关闭


				EventButtonManage.Instance.AllLock(true,true);
				if (GameEventViewManage.Instance != null)
					GameEventViewManage.Instance.LockOtherBtnUnit (false);
				
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill1,false);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill2,false);
				break;
			case Type.CompleteConditionsType.DelayTimeLockAll:
				StartDelayTime = Time.time;
				IsActionActivation = true;
				Level.Instance.gameScene.sceneMap.screenDrag.EnableDragCamera(false);//拖动功能关闭
				Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(false);//点击功能关闭
				
				EventButtonManage.Instance.AllLock(true,true);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill1,false);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill2,false);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnUnit1,false);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnUnit2,false);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnHeroAtk,false);

				if (GameEventViewManage.Instance != null)
					GameEventViewManage.Instance.LockOtherBtnUnit (false);
				break;
			case Type.CompleteConditionsType.DelayTimeControlScreen:
				StartDelayTime = Time.time;
				IsActionActivation = true;
				EventButtonManage.Instance.AllLock(true,true);
				break;
			case Type.CompleteConditionsType.PlayerAllDestroy:
				// If every defending building is already destroyed at activation, the step
				// finishes immediately; otherwise nothing in Run rechecks this condition.
				if (AllDestroy ()) {
					OperationFinishAction(-1);
				}
				break;
			case Type.CompleteConditionsType.AttackResultMenu:
			case Type.CompleteConditionsType.GetEquipmentMenu:
			case Type.CompleteConditionsType.HeroLevelUpMenu:
				IsActionActivation = true;
				itemButton = null;

				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill1,true);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill2,true);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnUnit1,true);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnUnit2,true);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnHeroAtk,true);

				if (GameEventViewManage.Instance != null)
					GameEventViewManage.Instance.LockOtherBtnUnit (true);
				
				if(CompleteConditions == Type.CompleteConditionsType.HeroLevelUpMenu){
					EventState.Instance.SetEventHeroLevelUp = true;
				}else if (CompleteConditions == Type.CompleteConditionsType.AttackResultMenu) {
					IsActionActivation = true;
					itemButton = null;	
					EventState.Instance.SetIsShowAttackHelp = true;
					
				}
				break;
			case Type.CompleteConditionsType.BackoutBuilding:
				AttackBuilding = SetTipBuildingBase(TipButton,TipArrowType,false);
				IsActionActivation = true;
				itemButton = null;
				//点击不开启
				Level.Instance.gameScene.sceneMap.screenDrag.EnableDragCamera(true);//拖动功能开启
				Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(false);

				EventButtonManage.Instance.AllLock(true,true);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill1,false);
				EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill2,false);
				
				if (GameEventViewManage.Instance != null)
					GameEventViewManage.Instance.LockOtherBtnUnit (false);
				break;
			}
		}
		
		//相机
		if (IsContainCamera) {
			
			Level.Instance.gameScene.sceneMap.screenDrag.BackupCamera ();
			Level.Instance.gameScene.sceneMap.screenDrag.SetCameraScaleAnim(CameraSale,0.5f);
			Level.Instance.gameScene.sceneMap.screenDrag.SetCameraTransAnim(CameraPostion,0.5f);
			Level.Instance.gameScene.sceneMap.screenDrag.PlayCameraAnim();
			IsActionActivation = true;
		}

		// Level1 and Level2 are not activated as buttons; instead the close, find and search
		// buttons on the level screen are locked.
		if (TipButton != Type.TipButtonType.Level1 && TipButton != Type.TipButtonType.Level2) {
			EventButtonManage.Instance.SetActivationButton (TipButton);
		}
		if (TipButton == Type.TipButtonType.Level1 || TipButton == Type.TipButtonType.Level2) {
			EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnLevelClose,false);
			EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnFindPlayer,false);
			EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSearchPlayer,false);
		}


		if (itemButton != null) {
			DebugLog.LogWarning("itemButton  ==== " + itemButton.name);
			//只有放兵，和设置界面，例外，其他点击完成
			if(CompleteConditions != Type.CompleteConditionsType.MakeTroops){

				itemButton.SetEventButtonCallBack(OperationFinishAction);
			}
			//设置箭头最新。
			if(TipButton == Type.TipButtonType.BtnWorker || TipButton == Type.TipButtonType.BtnEnergyStorage || TipButton == Type.TipButtonType.BtnShrine
			   || TipButton == Type.TipButtonType.BtnAtk || TipButton == Type.TipButtonType.BtnHeroInfoBack || TipButton == Type.TipButtonType.BtnPopOK
			   || TipButton == Type.TipButtonType.BtnGoldStorage || TipButton == Type.TipButtonType.BtnEnergy || TipButton == Type.TipButtonType.BtnAchievement
			   || TipButton == Type.TipButtonType.BtnClaim || TipButton == Type.TipButtonType.BtnHeroSkillItem2 || TipButton == Type.TipButtonType.BtnUnit2
			   || TipButton == Type.TipButtonType.BtnTower1 || TipButton == Type.TipButtonType.BtnTower4
			   || TipButton == Type.TipButtonType.BtnBarracks || TipButton == Type.TipButtonType.BtnCamp || TipButton == Type.TipButtonType.BtnShrine
			   || TipButton == Type.TipButtonType.BtnQuestMenuBaseGoTo || TipButton == Type.TipButtonType.BtnFighter || TipButton == Type.TipButtonType.BtnEquip
			   || TipButton == Type.TipButtonType.BtnAll || TipButton == Type.TipButtonType.ConfirmUpgrade || TipButton == Type.TipButtonType.BtnHeroSkillItem1 
			   || TipButton == Type.TipButtonType.BtnQuestReceive || TipButton == Type.TipButtonType.BtnDef || TipButton == Type.TipButtonType.BtnArmy 
			   || TipButton == Type.TipButtonType.Level1 || TipButton == Type.TipButtonType.Level2 || TipButton == Type.TipButtonType.BtnUnit1
			   || TipButton == Type.TipButtonType.BtnHeroLevelUpOK || TipButton == Type.TipButtonType.BtnRes || TipButton == Type.TipButtonType.BtnSwordMan
			   || TipButton == Type.TipButtonType.BtnHeroAtk || TipButton == Type.TipButtonType.BtnEquipSlot1 || TipButton == Type.TipButtonType.BtnShop
			   || TipButton == Type.TipButtonType.BtnFindPlayer) {
				updataTipArrowPos = true;
			}
			if(TipButton == Type.TipButtonType.BtnWorker || TipButton == Type.TipButtonType.BtnShrine || TipButton == Type.TipButtonType.BtnTower4 ||
			   TipButton == Type.TipButtonType.BtnGoldStorage || TipButton == Type.TipButtonType.BtnEnergy ||
			   TipButton == Type.TipButtonType.BtnEnergyStorage || TipButton == Type.TipButtonType.BtnSwordMan){
				EventState.Instance.SetIsEventStore = true;
				EventState.Instance.TipArrowType  = TipArrowType;
				EventState.Instance.ArrowPostion  = ArrowPostion;
			}
			// BtnQuestReceiveOK is left with clicking disabled.
			if(TipButton != Type.TipButtonType.BtnQuestReceiveOK)
					itemButton.SetClickEnable (true);
			IsActionActivation = true;

			//酒馆 刷新按钮注册
			if(TipButton == Type.TipButtonType.BtnSwordMan){
				EventButton refeshbutton = EventButtonManage.Instance.GetEventButton(TipButton);
				if(refeshbutton != null){
				ItemHeroButton itemHeroButton = refeshbutton.GetComponent<ItemHeroButton>();
				if (itemHeroButton != null && itemHeroButton.btnBuy != null)
					itemHeroButton.btnBuy.SetEventButtonCallBack(OperationFinishAction);
				}
			}else if(TipButton == Type.TipButtonType.BtnGetEquipment){
			
				ViewGamble viewGamble = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
				if(viewGamble != null){
					viewGamble.EventLockBtn();
				}

			}else if(TipButton == Type.TipButtonType.BtnPlayer){
				//button size 110 54 -> 190 54
				itemButton.SetButtonSize = new Vector2(190,54);
				itemButton.SetButtonCenter = new Vector2(70f,1.5f);
			}

		} else if (ActionIsTipBuilding && TipBuilding != null) {  //isTipBuilding判断当前步骤  execution 判断当前执行步骤  TipBuilding判断对象是否存在
			DebugLog.LogWarning("TipBuilding === " + TipBuilding.BuildingName);
			IsActionActivation = true;
		}else{
			DebugLog.LogWarning("itemButton -============= null  TipButton === " + TipButton);
		}

		//标记当前正在引导的建筑对象
		SetEventBuilding ();
		//标记当前正在请求的建筑对象。
		SetUpdataBuildingFuncTool ();

		//标记当前步骤，为防止重复触发。
		EventState.Instance.SetNowTipButtonType = TipButton;

		//开启建筑菜单
		if (IsInterFaceMenuTipButton ()) {
			EventManage.Instance.FuncToolBarDeActive ();
		}

		// These two action type values switch the target-aim display off or on.
		if (GetActionType == 200100) {
			//目标锁定  
			EventState.Instance.SetIsShowTargetAim = false;
		}
		if (GetActionType == 200011) {
			//目标锁定  
			EventState.Instance.SetIsShowTargetAim = true;
		}

	}

	/// <summary>
	/// An index of 0 only sets a flag, and the real teardown then runs on the next Run() call; any
	/// other index, such as the -1 used internally, tears down at once.
	/// </summary>
	private void OperationFinishAction(int index)
	{
		if (index == 0) {
			OperationFinish = true;
			return;
		}
		// Teardown resets shared EventState flags and releases the button callback, so every exit
		// path from a step is expected to pass through here.
		IsActionActivation = false;
		SetRunFinish = true;
		//按钮还原
		if (storeButtonRecovery) {
			GameEventViewManage.Instance.RecoveryStoreButton ();
		}



		if (RangeObject != null) {
			Level.Instance.rangeViewer.Hide();
		}

		EventButtonManage.Instance.HideOtherButton (Type.TipButtonType.BtnEndBattle,false);
		EventState.Instance.SetEventHeroLevelUp = false;
		LuckClickScreen (false);
		// TipBuilding is static, so it is kept across steps only when this step pointed at a
		// building itself.
		if (!ActionIsTipBuilding) {
			TipBuilding = null;
		}
		// The button type is recorded here so that SetActionMenu on the next step can branch on
		// it, for example to skip the full lock after BtnSwordMan.
		LastTipButtonType = TipButton;
		EventState.Instance.SetNotRemoveTroops = false;
		EventState.Instance.SetNotFinishMakeTroops = false;
		EventState.Instance.SetHideTipText = false;
		EventState.Instance.SetSeleteBuildingManaMineGet = false;

		EventState.Instance.SetAIAddPauseTime = false;
		EventState.Instance.SetisThrowPauseTime = 0f;

		EventState.Instance.SetIsDropTroops = false;
		EventState.Instance.SetIsEventStore = false;

		// The callback registered during activation is detached so that a later click on the same
		// button cannot finish a step that is already done.
		if (itemButton != null) {
			itemButton.SetEventButtonCallBack (null);
		}
		StartDelayTime = 0f;
		ClickPos = Vector3.zero;
		ThrowTroopsPause = false;

		Type.TipButtonType tipButtonType = TipButton;
		switch (tipButtonType) {
		case Type.TipButtonType.BtnShop:
			Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(true);
			break;
		}

		tipButtonType = TipButton;
		if (tipButtonType != Type.TipButtonType.BtnTrainSpeed && tipButtonType != Type.TipButtonType.BtnFighter) {
			EventState.Instance.SetNotMakeFootMan = false;
		}

		Type.CompleteConditionsType compleTeType = CompleteConditions;
		if (compleTeType != Type.CompleteConditionsType.BackoutBuilding) {
			
		} else {
			EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill1,true);
			EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnSkill2,true);
			EventButtonManage.Instance.LuckOtherButton(Type.TipButtonType.BtnHeroAtk,true);

		}
		// The hero-drop flags carry on through a DelayTime step, which lets a drop-hero step be
		// followed by a delay without resetting them.
		if (CompleteConditions != Type.CompleteConditionsType.ControlClickPosDropHero && CompleteConditions != Type.CompleteConditionsType.DelayTime) {
			EventState.Instance.SetisEventDropHero = false;
			EventState.Instance.SetisEventDropHeroFinish = false;
		}

		EventState.Instance.SetisStartBuilding = true;

		EventIsHaveEquipment();
	}


	/// <summary>
	/// 回归时菜单设置
	/// </summary>
	public override void ReinstateActionMenu (int nextID)
	{
		EventButtonManage.Instance.AllLock (false,true);

		if(GameEventViewManage.Instance != null)
			GameEventViewManage.Instance.AllHide (true);

	}

	/// <summary>
	/// 根据提示按钮设置建筑TipBuilding
	/// </summary>
	/// <returns>The tip building base.</returns>
	/// <param name="tipButtonType">Tip button type.</param>
	private BuildingBase SetTipBuildingBase(Type.TipButtonType tipButtonType,Type.ArrowType arrowType,bool showTip = true)
	{
		BuildingBase buildingBase = null;

		switch (tipButtonType) {
		case Type.TipButtonType.Attack_Tower1:
		case Type.TipButtonType.Building_Tower1:
			buildingBase = SetTipBuilding(Type.BuildingType.Tower1,arrowType,showTip);
			break;
		case Type.TipButtonType.Attack_Tower2:
			buildingBase = SetTipBuilding(Type.BuildingType.Tower2,arrowType,showTip);
			break;
		case Type.TipButtonType.Building_Tower4:
		case Type.TipButtonType.Attack_Tower4:
			buildingBase = SetTipBuilding(Type.BuildingType.Tower4,arrowType,showTip);
			break;
		case Type.TipButtonType.Building_GoldMine:
			buildingBase = SetTipBuilding(Type.BuildingType.GoldMine,arrowType,showTip);
			break;
		case Type.TipButtonType.Building_Barracks:
			buildingBase = SetTipBuilding(Type.BuildingType.Barracks,arrowType,showTip);
			break;
		case Type.TipButtonType.Building_Base:
			buildingBase = SetTipBuilding(Type.BuildingType.Main,arrowType,showTip);
			break;
		case Type.TipButtonType.Building_Energy:
			buildingBase = SetTipBuilding(Type.BuildingType.ManaSource,arrowType,showTip);
			break;
		case Type.TipButtonType.Building_GoldStorage:
			buildingBase = SetTipBuilding(Type.BuildingType.GoldStorage,arrowType,showTip);
			break;
		case Type.TipButtonType.Building_EnergyStorage:
			buildingBase = SetTipBuilding(Type.BuildingType.ManaStorage,arrowType,showTip);
			break;
		case Type.TipButtonType.Building_Camp:
			buildingBase = SetTipBuilding(Type.BuildingType.Camp,arrowType,showTip);
			break;
		case Type.TipButtonType.Building_Shrine:
			buildingBase = SetTipBuilding(Type.BuildingType.Shrine,arrowType,showTip);
			break;
		}
		return buildingBase;
	}

	private BuildingBase SetTipBuilding(Type.BuildingType tipBuildingType,Type.ArrowType arrowType,bool showTip)
	{

		List<BuildingBase> buildingList = new List<BuildingBase> ();
		Level.Instance.DefendRole.GetAllBuilding (buildingList);
		BuildingBase blding = null;
		// With showTip, an arrow is placed on every building of the matching type, and the search
		// stops at the first one whose level is 0 or below; if none is at that level, the last
		// match is returned. Without showTip, the first match is returned.
		for (int i = 0; i < buildingList.Count; i++) {
			if(buildingList[i].BuildingType == (int)tipBuildingType){
				if(showTip){
					Level.Instance.menuBuild.SetTipBuildingArrow(buildingList[i],arrowType);
				}
				blding = buildingList[i];
				if(showTip && blding.BuildingLevel <= 0){
					//处理建造箭头问题 第一次不提示
					return blding;
				}else if(!showTip){
					return blding;
				}
			}
		}
		return blding;
			
	}



	/// <summary>
	/// 当是引导建筑时，EventManage进行标记。暂时理解为，当前操作响应的建筑 进行堆积操作  引导建筑 仓库等不进行堆积操作
	/// </summary>
	private void SetEventBuilding ()
	{
		switch (TipButton) {
		case Type.TipButtonType.BtnCamp:
		case Type.TipButtonType.BtnGoldMine:
		case Type.TipButtonType.BtnGoldStorage:
		case Type.TipButtonType.BtnEnergy:
		case Type.TipButtonType.BtnEnergyStorage:
		case Type.TipButtonType.BtnBarracks:
		case Type.TipButtonType.BtnShrine:
		case Type.TipButtonType.BtnTower1:
		case Type.TipButtonType.Building_Base:
		case Type.TipButtonType.BtnTower4:
			EventState.Instance.SetEventBuildingPauseBuild = true;
			break;
		}
		
	}


	/// <summary>
	/// 更新建筑功能工具标记
	/// </summary>
	private void SetUpdataBuildingFuncTool ()
	{
		if (TipButton == Type.TipButtonType.BtnSpeed || TipButton == Type.TipButtonType.BtnTrain 
		    || TipButton == Type.TipButtonType.BtnShrineHero || TipButton == Type.TipButtonType.BtnUpgrade) {
			updataBuildingFuncTool = true;
		} else {
			updataBuildingFuncTool = false;
		}
	}


	/// <summary>
	/// 点击固定区域判断
	/// </summary>
	/// <returns><c>true</c>, if range was clicked, <c>false</c> otherwise.</returns>
	private bool ClickRange ()
	{
		// The comparison uses squared distance against the squared range, so no square root is
		// taken; with a range of 2, a click 1.5 units away passes (2.25 <= 4) and one 2.5 units
		// away fails (6.25 > 4).
		if ((ClickPos - ControlClickPos).sqrMagnitude <= ControlClickRange * ControlClickRange) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 设置场景是否允许点击
	/// </summary>
	/// <param name="Luck">If set to <c>true</c> luck.</param>
	private void LuckClickScreen (bool Luck)
	{
		// Only steps with the ControlBuildingCreatPos condition disable scene events, and they do
		// so only when locking; unlocking does not re-enable them here.
		AutoGenerate.Type.CompleteConditionsType compleTeType = CompleteConditions;
		if (compleTeType != AutoGenerate.Type.CompleteConditionsType.ControlBuildingCreatPos) {
			
		} else {
			if(Luck){
				Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(false);
			}
		}

		switch (TipButton) {
		
		case Type.TipButtonType.BtnUnit1:
		case Type.TipButtonType.BtnSkill1:
		case Type.TipButtonType.BtnSkill2:
		case Type.TipButtonType.BtnHeroAtk:
		case Type.TipButtonType.BtnUnit2:
			// While these battle buttons are guided, scene touches are disabled, and they are
			// enabled again when the step is unlocked.
			Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent (!Luck);
			break;
		case Type.TipButtonType.BtnPopOK:
			Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent (!Luck);
			break;
		
		}
	}

	private void SetControlClickPos (float[] num)
	{

		// An array that is null or shorter than three entries keeps the previous target and
		// radius, and that previous state is still mirrored into RangeObject below.
		if(num != null && num.Length >= 3){
			// The array is read as x, z, radius, and y is pinned to 0, so {3, 5, 2} gives a target
			// of (3, 0, 5) with a radius of 2.
			ControlClickPos = new Vector3(num[0],0,num[1]);
			ControlClickRange = num[2];

			EventState.Instance.ControlClickPos = ControlClickPos;
			EventState.Instance.ControlClickRange = ControlClickRange;
		}
		// The range marker is created only once per action, so a second call does not move it even
		// when the target has changed.
		if (RangeObject == null) {
			RangeObject = new GameObject("RangeObject");
			RangeObject.transform.position = ControlClickPos;
			RangeObject.transform.localScale = Vector3.one;
			Level.Instance.rangeViewer.Show(RangeObject.transform);
			Level.Instance.rangeViewer.SetFarRange(ControlClickRange);
			Level.Instance.rangeViewer.SetNearRange(0);
		}
	}

	/// <summary>
	/// 判断名字框是否关闭
	/// </summary>
	/// <returns><c>true</c>, if frame close was named, <c>false</c> otherwise.</returns>
	private bool PopFristNameFrameClose ()
	{
		// The name frame counts as closed only when the nickname, login and create-ID views are
		// all absent or inactive.
		ViewBase viewBase = UIManager.Instance.GetViewByType (typeof(ViewFirstNickName));
		if (viewBase != null) {
			if (viewBase.IsActive ()) {
				return false;
			}
		}
		viewBase = UIManager.Instance.GetViewByType (typeof(ViewLogin));
		if (viewBase != null) {
			if (viewBase.IsActive ()) {
				return false;
			}
		}
		viewBase = UIManager.Instance.GetViewByType (typeof(ViewCreateID));
		if (viewBase != null) {
			if (viewBase.IsActive ()) {
				return false;
			}
		}
		return true;
	}

	public bool IsSelectEventBuilding ()
	{
		// A missing TipBuilding or player role counts as being selected, so callers treat that
		// case as if the guided building were chosen.
		if (TipBuilding == null || Level.Instance.PlayerRole == null) {
			//当前没有打开建筑功能菜单
			return true;
		} else {
			return TipBuilding == Level.Instance.PlayerRole.CurSelBuilding ();
		}
	}
	
	/// <summary>
	/// 是建造菜单
	/// </summary>
	/// <returns><c>true</c>, if interface menu tip button was ised, <c>false</c> otherwise.</returns>
	public bool IsInterFaceMenuTipButton ()
	{
		switch (TipButton) {
		case Type.TipButtonType.DialogButtonOk:
		case Type.TipButtonType.BtnInventory:
		case Type.TipButtonType.BtnSettings:
		case Type.TipButtonType.BtnMessages:
		case Type.TipButtonType.BtnAddShield:
		case Type.TipButtonType.BtnAddHP:
		case Type.TipButtonType.BtnQuest:
		case Type.TipButtonType.BtnShop:
		case Type.TipButtonType.BtnAtk:
		case Type.TipButtonType.BtnAddWorker:
		case Type.TipButtonType.BtnHero:
		case Type.TipButtonType.BtnPlayer:
		case Type.TipButtonType.BtnNotice:
			return true;

		default:
			return false;
		}
	}

	public static bool AllDestroy ()
	{
		List<BuildingBase> buildingList = new List<BuildingBase> ();
		Level.Instance.DefendRole.GetAllBuilding (buildingList);
		
		//建筑销毁
		foreach (BuildingBase blding in buildingList) {
			if (!blding.IsDestroyed ()) {
				return false;
			}
		}
		return true;
	}

	//判断永久装备界面是否触发
	private void EventIsHaveEquipment ()
	{
		if (TipButton == Type.TipButtonType.Building_Shrine) {
			// The first Shrine step taken with an empty inventory records the reward equipment
			// name and saves the stage event.
			if(Level.Instance.PlayerRole.InvetoryManager.GetEquipmentsCount() == 0){
				EventState.Instance.SetHaveEquipName =  CharacterDefineData.Instance.Manager.GameEventEditorRewardsActionData.GetPropertyByKeyName(400001).EquipmentName;
				EventManage.Instance.SwitchStageSaveEvent(true);
			}
		}

	}


}
