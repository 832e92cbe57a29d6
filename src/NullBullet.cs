/*
 * A straight-line bullet with no loaded prefab. It registers an empty object carrying UnitObj, so
 * it is tracked and flies like LineBullet but has nothing to draw.
 */
using UnityEngine;

   class NullBullet : Bullet
{
       Vector3 _dir ;
   
    public NullBullet(Role role,Vector3 startPos, Vector3 endPos, int row, int col, int bulletName)
        : base(role, startPos, endPos, row, col, bulletName)
	{
        _dir = (_endPos - startPos).normalized ;
    }
    protected override void CreateSpriteAnimation(Vector3 pos)
    {
        bullet = new GameObject("NullBullet");

        _unitObj = bullet.AddComponent<UnitObj>();
        _unitObj.unit = this;

        Level.Instance.unitManager.AddUnit(_unitObj);
    }
    // The interface for server callback

    public override void SetStartEndPos(Vector3 startPos, Vector3 endPos)
    {
        _startPos = startPos;
        _endPos = endPos;
        _dir = (_endPos - startPos).normalized;
    }

    public override bool GetBulletPosition(ref Vector3 p, float dt)
    {
        p = p + _dir * StartSpeed * dt;
        // The bullet is dead once the distance travelled from the start reaches the distance to
        // the end.
        if ((p - _startPos).magnitude >= (_endPos - _startPos).magnitude)
        {
            IsAlive = false;
        }
        return IsAlive;
    }
}
