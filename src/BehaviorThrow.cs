/*
 * Flies a bullet unit from its start position to its end position. ExecuteBegin places and shows
 * the bullet, clears leftover particles and turns it toward the end. Run asks the bullet for each
 * new position and turns it along the step. When the bullet reports no further position, Run stops
 * its particles and ends.
 */
using UnityEngine;

/// <summary>
/// 单位的投掷行为
/// </summary>
 
internal class BehaviorThrow : BehaviorBase
{
    protected Vector3 _targetPos;
    private Vector3 _lastPos;
    private Bullet _bullet;

    public BehaviorThrow(UnitObj unit) : base(unit)
    {
    }

    public override void ExecuteBegin()
    {
        base.ExecuteBegin();

        // This works only when the unit is a Bullet; start and end come from the bullet, not from
        // _targetPos.
        _bullet = _unit.unit as Bullet;
        
        Vector3 origin = _bullet._startPos;
        Vector3 destination = _bullet._endPos;

        DebugLog.Assert(_bullet != null, "_bullet != null");

        _lastPos = origin;
        
        _unit.gameObject.transform.position = _lastPos;

        _bullet.SetVisiable(true,false);

        ParticleSystem[] p = _unit.GetComponentsInChildren<ParticleSystem>();

        if (p != null)
        {
            foreach (var particle in p)
            {
                // Clearing drops particles left over from a previous flight of the same object.
                particle.Clear();
            }
        }

        _bullet.IsAlive = true;

        Vector3 targetDir = destination - origin;

        _bullet.PlayWithRotation(Unit.UnitAnimationState.Throw, targetDir.normalized);
    }

    public void SetTarget(Vector3 target)
    {
        _targetPos = target;
    }

    public override void Run(float dt)
    {
        base.Run(dt);

        Vector3 oldPos = _lastPos;

        // GetBulletPosition advances _lastPos by ref over dt; a false result marks the end of the
        // flight.
        if ( _bullet.GetBulletPosition(ref _lastPos, dt) )
        {
            Vector3 pos = _lastPos;

            _unit.gameObject.transform.position = pos;

            // Facing follows the step since the last frame, so the sprite rotates along the arc.
            Vector3 targetDir = pos - oldPos;

            _bullet.PlayWithRotation(Unit.UnitAnimationState.Throw, targetDir.normalized);
        }
        else
        {
            ParticleSystem[] p = _unit.GetComponentsInChildren<ParticleSystem>();

            if (p != null)
            {
                foreach (var particle in p)
                {
                    // Stop(true) stops the child systems as well.
                    particle.Stop(true);
                }
            }

            ExecuteEnd();
        }
    }
}
