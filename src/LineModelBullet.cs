/*
 * A straight-line bullet whose root is world-aligned instead of facing the camera, with the
 * model's local up axis turned along the start-to-end direction.
 */
using UnityEngine;

   class LineModelBullet : LineBullet
{
       Vector3 _dir;
    public LineModelBullet(Role role, Vector3 startPos, Vector3 endPos, int row, int col, int bulletName)
        : base(role, startPos, endPos, row, col, bulletName)
	{
    }
    protected override void CreateSpriteAnimation(Vector3 pos)
    {
        base.CreateSpriteAnimation(pos);
        bullet.transform.rotation = Quaternion.identity;
    }
    public override void PlayWithRotation(UnitAnimationState state, Vector3 dir)
    {
        // The direction is recomputed from the current end points, so it follows any
        // SetStartEndPos change.
        Vector3 d = (_endPos - _startPos).normalized;
        Quaternion rot;
        rot = new Quaternion();
        rot.SetFromToRotation(new Vector3(0, 1f, 0f), d);

        animNode.transform.localRotation = rot;
    }
}
