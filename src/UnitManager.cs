/*
 * Keeps the list of live units, runs their per-frame updates once started, and tracks the current
 * troop, hero or skill selection. Update goes through Run, which ticks skills, then calls
 * UpdateObj on every unit and then LateUpdateObj on every unit. The _bStartWork flag gates Update,
 * so StartWork must be called before anything moves. UpdateTime turns the flag off while it
 * fast-forwards battle time in a coroutine and turns it back on when done. EndBattle clears the
 * flag again and cleans up each unit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 管理单位的单元， 创建单位， 设置相应状态
/// </summary>
internal class UnitManager
{
	/// <summary>
	/// Read by Update; UpdateTime clears it during catch-up so the normal frame update does not
	/// also call Run.
	/// </summary>
	private bool _bStartWork = false;

	public enum SelType
	{
		Troop = 0,	//兵营选兵种
		Hero,		//选英雄
		HeroSkill,	//选英雄技能
		ClanTroop,
	}
    public UnitManager.SelType selType
    {
        get { return _selType; }
    }
	public int selSubType
    {
        get { return _selSubType; }
    }
    // 设置当前的选择部队
	// 类型:哪种类型， 哪个子类型
	public void SetSelType(SelType newSelType, int newSelSubType)
	{
		_selType = newSelType;
		_selSubType = newSelSubType;
		// Sent only after both fields are stored, so listeners that read selType and selSubType
		// see the new pair.
		MsgCenter.GUICenter.SendMsg(new MsgUnit(MsgUnitDefine.onSelTypeChanged));
	}
	// 判断当前选择类型是否支持， 这是下一个阶段的检查
	public bool IsSelectOn(SelType sel, int sub)
	{
		// Both parts must match, so the right type with a different sub-type gives false.
		return sel == selType && sub == selSubType;
	}
	private UnitManager.SelType _selType;
    private int _selSubType;
    public int GetSelectSubType()
    {
        return _selSubType;
    }
	public void StartWork()
	{
		_bStartWork = true;
	}
	public bool IsStart()
	{
		return _bStartWork;
	}
	public void EndWork()
	{
		_bStartWork = false;
	}
    private readonly List<UnitObj> _unitObjList = new List<UnitObj>();

	public void AddUnit(UnitObj obj)
	{
		_unitObjList.Add(obj);
	}
	public void RemoveUnit(UnitObj obj)
	{
		_unitObjList.Remove(obj);
	}
	// 销毁Unit
	public void KillUnit(int id)
	{
		// GetUnit returns null for an id not in the list, so unknown ids are ignored.
		Unit u = GetUnit(id);
		if (u != null)
			u.Kill(false);
	}

    public void DestroyBuilding(int id)
    {
        // Looked up in the defending role's buildings, not in this manager's unit list.
        BuildingBase db = Level.Instance.DefendRole.GetBuilding(id);
        if(db != null)
        {
            db.DestroyBuilding();
        }
    }

	// 获取Unit实体
	public Unit GetUnit(int id)
	{

		// Linear scan; with duplicate ids the unit added first wins.
		foreach(UnitObj obj in _unitObjList)
		{
			if ( obj.unit.id == id)
			{
				return obj.unit;
			}
		}
		return null;
	}


    public SkillUpdateManager skillUpdateManager = new SkillUpdateManager();
    public void Update(float dt)
    {
        if (!_bStartWork)
		    return;

        Run(dt);
    }

    private void Run(float dt)
    {
        skillUpdateManager.Update(dt);
        // Two passes: every unit finishes UpdateObj before any runs LateUpdateObj. Count is
        // re-read each step, so units added during the pass are also updated.
        for (int i = 0; i < _unitObjList.Count; i++)
		{
			UnitObj obj = _unitObjList[i];

            if (obj != null)
                obj.UpdateObj(dt);
		}

        for (int i = 0; i < _unitObjList.Count; i++)
        {
            UnitObj obj = _unitObjList[i];

            if (obj != null)
                obj.LateUpdateObj(dt);
        }
    }

    private void SetManulUpdate(bool value)
    {
        for (int i = 0; i < _unitObjList.Count; i++)
        {
            UnitObj obj = _unitObjList[i];

            if (obj != null)
                obj.unit.SetManulUpdate(value);
        }
    }
    public IEnumerator UpdateTime(float time, SceneAttack sceneAttack)
    {
        if (sceneAttack == null)
        {
            yield break;
        }
        else if(!sceneAttack.AttackView.IsBattleStart() && !sceneAttack.AttackView.IsBattleEnd())
        {
            // Outside a running battle nothing is simulated; an absence over 60 seconds sends the
            // player home, and a PvP battle is also cancelled.
            if(time > 60.0f)
            {
                EventManage.Instance.SaveBuildingCginfo();
                PlayerNetStateManager.ResetNetStateManager();
                MessageBoxManager.Instance.ClearEvent();
                
                if(LevelStageConfig.Pvp)
                {
                    BattleLogManager.Instance.CancelBattle();
                }
                
                Level.OnBackHome(true);
            }
            yield break;
        }

        _bStartWork = false;
		float totalTime = time;
        if (totalTime > 60.0f)
            totalTime = 60.0f;   
		float fixedDt = Time.fixedDeltaTime;
		float dt = fixedDt;
        // Example: 10 s at a fixed step of 0.02 gives 500 steps and perRunCount 16. Steps run in
        // whole batches, so 32 batches give 512 steps and slightly overshoot.
        int totalFrame = (int)(totalTime / fixedDt);
        int perRunCount = Mathf.Max(1, totalFrame / 30);
		
		int i = perRunCount;
		LoadManager.Instance.PlayLoadingAnim();
		// 更新位置， 定时器，出动兵种
        SetManulUpdate(true);
		// Runs perRunCount fixed steps per coroutine frame, so the catch-up is spread over about
		// 30 frames and the loading animation keeps moving. If fewer than 30 frames fit,
		// perRunCount is 1, so one step runs per coroutine frame.
		while(totalTime > 0)
		{
			while(i-- > 0)
			{
				Level.Instance.UpdateLevelTime(dt);
				Run(dt);
				totalTime -= dt;
			}
			i = perRunCount;
			yield return new WaitForSeconds(0.001f);
		}
		
		// Restore normal per-frame updating once the simulated time is used up.
		SetManulUpdate(false);
		_bStartWork = true;
		LoadManager.Instance.StopLoadingAnim();
        // Only 60 seconds were simulated, so a longer absence ends the game instead of resuming
        // it.
        if (time > 60.0f)
        {
            EventManage.Instance.SaveBuildingCginfo();
            PlayerNetStateManager.ResetNetStateManager();
            MessageBoxManager.Instance.ClearEvent();
            
            sceneAttack.AttackView.GameEnd();
			Level.OnBackHome(true);
        }
    }
    
    public void ClearBullet()
    {
        for (int i = 0; i < _unitObjList.Count; i++)
        {
            UnitObj obj = _unitObjList[i];

            // Bullets are hidden but stay in the list.
            if (obj != null && obj.unit is Bullet)
            {
                obj.unit.SetVisiable(false, false);
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < _unitObjList.Count; i++)
		{
			UnitObj obj = _unitObjList[i];

            if (obj != null)
            {
                if (obj.unit is BuildingTowerUnit)
                {
                    var tower = obj.unit as BuildingTowerUnit;
                    tower.Clean();
                }
                else if(obj.unit is Bullet)
                {
                    obj.unit.SetVisiable(false, false);
                }
                else
                {
                    // Stepping i back re-reads the same index, which advances only if Dismantle
                    // removes this entry from the list.
                    obj.unit.Dismantle();
                    i--;
                }
            }
		}

		// Towers and hidden bullets are still in the list, so this drops them too.
		_unitObjList.Clear();
    }
    
    // 优化方案,对不显示的不进行更新!
    public void PosOver(int start, Unit unit)
    {
        // Hides each visible, active building sprite (and its shadow) that lies within 0.5 units
        // of unit, scanning from index start. Squared distances are compared: an offset of (0.3,
        // 0.3) gives 0.18 < 0.25, so that building is hidden.
        var targetPos = unit.Position;
        for (int i = start; i < _unitObjList.Count; i++)
        {
            var target = _unitObjList[i].unit;
            if (target.animatedSprite == null)
                continue;
            if (target.isVisiable == false)
                continue;
            if (target.GetUnitType != Unit.UnitType.Building)
                continue;
            if (target.animatedSprite.gameObject.active == false)
                continue;
            var tarPos = target.Position;
            var d = targetPos - tarPos;
            float sqrMag = d.sqrMagnitude;
            if (sqrMag < 0.5f * 0.5f)
            {
                if (target.animatedSprite.gameObject.active == true)
                {
                    target.animatedSprite.gameObject.active = false;
                    if (target.Shadow != null)
                    {
                        target.Shadow.active = false;
                    }
                }
            }
        }
    }      
    public void CheckPosOver()
    {
    }

	public void EndBattle()
	{
		// Stop Update first so Run cannot tick units while they are being ended.
		EndWork();
		
		for (int i = 0; i < _unitObjList.Count; i++)
			{
				UnitObj obj = _unitObjList[i];
				
	            if (obj != null)
	            {
					obj.EndBattle();
					obj.unit.controller.Clean();
	            }
			}
		
		// Pending controller requests are cleared only after every unit's controller has been
		// cleaned.
		Level.Instance.controllerManager.ClearProcessRequest();
	}
    public void DrawDebug()
    {
        // Only skill gizmos are drawn here.
        skillUpdateManager.OnDrawGizmos();
    }
}
