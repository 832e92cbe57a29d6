/*
 * Moves a unit along a parabolic hop to a target point. ExecuteBegin derives the gravity and
 * horizontal speed from the vertical launch speed and a fixed height, and Run steps both
 * components each frame until the unit drops below the target's height. Run uses up _vspeed, so
 * SetTarget and setMoveSpeed are needed before every ExecuteBegin.
 */
using UnityEngine;

internal class BehaviorJump : BehaviorBase
{
    /*
     * 单位跳跃运动有垂直运动初速度，
     * 垂直重力作用下的加速度使得垂直运动初速度变化。
     * 速度水平分量保持不变
     * 计算当前垂直运动速度与水平运动的速度分量来确定单位当前位置 
     */ 
    private Vector3 _targetPos;

    private float _speed;
    private float _vspeed;
    private float _va;
    private Vector3 _vdir;
    private Vector3 _hdir;
    
    private float _height = 2;

    public BehaviorJump(UnitObj unit)
        : base(unit)
    {
    }

    public override void ExecuteBegin()
    {
        base.ExecuteBegin();
        Vector3 curPos = _unit.Position;

        Vector3 dif = _targetPos - curPos;

        _vdir = Vector3.up;
        _hdir = dif.normalized;

        // time is the rise to the apex. With _height 2 and _vspeed 10, time is 0.4 s and _va is
        // 25, so vertical speed reaches zero after climbing 2 units. Horizontal speed covers the
        // whole distance in 2*time: an equal rise and fall.
        float time = 2 * _height / _vspeed;
        _va = _vspeed / time;
        _speed = dif.magnitude / (time * 2);

        _unit.unit.SetBump(25, time/2);
    }

    public void SetTarget(Vector3 target)
    {
        _targetPos = target;
    }

    public void setMoveSpeed(float spd)
    {
        _vspeed = spd;
    }

    public override void Run(float dt)
    {
        base.Run(dt);
        Vector3 curPos = _unit.Position;
        // On landing the unit snaps to the target, which removes any overshoot from the last step.
        if (curPos.y < _targetPos.y)
        {
            _unit.Position = _targetPos;
            ExecuteEnd();
            _unit.unit.SetBump(-20, 0.15f);
            return;
        }

        float periodSpeed = _speed * dt;
        float periodVSpeed = _vspeed * dt;
        _vspeed -= _va*dt;

        Vector3 movedVector = _hdir * periodSpeed + _vdir * periodVSpeed;
        Vector3 targetPosition = curPos + movedVector;
        
        Vector3 dif = targetPosition - _unit.Position;

        _unit.Position = targetPosition;

        _unit.unit.PlayClip(Unit.UnitAnimationState.Walk, dif.normalized,1);
    }
}
