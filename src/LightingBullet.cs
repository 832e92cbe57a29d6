/*
 * A beam bullet: a stretched effect from the start point to the end point, plus separate start and
 * end effect objects. Its flight time is simulated by elapsed time alone rather than by moving a
 * visible projectile. SetStartEndPos marks the beam for one re-aim, which PlayWithRotation applies
 * on its next call along with a width that alternates on each call.
 */
using UnityEngine;
using AutoGenerate.Type;

class LightingBullet : Bullet
{
    Vector3 _dir;
    float _deltaTime;

    private GameObject _bulletStart;
    private GameObject _bulletEnd;
    private bool _widthScale;
    /// <summary>
    /// Set when the end points change, and cleared once PlayWithRotation has re-aimed the beam.
    /// </summary>
    private bool needRotate; //这个参数是为了设置一次旋转

    public LightingBullet(Role role, Vector3 startPos, Vector3 endPos, int row, int col, int bulletName) : base(role, startPos, endPos, row, col, bulletName)
    {
        // _dir is set here, before the factory's Init calls CreateSpriteAnimation, which uses it
        // to aim the beam.
        _dir = (_endPos - startPos).normalized;
        _deltaTime = 0;
        _widthScale = false;
        needRotate = false;
    }

    // The interface for server callback
    public override  void SetStartEndPos(Vector3 startPos, Vector3 endPos)
    {
        // Only a real change of either end point triggers a re-aim.
        if ( _startPos != startPos ||  _endPos != endPos)
        {
            needRotate = true;
            _startPos = startPos;
            _endPos = endPos;
            _dir = (_endPos - startPos).normalized;
        }
    }
    protected override void CreateSpriteAnimation(Vector3 pos)
    {
        animNode = Resources.Load(UnitResourcePath + UnitResourceName) as GameObject;
        animNode = Object.Instantiate(animNode, pos, Camera.mainCamera.transform.rotation) as GameObject;

        bullet = new GameObject(animNode.name);
        // The root is pushed 10 units along the camera's forward axis.
        bullet.transform.position = pos + Camera.mainCamera.transform.forward * 10f ;
        animNode.transform.parent = bullet.transform;
        Quaternion rot;
        rot = new Quaternion();
        // The beam's local up axis is turned to point from the start to the end.
        rot.SetFromToRotation(new Vector3(0, 1f, 0f), _dir);
        animNode.transform.localRotation = rot;
        

        _unitObj = bullet.AddComponent<UnitObj>();
        _unitObj.unit = this;

        Level.Instance.unitManager.AddUnit(_unitObj);

        // The start and end effects are extra prefabs found at the same path with "_start" and
        // "_end" suffixes.
        _bulletStart = Resources.Load(UnitResourcePath + UnitResourceName +"_start") as GameObject;
        _bulletEnd = Resources.Load(UnitResourcePath + UnitResourceName + "_end") as GameObject;
        _bulletStart = Object.Instantiate(_bulletStart) as GameObject;
        _bulletEnd = Object.Instantiate(_bulletEnd) as GameObject;
        _bulletStart.transform.parent = bullet.transform;
        _bulletEnd.transform.parent = bullet.transform;
        _bulletStart.transform.position = _startPos;
        _bulletEnd.transform.position = _endPos;
        if (!isVisiable)
        {
            SetVisiable(false);
        }
    }

    public override void SetVisiable(bool visiable, bool child = false)
    {
        isVisiable = visiable;
        if (isVisiable)
        {
            bullet.SetActiveRecursively(true);
            _bulletStart.SetActiveRecursively(true);
            _bulletEnd.SetActiveRecursively(true);
        }
        else
        {
            bullet.SetActiveRecursively(false);
            _bulletStart.SetActiveRecursively(false);
            _bulletEnd.SetActiveRecursively(false);
        }
    }
    public override bool GetBulletPosition(ref Vector3 p ,float dt)
    {
        _deltaTime += dt;

        // p is not moved. The check adds the distance covered so far, StartSpeed times total
        // elapsed time, to p's offset from the start. Example: with a span of 10, speed 20 and p
        // at the start, the bullet ends once 0.5 s have accumulated.
        if ((_dir * StartSpeed * _deltaTime + p - _startPos).magnitude >= (_endPos - _startPos).magnitude)
        {
            return false;
        }
         
        return true;
    }
    
    public override void  PlayWithRotation(UnitAnimationState state, Vector3 dir)
    {
        // The beam's Y scale is the span divided by 4.8, so a 9.6 span gives 2.
        float dis = (_endPos - _startPos).magnitude ;

        Vector3 rot = this.animNode.transform.localScale ;
        float width = 0.3f;
        if (_widthScale)
        {
            width = 1.5f;
        }
        // The width toggles on every call between 0.3 and 1.5.
        _widthScale = !_widthScale;
        rot.Set(width, dis/4.8f, width);
        this.animNode.transform.localScale = rot ;
        if (!needRotate) return;
        needRotate = false;
        Quaternion rotation;
        rotation = new Quaternion();
        rotation.SetFromToRotation(new Vector3(0, 1f, 0f), _dir);
        animNode.transform.localRotation = rotation;
        _bulletStart.transform.position = _startPos ;
        _bulletEnd.transform.position = _endPos;
    }

    protected override float xSpeed()
    {
        return StartSpeed * (new Vector2(_dir.x, _dir.z).magnitude / _dir.magnitude);
    }
    protected override float ySpeed()
    {
        return StartSpeed * _dir.y / _dir.magnitude;
    }

}
