/*
 * A bullet on a parabolic arc. Its Parabola is built from the end points, the table speed, Gravity
 * −98 and the table wind resistance, and the position, alive state and speeds are all delegated to
 * it.
 */
using UnityEngine;
using AutoGenerate.Type;


class ParabolaBullet : Bullet
{
    Parabola _parabola;
    public ParabolaBullet(Role role, Vector3 startPos, Vector3 endPos, int row, int col, int bulletName)
        : base(role, startPos, endPos, row, col, bulletName)
    {
        _parabola = new Parabola(_startPos, _endPos, StartSpeed, Gravity, WindResistance);
    }
    // The interface for server callback
    public override void SetStartEndPos(Vector3 startPos, Vector3 endPos)
    {
        _startPos = startPos;
        _endPos = endPos;
        _parabola.StartPos = startPos;
        _parabola.EndPos = endPos;
        // After the end points are replaced, Init recomputes the arc.
        _parabola.Init();
    }
    public override bool GetBulletPosition(ref Vector3 p, float dt)
    {
        // IsAlive mirrors the Parabola's answer on every step.
        IsAlive = _parabola.GetBulletPosition(ref p, dt);
        return IsAlive;
    }

    protected override float xSpeed()
    {
        return _parabola.SpeedX;
    }
    protected override float ySpeed()
    {
        return _parabola.SpeedY;
    }

}
