/*
 * Base projectile unit. Its speed and air resistance come from the bullet property table, its
 * visual is the prefab named after the bullet's enum value, and its movement is driven by a
 * ControllerBullet. The factory builds a subclass and then calls Init, which creates the visual
 * and then the controller. FireTarget starts the flight and stores an end callback, which
 * CallBulletEnd later invokes with the target building and the end point. Subclasses override
 * GetBulletPosition to advance the position each step and report whether the bullet is still
 * flying.
 */
using UnityEngine;
using AutoGenerate.Type;
using System.Collections.Generic;

class Bullet : Unit
{
    public bool IsAlive ;
	protected DelBulletEnd _delBulletEnd;
    protected Unit _firerUnit;
    protected BuildingBase TargetBuilding;
    protected List<Unit> _UnitTarget;
    private float _bulletDamagePerAttack;
    private int _bulletName ;
    public SoldierSniper Soldier;
  
	/// <summary>
	/// Start and end of the flight, which the server callback can replace through SetStartEndPos.
	/// </summary>
	public Vector3 _startPos = new Vector3(0, 0, 0);
	public Vector3 _endPos = new Vector3(0, 0, 0);
	public float Gravity = -98;
	public Vector3 LandingPos = Vector3.zero;


    private float _startSpeed;

    /// <summary>
    /// 风阻
    /// </summary>
    private float _windResistance;

    protected ControllerBullet _controllerBullet;
    
    protected GameObject bullet;
    protected GameObject animNode;

	/// <summary>
	/// The base constructor body runs before any subclass constructor body, so StartSpeed and
	/// WindResistance are already loaded when, for example, ParabolaBullet builds its Parabola.
	/// </summary>
	public Bullet(Role role,Vector3 startPos, Vector3 endPos, int row, int col,int bulletName )
		: base(role, startPos, row, col, UnitType.Bullet, false)
    {
        _bulletName = bulletName;
		_startPos = startPos;
		_endPos = endPos;
        IsAlive = true;
        InitBulletProperty();
    }

    public override void Init(int type)
    {
		// The visual must come first: it creates _unitObj, which CreateController passes to the
		// ControllerBullet.
		CreateSpriteAnimation(_startPos);
        CreateController();
        _unitObj.controller = _controller;
	}

	public override void Dismantle ()
	{
		base.Dismantle ();
		// Clearing the callback means a later CallBulletEnd does nothing.
		_delBulletEnd = null;
	}

    protected override void  CreateSpriteAnimation(Vector3 pos)
    {
        animNode =  Resources.Load(UnitResourcePath + UnitResourceName) as GameObject;
        // The instance takes the main camera's rotation so the effect faces the view; it is then
        // parented under a plain root object that carries UnitObj.
        animNode = Object.Instantiate(animNode, pos, Camera.mainCamera.transform.rotation) as GameObject;
       
	    bullet = new GameObject(animNode.name);
        bullet.layer = LayerMask.NameToLayer("Game");
        animNode.layer = LayerMask.NameToLayer("Game");	
        
		bullet.transform.position = pos;
		bullet.transform.rotation = Camera.mainCamera.transform.rotation;
        animNode.transform.parent = bullet.transform;


        _unitObj = bullet.AddComponent<UnitObj>();
		_unitObj.unit = this;

		// The unit is registered with the level's unit manager as soon as its object exists.
		Level.Instance.unitManager.AddUnit(_unitObj);

        if (!isVisiable)
        {
            SetVisiable(false);
        }
    }

    //specific
    public override void SetVisiable(bool visiable, bool child = false)
    {
        isVisiable = visiable;
        if (isVisiable)
        {
            // Toggles the whole root hierarchy, including the parented effect.
            bullet.SetActiveRecursively(true);
        }
        else
        {
		    bullet.SetActiveRecursively(false);
        }
    }
    public override void SetScale(float s)
    {
        return;
    }

    public override void UpdateTopHintPosition()
	{ 
	}

    protected override void UpdateTopOffset()
    { 
    }
    // The interface for server callback
    public virtual void SetStartEndPos(Vector3 startPos, Vector3 endPos)
    {
        _startPos = startPos;
        _endPos = endPos;
    }
    /// <summary>
    /// The base version reports that there is no further flight. Subclasses move p by one step of
    /// dt and return whether the bullet is still alive.
    /// </summary>
    public virtual bool GetBulletPosition(ref Vector3 p, float dt)
    {
        return false ;
    }

    protected override void CreateController()
    {
        _controller = _controllerBullet = new ControllerBullet(_unitObj, _endPos);
    }

    /// <summary>
    /// Pushes the current _endPos to the controller, for use after SetStartEndPos has moved the end
    /// point.
    /// </summary>
    public void UpdateController() 
    {
        _controllerBullet.TargetPos = _endPos;   
    }
    
    #region  子弹特性
    protected void InitBulletProperty()
    {
        _startSpeed = CharacterDefineData.Instance.Manager.BulletPropertyData.GetPropertyByKeyName((AutoGenerate.Type.BulletName)_bulletName).BulletSpeed;
        _windResistance = CharacterDefineData.Instance.Manager.BulletPropertyData.GetPropertyByKeyName((AutoGenerate.Type.BulletName)_bulletName).AirResistance;
    }

    public void SetSpeed(float sp)
    {
        _startSpeed = sp;
    }
    #endregion
    
    /// <summary>
    /// A null target keeps whatever TargetBuilding was already set, so a repeat call with no target
    /// still reports the earlier building.
    /// </summary>
    public virtual void FireTarget(DelBulletEnd del = null, BuildingBase target = null)
	{
        _controllerBullet.Command((int)ControllerBullet.CommandType.FireTarget);
		_delBulletEnd = del;
		if (target != null)
		{
			TargetBuilding = target;
		}
    }

	public void CallBulletEnd()
	{
		if (_delBulletEnd != null)
		{
			_delBulletEnd(TargetBuilding, _endPos);
		}
	}
    #region 基本信息
    protected override string UnitResourceName
    {
        // The prefab name is the enum member's name, so TankBullet loads
        // "Unit/Bullets/Fx/TankBullet".
        get { return ((AutoGenerate.Type.BulletName)_bulletName).ToString(); }
    }
    protected override string UnitResourcePath
    {
        get { return "Unit/Bullets/Fx/"; }
    }

    /// <summary>
    /// Base bullets report zero velocity components; trajectory subclasses override these.
    /// </summary>
    protected virtual float xSpeed()
    {
        return 0;
    }
    protected virtual float ySpeed()
    {
        return 0;
    }
    // 渲染播放
    public virtual void PlayWithRotation(UnitAnimationState state, Vector3 dir)
    {
    }

    public float StartSpeed { get { return _startSpeed; } }
    public float WindResistance { get { return _windResistance; } }
    public int BulletName
    {
        get { return _bulletName; }
    }
    public Unit FirerUnit
    {
        get { return _firerUnit; }
        set { _firerUnit = value; }
    }
    public List<Unit> UnitTargets
    {
        get { return _UnitTarget; }
    }
    public float BulletDamagePerAttack
    {
        get { return _bulletDamagePerAttack; }
    }

    /// <summary>
    /// The target list is stored by reference together with the damage each hit deals.
    /// </summary>
    public void SetUnitTargets(List<Unit> targets, float damagePerAttack)
    {
        _UnitTarget = targets;
        _bulletDamagePerAttack = damagePerAttack;
    }
    #endregion


    public delegate void DelBulletEnd(BuildingBase target, Vector3 pos);
}
