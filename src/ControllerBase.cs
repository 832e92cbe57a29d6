/*
 * Base per-unit controller that owns a list of behaviours, runs one at a time, and tracks a timed
 * AI pause, a timed colour tint and knockback setup for the unit it wraps. DoBehavior ends the
 * running behaviour before beginning the next one. SetPauseAITime and SetColorTime store absolute
 * end times based on Time.time, which Update checks each frame to lift the pause or restore the
 * scene's soldier colour. SetBeatBackUnit only computes the knockback direction, target and
 * squared distance into protected fields.
 */
using Navigation;
using System;
using System.Collections.Generic;
using UnityEngine;

class ControllerBase
{
    protected BehaviorBase _runBehavior;
    protected UnitObj lr;
    
    protected bool _isPause;
    protected float _TempEndPauseTime;
    protected float _pauseTime;

    protected bool _isColor;
    protected float _TempEndColorTime;
    protected float _colorTime;

    protected Unit _unit;

    private readonly List<BehaviorBase> _behaviorList = new List<BehaviorBase>();	//行为列表
    //击退参数
    protected bool _isBeatBack;
    protected Vector3 _NowSelfPos;
    protected float _BeatBackRemove;
    protected float _BeatBackVelocity;
    protected Vector3 _beatDir;
    protected Vector3 _beatTargetPos;
    public ControllerBase(UnitObj unitObj)
    {
        lr = unitObj;
        _unit = unitObj.unit;
    }

    public bool IsPause
    {
        get { return _isPause; }
    }
    public bool IsColor
    {
        get { return _isColor; }
        set { _isColor = value; }
    }
    protected void AddBehavior(BehaviorBase behavior)
    {
        _behaviorList.Add(behavior);
    }

    public BehaviorBase GetBehavior(Type type)
    {
        // Matches the exact runtime type, so a subclass of the requested type is not found.
        // Returns the first match when several exist, and null when none do.
        var behavior = _behaviorList.Find(tmp => tmp.GetType()==type);

        return behavior;
    }

    public virtual void PauseAI()
    {
        
    }
    public virtual void Command(int type)
    {
    }
    
    public virtual void Update(float dt)
    {
        if (_isPause)
        {
            // While an event is running with a non-zero tower wait, that wait is added to the end
            // time once, guarded by _addTowerWaitEventPaustTime. The flag clears when the wait
            // returns to zero, so a later wait can extend the pause again. Example: an end time of
            // 10 with a wait of 3 becomes 13.
            if (EventManage.Instance.GetEventRun && EventState.Instance.GetTowerPauseTimeWait == 0)
            {
                _addTowerWaitEventPaustTime = false;
            }
            if (EventManage.Instance.GetEventRun && EventState.Instance.GetTowerPauseTimeWait != 0 &&
                !_addTowerWaitEventPaustTime)
            {
                _TempEndPauseTime += EventState.Instance.GetTowerPauseTimeWait;
                _addTowerWaitEventPaustTime = true;
            }
            _pauseTime = _TempEndPauseTime - Time.time;
            if (_pauseTime <= 0f)
            {
                _pauseTime = 0f;
                _isPause = false;
            }
            // Keeps the animation in step with the pause flag. Paused units freeze their
            // animation, and on release the animation resumes and the freeze visual is hidden.
            if (_isPause)
            {
                //暂稱表現
                if (!_unit.IsPause())
                {
                    _unit.PauseAnimation();
                }
            }
            else
            {
                if (_unit.IsPause())
                {
                    _unit.ResumeAnimation();
                    _unit.ShowHideFreeze(false);
                }
            }
        }
        if (_isColor)
        {
            _colorTime = _TempEndColorTime - Time.time;
            if (_colorTime <= 0f)
            {
                _colorTime = 0f;
                _isColor = false;
                _unit.SetColor(ConfigManager.Instance.NowSceneColorSoldier);
            }
        }
    }

    public virtual void EndBattle()
    {
        if (_runBehavior != null)
        {
            if (!(_runBehavior is BehaviorDeath))
            {
                _runBehavior.ExecuteEnd(); 
            }
        }
    }
    public virtual void Clean()
    {
        foreach (var behavior in _behaviorList)
        {
            behavior.Clean();
        }
    }
    public virtual void DoNextBehavior()
    {
    }
    public virtual void DoBehavior(BehaviorBase behavior)
    {
        if (_runBehavior != null)
        {
            _runBehavior.ExecuteEnd();
        }

        _runBehavior = behavior;
        _runBehavior.ExecuteBegin();
    }

    /// <summary>
    /// A time of zero or less does not clear an active pause; it moves the end time to now, so the
    /// next Update ends the pause.
    /// </summary>
    public void SetPauseAITime(float time)
    {
        if (time > 0)
        {
            _isPause = true;
        }
        _TempEndPauseTime = Time.time + time;
        _pauseTime = time;
        
    }
    public void SetColorTime(Color c,float time)
    {
        if (time > 0)
        {
            _isColor = true;
            _unit.SetColor(c);
        }
        _TempEndColorTime = Time.time + time;
        _colorTime = time;
    }

    public float GetPauseTime
    {
        get { return _pauseTime; }
    }
    private bool _addTowerWaitEventPaustTime = false;
    public void SetBeatBackUnit(Vector3 attackBulletPos, Vector3 attackerPos,
        float beatBackRemove, float beatBackVelocity)
    {
        // A knockback already in progress, or a zero or negative distance, leaves the current
        // state untouched.
        if (_isBeatBack || beatBackRemove <= 0)
        {
            return;
        }
        _isBeatBack = true;       
        _NowSelfPos = lr.Position;
        _BeatBackRemove = beatBackRemove;
        _BeatBackVelocity = 4.5f;
        _beatDir = _NowSelfPos - attackerPos;
        _beatDir.y = 0;
        // When the attacker and the unit share a spot horizontally there is no direction, so no
        // knockback starts.
        if (Mathf.Abs(_beatDir.x) < NavGeometry.floatEpsilon 
            && Mathf.Abs(_beatDir.z) < NavGeometry.floatEpsilon)
        {
            _isBeatBack = false;
            return;
        }
        _beatDir.Normalize();
        _beatTargetPos = _NowSelfPos + _beatDir * _BeatBackRemove;
        NavPoly pickFace;
        Vector3 pickPoint;
        bool intersect = Level.Instance.gameScene.GetNavMesh().IntersectByBlockField(_NowSelfPos, _beatTargetPos, Level.Instance.gameScene.BlockFlag, out pickFace, out pickPoint);
        // When the path crosses a blocked nav area, the target is pulled back to the nearest point
        // of the hit polygon. Both branches leave _BeatBackRemove as a squared distance; for
        // example, a distance of 2 becomes 4.
        if (intersect)
        {
            _beatTargetPos = pickFace.GetNearestPoint(_NowSelfPos);
            _beatDir = _beatTargetPos - _NowSelfPos;
            _beatDir.y = 0;
            _BeatBackRemove = (_beatDir.sqrMagnitude);
            _beatDir.Normalize();
        }
        else
        {
            _BeatBackRemove *= _BeatBackRemove;
        }
    }

    public virtual BehaviorAttack GetBehaviorAttack()
    {
        // Ranged units get their BehaviorRangeAttack. The result is null if the matching behaviour
        // was never added.
        if (_unit.RangeAttack())
        {
            return GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack;
        }
        return GetBehavior(typeof(BehaviorAttack)) as BehaviorAttack;
    }
}
