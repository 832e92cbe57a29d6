/*
 * Moves a bullet in a straight line from start to end at its table speed. It stops being alive
 * once its distance from the start reaches the full span.
 */
using UnityEngine;

   class LineBullet : Bullet
{
       Vector3 _dir ;
   
    public LineBullet(Role role,Vector3 startPos, Vector3 endPos, int row, int col, int bulletName)
        : base(role, startPos, endPos, row, col, bulletName)
	{
        _dir = (_endPos - startPos).normalized ;
    }

    // The interface for server callback
    public override void SetStartEndPos(Vector3 startPos, Vector3 endPos)
    {
        _startPos = startPos;
        _endPos = endPos;
        _dir = (_endPos - _startPos).normalized;
    }
     
    public override bool GetBulletPosition(ref Vector3 p, float dt)
    {
        p = p + _dir * StartSpeed * dt;
        // Example: with a span of 10, speed 25 and dt 0.1, each step moves 2.5, so the fourth step
        // reaches 10 and returns false.
        if ((p - _startPos).magnitude >= (_endPos - _startPos).magnitude )
        {
            IsAlive = false;
        }
        return IsAlive;
    }

    #region 子弹特性

    protected override float xSpeed()
    {
        return StartSpeed * (new Vector2(_dir.x, _dir.z).magnitude / _dir.magnitude);
    }
    protected override float ySpeed()
    {
        return StartSpeed * _dir.y / _dir.magnitude;
    }
    #endregion
}
