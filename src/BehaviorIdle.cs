/*
 * Holds a unit idle, with an optional time limit. In attack mode it plays Ready in the unit's
 * current facing; otherwise it plays Idle facing _135. SetTimer arms the countdown, and a value of
 * zero or less disables it, so the behavior runs until something else ends it.
 */
using UnityEngine;
using System;

internal class BehaviorIdle : BehaviorBase
{
    private float _idleTimer;
    private Boolean _bCheckTimer;

    public BehaviorIdle(UnitObj unit) : base(unit)
    {
    }

    public override void ExecuteBegin()
    {
        base.ExecuteBegin();
		if(Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
        	_unit.unit.PlayClip(Unit.UnitAnimationState.Ready, _unit.unit.GetOrientation(), 1f,(int)AnimationManager.LoopParam.STEP);
		else
			_unit.unit.PlayClip(Unit.UnitAnimationState.Idle, Unit.UnitOrientation._135, 1f,(int)AnimationManager.LoopParam.STEP);
    }

    public void SetTimer(float times)
    {
        _idleTimer = times;
        _bCheckTimer = (_idleTimer > 0.0f) ? true : false;
    }

    public override void Run(float dt)
    {
        base.Run(dt);

        if (!_bCheckTimer)
            return;

        if (_idleTimer > 0)
        {
            _idleTimer -= dt;
            // Rounding to hundredths snaps a tiny remainder to zero. For example, 0.004 rounds to
            // 0.00, so the idle ends this frame instead of the next.
            if (Mathf.Round(_idleTimer * 100) / 100 <= 0)
                _idleTimer = 0;
        }

        if (_idleTimer <= 0)
        {
            ExecuteEnd();
        }
    }
}
