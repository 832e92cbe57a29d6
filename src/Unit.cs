/*
 * Runs one battlefield unit: a tk2d sprite that faces the camera, wrapped in a UnitObj game
 * object, together with clip selection by state and facing, hit points and death, visual effects,
 * and the choice of which enemy building to attack. Init must run after construction, because it
 * builds the sprite, the UnitObj and the controller that most members read. Each tick, Update(dt)
 * advances the timed effects (hp bar, flash, fade, bump, drop) and steps the sprite, and
 * LateUpdate empties the per-frame favorite cache. Targeting runs from SelBuildingTarget to
 * SelFavoriteBuildingTarget, then through wall and path checks on the NavAgent. Static caches of
 * recent picks, attack routes and favorite buildings are shared by every unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Navigation.Agent;
using AutoGenerate.Type;
using Replays;
using Navigation;

class Unit : AnimationInterface
{
	/// <summary>
	/// Radius handed to the NavAgent in the constructor and exposed through UnitSize. It is the
	/// same for every unit.
	/// </summary>
	private const float	_unitSize = 3;
	/// <summary>
	/// Path length limit that SelBuildingTarget passes into SelFavoriteBuildingTarget. It is also
	/// squared there to bound the wall search (40 gives 1600).
	/// </summary>
	public const float availableDist = 40;
	public const float availableDiffDist = 5;
	
	public string UnitName { get { return UnitResourceName; } }
	/// <summary>
	/// Prefab name appended to UnitResourcePath when the sprite is loaded. It also builds the death
	/// sound key and is checked for "Priest" in StartTelport. Subclasses override it.
	/// </summary>
	protected virtual string UnitResourceName { get { return "Unit"; } }
	protected virtual string UnitSelectedPathName { get { return "Plat/tkData/Sprite/heroSelectedPlat"; } }
	protected virtual string UnitDpsBuffPlat { get { return "Plat/tkData/Sprite/EquipAddDPSBuff"; } }
	protected virtual string UnitHPBuffPlat { get { return "Plat/tkData/Sprite/EquipAddHPBuff"; } }
	protected virtual string UnitShadowPathName { get { return "Plat/tkData/Sprite/unitShadow"; } }
    /// <summary>
    /// Folder of the unit prefab. It switches on the quality setting, so Low quality loads from the
    /// tkDataLow set.
    /// </summary>
    protected virtual string UnitResourcePath
    {
        get
        {
            if (ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Low)
                return "Building/tkDataLow/Sprite/";
            else
                return "Building/tkData/Sprite/";
        }
    }
	protected string UnitFxPath { get { return "Skill/Fx/"; } }

	/// <summary>
	/// Values index _animatedStateString, so their order must stay in step with that array.
	/// skill1Cast maps to "Skill1", and death (8) maps to the same "Death" prefix as Death (5).
	/// </summary>
	public enum UnitAnimationState
	{
		Idle = 0,
		Walk = 1,
		Attack = 2,
		Ready = 3,
		Throw = 4,
		Death = 5,
        skill1Cast = 6,
        skill2Cast = 7,
        death = 8,
        Construct = 9
	}

	/// <summary>
	/// Values index _orientationString. SetOrientation treats indices 3 to 5 (_225, _270, _315) as
	/// the mirrored side, and Orientation() maps them back onto 2 to 0, so reordering members
	/// changes clip names.
	/// </summary>
	public enum UnitOrientation
	{
		_45 = 0, 
		_90 = 1,
		_135 = 2,
		_225 = 3,
		_270 = 4,
		_315 = 5,
        _0 = 6,
        _180 = 7,
	}
	
	public enum UnitType
	{
		Soldier = 0,
		Hero = 1,
		Tower = 2,
		Bullet = 3,
		Trap = 4,
        Villager = 5,
        Worker = 6,
        Building = 7,
        /// <summary>
        /// Common shares its value with Soldier, so code comparing UnitType values cannot tell them
        /// apart.
        /// </summary>
        Common = Soldier,
	}

	public int id;
	/// <summary>
	/// Shared counter from which Init hands each unit the next id. The id is what replay KillUnit
	/// ops record.
	/// </summary>
	public static int curId = 0;
    public tk2dAnimatedSprite animatedSprite { get; set; }
    public AnimationRecord animationRecord { get; set; }	
	/// <summary>
	/// Transform of the animated sprite, cached in Init right after the sprite exists. Position and
	/// top-hint math read this field.
	/// </summary>
	protected Transform			_animatedSpriteTransformCatch;	
	
	public bool isVisiable = false;

    public Color FlashColor = new Color(1, 1, 0, 1);
    public AutoGenerate.Type.UnitScale TroopUnitScale = AutoGenerate.Type.UnitScale.Large;

    /// <summary>
    /// Clip names are built as state prefix, an optional "01"/"02" variant, then orientation
    /// suffix. For example, Attack facing _90 gives "Attack01_90" or "Attack02_90".
    /// </summary>
    private readonly string[] _animatedStateString = new string[] { "Idle", "Walk", "Attack", "Ready", "Throw", "Death", "Skill1", "Skill2", "Death", "Construct" };
    private readonly string[] _orientationString = new string[] { "_45", "_90", "_135", "_225", "_270", "_315", "_0", "_180" };
	
	protected Role		_role;
	
	protected UnitObj	_unitObj;
	protected ControllerBase _controller;
	
	protected GameObject _selectedPlat;
	protected GameObject _hpPlat;
	protected GameObject _dpsPlat;
	protected GameObject _unitShadow;
    protected GameObject _freeze;

    protected int row;
    protected int col;

    /// <summary>
    /// Hit points are kept as bytes through BufferBite and reached only through the _hp property.
    /// </summary>
    private byte[] _hpBytes;
    /// <summary>
    /// Fixed at construction. It drives sprite scaling and death handling, and forms the key for
    /// the target caches.
    /// </summary>
    private readonly UnitType _unitType;
    private int _unitSubType;
    public Vector3 startPos;
    protected TopHintManager _topHintManager;
    private float _lastDamageShowInterval;
    public NavPoly targetPoly;
    public BuildingWall linkedWall;
    public Vector3 linkedWallEdgePt = Vector3.zero;
    private bool _telporting;

    /// <summary>
    /// Only stores state and builds the NavAgent. The scene objects come later from Init, so the
    /// unit cannot be moved, shown or animated before Init runs. visialbe becomes isVisiable, which
    /// CreateSpriteAnimation checks to hide the new sprite.
    /// </summary>
    public Unit(Role role, Vector3 pos, int row, int col, UnitType unitType, bool visialbe = false)
    {
        startPos = pos;
        this.row = row;
        this.col = col;
        _role = role;
        isVisiable = visialbe;
        _orientation = UnitOrientation._45;
        _dir = new Vector3(0, 0, 0);
        _lastPlayclip = 0;
        _animationState = UnitAnimationState.Idle;
        _isFlip = false;
        _navAgent = new NavAgent(Level.Instance.gameScene.GetNavMesh(), _unitSize);
        FaceDir = new Vector3(0, 0, 0);
        _unitType = unitType;
        _bIsDead = false;
        IsInCommand = false;
    }

    /// <summary>
    /// Every read decodes the byte buffer and every write re-encodes it. A first read with nothing
    /// stored fills the buffer through BufferBite.Bite before decoding.
    /// </summary>
    protected float _hp
    {
        get
        {
            if(_hpBytes == null)
            {
                _hpBytes = BufferBite.Bite((long)1);
            }
            return BufferBite.DebiteFloat(_hpBytes);
        }
        set
        {
            _hpBytes = BufferBite.Bite(value);
        }
    }

    public UnitType GetUnitType
    {
        get { return _unitType; }
    }

    public float UnitSize
    {
        get { return _unitSize; }
    }

  	/// <summary>
  	/// Order matters here. CreateSpriteAnimation creates _unitObj and animatedSprite, and the
  	/// transform cache needs the sprite. CreateController, which may be overridden, reads _unitObj,
  	/// and UpdateTopOffset needs both the sprite and its transform. Ids come from the static curId,
  	/// so they rise by one per initialised unit.
  	/// </summary>
  	public virtual void Init(int type)
    {
        id = curId++;
		_unitSubType = type;
        CreateSpriteAnimation(startPos);
        _animatedSpriteTransformCatch = animatedSprite.transform;
        CreateController();
        _unitObj.controller = _controller;
		UpdateTopOffset();

        _topHintManager = new TopHintManager();
        // The hint stack starts at the sprite's top point; UpdateTopHintPosition moves it later.
        _topHintManager.startPosition = _animatedSpriteTransformCatch.position + GetTopOffset();
        _topHintManager.dir = Camera.mainCamera.transform.up;
    }

    /// <summary>
    /// Takes a bar from the pool only when none is held, registers it with the hint manager under
    /// ProcessBar and re-sorts the hints. Later calls just show and reposition it. Does nothing
    /// until Init has made the hint manager.
    /// </summary>
    protected void ShowHp()
    {
        if (_topHintManager == null)
            return;

        if (_hpProgressBar == null)
        {
            GameObject go = ObjectPoolManager.Instance.CreateObject("ui/HpBar");
            go.name = "unit_hpBar";
            _hpProgressBar = go.GetComponent<ItemProgressBar>();

            Level.Instance.AttachGameUI(_hpProgressBar.transform);
            // Kept hidden until the hint manager shows it below.
            _hpProgressBar.gameObject.SetActiveRecursively(false);
            _topHintManager.Add(go, TopHintType.ProcessBar, 1.2f);
            UISprite spr = _hpProgressBar.processBar.foreground.GetComponent<UISprite>();
            spr.spriteName = "HpColor";

            _topHintManager.Sort();
        }
        _topHintManager.Show(TopHintType.ProcessBar);
        _topHintManager.RePosition();
        _hpProgressBar.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Returns the bar to the pool and nulls the field, so the next ShowHp takes a fresh one. When
    /// no bar is held it returns at once.
    /// </summary>
    protected virtual void HideHp()
    {
        if (_topHintManager == null)
            return;
       
        if (_hpProgressBar == null)
        {
            return;
        }
        _topHintManager.Remove(_hpProgressBar.gameObject);
        ObjectPoolManager.Instance.RemoveObject("ui/HpBar", _hpProgressBar.gameObject);
        _hpProgressBar = null;
    }
    /// <summary>
    /// Subclasses override this to supply their own controller; Init wires the result into
    /// _unitObj.
    /// </summary>
    protected virtual void CreateController()
    {
        _controller = new ControllerBase(_unitObj);
    }
    /// <summary>
    /// Reads and writes the UnitObj position, not the sprite transform. SetPositionImmediate also
    /// pushes the value onto the transform.
    /// </summary>
    public Vector3 Position
    {
        get { return _unitObj.Position; }
        set { _unitObj.Position = value; }
    }
	public virtual bool CanFly()
	{
		return false;
	}
	
	public virtual float FlyHeight()
	{
		return 12.0f;
	}
    public virtual bool RangeAttack()
    {
        return false;
    }
    /// <summary>
    /// Moves the unit at once by setting the stored position, copying it to the root transform and
    /// re-placing the top hints to match.
    /// </summary>
    public void SetPositionImmediate(Vector3 pos)
    {
		Position = pos;
        _unitObj.transform.position = Position;
        UpdateTopHintPosition();
    }

    public ControllerBase controller { 
		get {
			return _controller;
		} 
	}

    public Role Role
    {
        get { return _role; }
    }

	public NavAgent NavAgent
	{
		get { return _navAgent; }
	}
	
	protected NavAgent _navAgent;
    protected bool _isBump = false;
    protected float _bumpTime = 0.0f;
    protected float _bumpDeltaTime = 0.0f;
    protected float _bumpScale = 0.0f;
    protected Vector3 _bumpBakScale;

    protected bool _isDrop = false;

    protected float _dropTime = 0.0f;
    protected float _dropDeltaTime = 0.0f;
    protected Vector3 _dropScale;
    protected Vector3 _dropBakScale;
    protected float _dropY = 0.0f;
    protected float _dropbakY = 0.0f;

    protected bool _isFlash = false;
    protected float _flashTime = 0.0f;
    protected float ls = 0.0f;
    protected Color _nowColor;
    protected Color _bakColor;
    protected Color _initColor;

    protected bool _isFade = false;
    protected float _fadeTime = 0.0f;
    protected float _fadedeltaTime = 0.0f;

    private Material _bakMaterial;
    private Material _effectMaterial;

    public float BeatBackRemove;
    public float BeatBackPauseTime;
	
    /// <summary>
    /// Loads the prefab, instantiates it with the camera's rotation and parents it under a new
    /// empty root that carries the UnitObj. The root is registered with the unit manager. Ground
    /// unit types get a scale of 5 × cell size × SizeAdjust; for example, cell size 2 and
    /// SizeAdjust 1 give 10. Other types keep the prefab scale. The tinted color is saved as
    /// _initColor, which SetFlash(false) restores.
    /// </summary>
    protected virtual void CreateSpriteAnimation(Vector3 pos)
    {
		// Falls back to a cell size of 1 when the scene has no map.
		float _size = Level.Instance.gameScene.sceneMap == null ? 1 : Level.Instance.gameScene.sceneMap.buildCellSize;

        GameObject tmp = Resources.Load(UnitResourcePath + UnitResourceName) as GameObject;
        tmp = UnityEngine.Object.Instantiate(tmp, pos, Camera.mainCamera.transform.rotation) as GameObject;
        GameObject obj = new GameObject(tmp.name);
        obj.transform.position = pos;
        obj.transform.rotation = Camera.mainCamera.transform.rotation;
        tmp.transform.parent = obj.transform;

        _unitObj = obj.AddComponent<UnitObj>();

        _unitObj.unit = this;

        Level.Instance.unitManager.AddUnit(_unitObj);
        animatedSprite = tmp.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
        if (animatedSprite != null)
        {
			animatedSprite.bManuUpdate = false;
            animatedSprite.color = ConfigManager.Instance.NowSceneColorSoldier;
        }
		if(_unitType == UnitType.Soldier || _unitType == UnitType.Hero || _unitType == UnitType.Villager || _unitType == UnitType.Worker)
			animatedSprite.scale = new Vector3(5.0f * _size * SizeAdjust, 5.0f * _size * SizeAdjust);

        animatedSprite.RefreshGeometry();
        _initColor = animatedSprite.color;

        // A unit created invisible also has its AI disabled, through SetVisiable.
        if (!isVisiable)
            SetVisiable(false, false);
    }

    /// <summary>
    /// Unregisters and destroys the root object, clears the top hints, then cleans and drops the
    /// sprite. Each step is guarded by its own null check.
    /// </summary>
    public virtual void Dismantle()
    {
        if (_unitObj != null)
        {
            Level.Instance.unitManager.RemoveUnit(_unitObj);
            UnityEngine.Object.Destroy(_unitObj.gameObject);
        }

        if (_topHintManager != null)
            _topHintManager.Clear();

        if (animatedSprite)
        {
            animatedSprite.Clean();
            animatedSprite = null;
        }
    }

    /// <summary>
    /// The first call only creates the ring, parents it to the unit root and pushes it 1.5 along
    /// the camera's forward axis. show is applied only on later calls.
    /// </summary>
    public void ShowHideSelectedPlat(bool show)
    {
        if (_selectedPlat == null)
        {
            _selectedPlat = Resources.Load(UnitSelectedPathName) as GameObject;
            _selectedPlat = UnityEngine.Object.Instantiate(_selectedPlat) as GameObject;
            _selectedPlat.transform.parent = _unitObj.transform;
            _selectedPlat.transform.localPosition = new Vector3(0, 0, 0);
            Vector3 pos = _selectedPlat.transform.position;
            _selectedPlat.transform.position = pos + Camera.mainCamera.transform.forward * 1.5f;
        }
        else
        {
            _selectedPlat.SetActiveRecursively(show);
        }
    }

    /// <summary>
    /// Created lazily, and only when asked to show. It is placed 5 along the camera's forward axis,
    /// farther from the camera than the unit root. Later calls switch it only when its active state
    /// differs from show.
    /// </summary>
    public void ShowHideDpsPlat(bool show)
    {
        if (_dpsPlat == null)
        {
            if (show)
            {
                _dpsPlat = Resources.Load(UnitDpsBuffPlat) as GameObject;
                _dpsPlat = UnityEngine.Object.Instantiate(_dpsPlat) as GameObject;
                _dpsPlat.transform.parent = _unitObj.transform;
                _dpsPlat.transform.localPosition = new Vector3(0, 0, 0);
                Vector3 pos = _dpsPlat.transform.position;
                _dpsPlat.transform.position = pos + Camera.mainCamera.transform.forward * 5.0f;
                _dpsPlat.SetActiveRecursively(show);
                _dpsPlat.SetActiveRecursively(show);
            }
        }
        else if (_dpsPlat.activeSelf != show)
        {
            _dpsPlat.SetActiveRecursively(show);
        }
    }

    /// <summary>
    /// Same lazy pattern as ShowHideDpsPlat, for the hp buff marker.
    /// </summary>
    public void ShowHideHpPlat(bool show)
    {
        if (_hpPlat == null)
        {
            if (show)
            {
                _hpPlat = Resources.Load(UnitHPBuffPlat) as GameObject;
                _hpPlat = UnityEngine.Object.Instantiate(_hpPlat) as GameObject;
                _hpPlat.transform.parent = _unitObj.transform;
                _hpPlat.transform.localPosition = new Vector3(0, 0, 0);
                Vector3 pos = _hpPlat.transform.position;
                _hpPlat.transform.position = pos + Camera.mainCamera.transform.forward * 5.0f;
                _hpPlat.SetActiveRecursively(show);
                _hpPlat.SetActiveRecursively(show);
            }
        }
        else if (_hpPlat.activeSelf != show)
        {
            _hpPlat.SetActiveRecursively(show);
        }
    }

    /// <summary>
    /// Created on the first show and parented to the sprite transform, so it follows the sprite.
    /// After that it is only toggled.
    /// </summary>
    public void ShowHideFreeze(bool show)
    {
        if (_freeze == null && show)
        {
            _freeze = Resources.Load("Skill/Fx/FreezeHero") as GameObject;
            _freeze = UnityEngine.Object.Instantiate(_freeze) as GameObject;
            _freeze.transform.parent = animatedSprite.transform;
            _freeze.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (_freeze != null)
        {
            _freeze.SetActiveRecursively(show);
        }
    }

    /// <summary>
    /// Acts only at Low quality; at any other setting it returns at once. The shadow is parented to
    /// the sprite and scaled 5 × cell size. For flyers it is lowered by FlyHeight (12 unless
    /// overridden) so it sits under the raised sprite.
    /// </summary>
    public void ShowHideShadow(bool show)
    {
        if (ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Low)
        {
            
        }
        else
        {
            return;
        }
        if (_unitShadow == null && show)
        {
			float _size = Level.Instance.gameScene.sceneMap == null ? 1 : Level.Instance.gameScene.sceneMap.buildCellSize;
            _unitShadow = Resources.Load(UnitShadowPathName) as GameObject;
            _unitShadow = UnityEngine.Object.Instantiate(_unitShadow) as GameObject;
            tk2dSprite tmpSprite = _unitShadow.GetComponent("tk2dSprite") as tk2dSprite;
            _unitShadow.transform.parent = animatedSprite.transform;
			tmpSprite.scale = new Vector3(5.0f * _size, 5.0f * _size);
            _unitShadow.transform.localPosition = new Vector3(0, 0, 0);
            Vector3 pos = _unitShadow.transform.position;
            if (CanFly())
                pos.y -= FlyHeight();
            _unitShadow.transform.position = pos + Camera.mainCamera.transform.forward * 1.5f;
        }
        else if (_unitShadow != null)
        {
            _unitShadow.SetActiveRecursively(show);
        }
    }

    public GameObject Shadow{ get { return _unitShadow; } }

    public void AdjustShadowPosition()
    {
    }

    /// <summary>
    /// Starting a flash saves the current color as the blend base and resets the timer, and Update
    /// then cycles the color. A second start while flashing does nothing. Stopping restores
    /// _initColor, not the saved base.
    /// </summary>
    public void SetFlash(bool flash, float time = 1.5f)
    {
        if (flash && _isFlash == false)
        {
            _isFlash = true;
            _bakColor = animatedSprite.color;
            _nowColor = _bakColor;
            ls = 0.0f;
            _flashTime = time;
        }
        if (!flash && _isFlash == true)
        {
            _isFlash = false;
            SetColor(_initColor);
        }
    }

    /// <summary>
    /// Restarts the fade timer, and Update then lowers alpha from 1 to 0 over time seconds. It also
    /// drops any running flash, clears the controller's IsColor flag and swaps in the shader effect
    /// with no extra texture.
    /// </summary>
    public void SetFade(float time)
    {
        _isFade = true;
        SetColor(ConfigManager.Instance.NowSceneColorSoldier);
        _controller.IsColor = false;
        _isFlash = false;

        PlayShaderEffect("Custom/PremulVertexColorAttach", string.Empty, string.Empty);
        _fadedeltaTime = 0.0f;
        _fadeTime = time;
    }

    public void SetColor(Color c)
    {
        animatedSprite.color = c;
    }
    private Vector3	_topOffset;
    /// <summary>
    /// Offset from the sprite base to above its top: along the sprite's up axis by corner value z,
    /// plus 30 toward the camera. It is recomputed only in Init and in overrides.
    /// </summary>
    protected virtual void UpdateTopOffset()
    {
        Vector4 offset = animatedSprite.GetPositionCorner();

        _topOffset = _animatedSpriteTransformCatch.up * offset.z + -Camera.mainCamera.transform.forward * 30.0f;
    }
    public Vector3 GetTopOffset()
    {
        return _topOffset;
    }
    /// <summary>
    /// Same point moved 10 along the camera's forward axis, so 20 toward the camera in all.
    /// </summary>
    public Vector3 GetTopOffset2()
    {
        return _topOffset + Camera.mainCamera.transform.forward * 10.0f;
    }
    /// <summary>
    /// A point between the base and the top at a fraction drawn from Replays.Random.value, giving
    /// effects a random height on the sprite.
    /// </summary>
    public Vector3 GetRandomOffset()
    {
        Vector4 offset = animatedSprite.GetPositionCorner();
        return _animatedSpriteTransformCatch.up * offset.z * Replays.Random.value;
    }
    /// <summary>
    /// Turns the sprite's triggerPos into a world point. The up part scales a difference of two
    /// corner values by trigger.y, and the sideways part scales another difference by trigger.x.
    /// The sprite's own flipped flag picks which corner pairs are used, and the sideways term
    /// changes sign when the unit is mirrored.
    /// </summary>
    public virtual Vector3 GetTrigerrPos()
    {
        Vector4 offset = animatedSprite.GetPositionCorner();
        Vector2 trigger = animatedSprite.triggerPos;
        if (_isFlip == true)
        {
            if (animatedSprite.flipped == true)
                return Position + (offset.x - offset.y) * trigger.y * _animatedSpriteTransformCatch.up - (offset.z - offset.w) * trigger.x * _animatedSpriteTransformCatch.right;

            else
                return Position + (offset.w - offset.z) * trigger.y * _animatedSpriteTransformCatch.up - (offset.y - offset.x) * trigger.x * _animatedSpriteTransformCatch.right;
        }
        else
        {
            if (animatedSprite.flipped == true)
                return Position + (offset.x - offset.y) * trigger.y * _animatedSpriteTransformCatch.up + (offset.z - offset.w) * trigger.x * _animatedSpriteTransformCatch.right;

            else
                return Position + (offset.w - offset.z) * trigger.y * _animatedSpriteTransformCatch.up + (offset.y - offset.x) * trigger.x * _animatedSpriteTransformCatch.right;
        }
    }
    public virtual void Destroy()
    {
        Dismantle();
    }
    /// <summary>
    /// Visibility and AI always change together here. SetVisiableNotDisableAI changes visibility
    /// while leaving the AI as it is.
    /// </summary>
    public virtual void SetVisiable(bool visiable, bool child = false)
    {
        SetVisiableNotDisableAI(visiable, child);
        EnableAI(visiable);
    }

    /// <summary>
    /// child=true activates the sprite's whole hierarchy; otherwise only its own object is
    /// activated. Showing brings back the shadow and buff markers but not the selection ring.
    /// Hiding also hides every top hint and the ring. The flag is stored even before a sprite
    /// exists.
    /// </summary>
    public virtual void SetVisiableNotDisableAI(bool visiable, bool child = false)
    {
        isVisiable = visiable;

        if (!animatedSprite)
            return;
        if (isVisiable)
        {
            if (child)
            {
                animatedSprite.gameObject.SetActiveRecursively(true);
            }
            else
            {
                animatedSprite.gameObject.SetActive(true);
            }
            if (_unitShadow)
            {
                _unitShadow.SetActive(true);
            }
            if (_dpsPlat)
            {
                _dpsPlat.SetActiveRecursively(true);
            }
            if (_hpPlat)
            {
                _hpPlat.SetActiveRecursively(true);
            }
        }
        else
        {
            if (_topHintManager != null)
                _topHintManager.HideAll();

            animatedSprite.gameObject.SetActiveRecursively(false);
            if (_unitShadow)
            {
                _unitShadow.SetActiveRecursively(false);
            }

            if (_selectedPlat)
            {
                _selectedPlat.SetActiveRecursively(false);
            }
            if (_dpsPlat)
            {
                _dpsPlat.SetActiveRecursively(false);
            }
            if (_hpPlat)
            {
                _hpPlat.SetActiveRecursively(false);
            }
        }
    }

    public void EnableAI(bool enable)
    {
        _unitObj.EnableAI(enable);
    }

    public bool IsPlaying()
    {
        return AnimationManager.Instance.IsPlaying(this);
    }
    public void ClearPreLoadFx(FxPool.PreLoadFxName fxName)
    {
        FxPool.Instance.ClearPreloadFx(fxName);
    }

    /// <summary>
    /// Returns null while the unit is inactive or hidden, so no pooled effect is taken. Otherwise
    /// it takes one from the pool and places it at pos.
    /// </summary>
    public GameObject PlayPreLoadFx(FxPool.PreLoadFxName fxName, Vector3 pos)
    {
        if (!GetIsActive())
        {
            return null;
        }
        FxPair fxobject;
        FxPool.Instance.RequestAPreloadFx(fxName, out fxobject);

        if (fxobject != null && fxobject.effect != null)
        {
            fxobject.effect.transform.position = pos;
        }

        return fxobject.effect;
    }

    /// <summary>
    /// pos picks the anchor: 0 is the sprite position, 1 the trigger point, 2 half the top offset,
    /// 3 the sprite pushed 50 along the camera forward, and 4 the top. Other values keep the pool's
    /// placement. force bypasses the active check, as Dead uses it after hiding the unit. lastTime
    /// and size, when above 0, override the start lifetime and start size of every child particle
    /// system.
    /// </summary>
    public GameObject PlayPreLoadFx(FxPool.PreLoadFxName fxName, int pos = 0, Transform t = null, float lastTime = -1, float size = -1, bool force = false)
    {
        if (!GetIsActive() && !force)
        {
            return null;
        }
        FxPair fxobject;
        FxPool.Instance.RequestAPreloadFx(fxName, out fxobject, t);
        
        if (fxobject != null && fxobject.effect != null)
        {
            if (pos == 1)
            {
                fxobject.effect.transform.position = GetTrigerrPos();
            }
            else if (pos == 0)
            {
                fxobject.effect.transform.position = _animatedSpriteTransformCatch.position;
            }
            else if (pos == 2)
            {
                fxobject.effect.transform.position = _animatedSpriteTransformCatch.position + GetTopOffset() / 2;
            }
            else if (pos == 3)
            {
                fxobject.effect.transform.position = _animatedSpriteTransformCatch.position;
                Vector3 tPos = fxobject.effect.transform.position;
                fxobject.effect.transform.position = tPos + Camera.mainCamera.transform.forward*50;
            }
            else if (pos == 4)
            {
                fxobject.effect.transform.position = _animatedSpriteTransformCatch.position + GetTopOffset();
            }
            if (lastTime > 0)
            {
                ParticleSystem[] allPS = fxobject.effect.GetComponentsInChildren<ParticleSystem>();
                if (allPS != null)
                {
					foreach(var ps in allPS)
					{
						ps.startLifetime = lastTime;
					}
                }
            }
			if(size > 0)
			{
               ParticleSystem[] allPS = fxobject.effect.GetComponentsInChildren<ParticleSystem>();
                if (allPS != null)
                {
					foreach(var ps in allPS)
					{
						ps.startSize = size;
					}
                }				
			}
        }

        return fxobject.effect;
    }

    /// <summary>
    /// Saves the original shared material on the first call only, so chained effects still restore
    /// that one. The new material copies the current main texture. When parameterName is not empty,
    /// a texture loaded from textureName is set under that name.
    /// </summary>
    public void PlayShaderEffect(string name, string parameterName = "", string textureName = "")
    {
        if (_bakMaterial == null)
            _bakMaterial = animatedSprite.renderer.sharedMaterial;
        
        _effectMaterial = new Material(Shader.Find(name));
        _effectMaterial.SetTexture("_MainTex", animatedSprite.renderer.material.GetTexture("_MainTex"));
        if(!parameterName.Equals(string.Empty))
            _effectMaterial.SetTexture(parameterName, Resources.Load(textureName) as Texture);
        animatedSprite.renderer.material = _effectMaterial;
    }

    /// <summary>
    /// Restores the saved material and clears _effectMaterial, which stops Update from re-applying
    /// the effect.
    /// </summary>
    public void PlayShaderEffectEnd()
    {
        animatedSprite.renderer.material = _bakMaterial;
        _effectMaterial = null;
    }

	/// <summary>
	/// Loads and instantiates a new copy from Skill/Fx on each call and hands it to FxPool, either
	/// following the sprite transform or standing free. Returns null when the unit is inactive
	/// (unless force) or the prefab is missing. lastTime also sets LeEffect.liftTime when that
	/// component exists.
	/// </summary>
	public GameObject PlayFx(string fxName, int pos = 1, bool needFollow = false, float lastTime = -1, float size = -1, bool isCheckParticle = false, bool force = false)
	{
        if (!GetIsActive() && !force)
        {
            return null;
        }
		var tmp = Resources.Load(UnitFxPath + fxName) as GameObject;
		if (tmp != null)
		{
	        tmp = UnityEngine.Object.Instantiate(tmp) as GameObject;
	        tmp.transform.transform.position = _animatedSpriteTransformCatch.position;
	        if (pos == 1)//一半的位置
	        {
				tmp.transform.transform.position = tmp.transform.transform.position + GetTopOffset() / 2;
	        }
	        else if (pos == 2)//顶部的位置
	        {
				tmp.transform.transform.position = tmp.transform.transform.position + GetTopOffset();
	        }
	
	        if (needFollow)
	        {
				FxPool.Instance.AddFollowFx(tmp, _animatedSpriteTransformCatch, isCheckParticle);
	        }
	        else
	        {
				FxPool.Instance.AddFx(tmp);
	        }
	        
	        if (lastTime > 0)
	        {
	            LeEffect leEffect = tmp.GetComponent<LeEffect>();
	            if (leEffect != null)
	                leEffect.liftTime = lastTime;
	
	              ParticleSystem[] allPS = tmp.GetComponentsInChildren<ParticleSystem>();
	              if (allPS != null)
				  {
					foreach(var ps in allPS)
					{
						ps.startLifetime = lastTime;
					}
				  }
	          }
			if(size > 0)
			{
				ParticleSystem[] allPS = tmp.GetComponentsInChildren<ParticleSystem>();
                if (allPS != null)
				{
					foreach(var ps in allPS)
					{
						ps.startSize = size;
					}
				}
			}
		}
        return tmp;
    }

    /// <summary>
    /// Only tower sources produce a hit effect here. Tower7 plays its frost hit through the tower
    /// itself, pushed 5 along the camera's forward axis. The other listed towers play on this unit
    /// at pos. Any other source shows nothing.
    /// </summary>
    public virtual void PlayAttackEffect(Unit source, Vector3 pos)
    {
        if (source.GetUnitType == UnitType.Tower)
        {
            BuildingTowerUnit tmp = source as BuildingTowerUnit;
            if (tmp.GetTowerType == BuildingType.Tower7)
            {
                tmp.PlayPreLoadFx(FxPool.PreLoadFxName.frostBullet_hit, pos + Camera.mainCamera.transform.forward*5);
            }
            else if (tmp.GetTowerType == BuildingType.Tower1)
            {
                PlayPreLoadFx(FxPool.PreLoadFxName.arrowBullet_hit, pos);
            }
            else if (tmp.GetTowerType == BuildingType.Tower2)
            {
                PlayPreLoadFx(FxPool.PreLoadFxName.bowBullet_hit, pos);
            }
            else if (tmp.GetTowerType == BuildingType.Tower3)
            {
                PlayPreLoadFx(FxPool.PreLoadFxName.aABullet_hit, pos);
            }
			else if (tmp.GetTowerType == BuildingType.Tower4)
            {
                PlayPreLoadFx(FxPool.PreLoadFxName.cannonBullet_hit, pos);
            }
        }
        
    }

    public bool GetFlip()
    {
        return _isFlip;
    }

	/// <summary>
	/// Mirrors the sprite by negating scale.x. The bump and drop backup scales are negated too, so
	/// restoring them when those effects end keeps the current facing.
	/// </summary>
	public virtual void SetFlip(bool f)
	{
		if(animatedSprite != null)
		{
	        if (f != _isFlip)
	        {
	            animatedSprite.scale = new Vector3(-animatedSprite.scale.x, animatedSprite.scale.y, animatedSprite.scale.z);
	            _dropBakScale = new Vector3(-_dropBakScale.x, _dropBakScale.y, _dropBakScale.z);
	            _bumpBakScale = new Vector3(-_bumpBakScale.x, _bumpBakScale.y, _bumpBakScale.z);
	            _isFlip = f;
	        }
		}
	}

    /// <summary>
    /// Ignored while a bump runs. Update grows scale.y at scale per second for time seconds,
    /// shrinks it at the same rate for the same span, then restores the backup.
    /// </summary>
    public void SetBump(float scale, float time = 0.5f)
    {
        if (!_isBump)
        {
            _bumpScale = scale;
            _bumpTime = time;
            _bumpDeltaTime = 0.0f;
            _isBump = true;
            _bumpBakScale = animatedSprite.scale;
        }
    }

    /// <summary>
    /// Ignored while a drop runs. It raises the sprite at once by y × time and enlarges it by scale
    /// × time. Update takes both back at the same rate over time seconds, then snaps to the saved
    /// scale and height. For example, y 20 and time 0.5 lift it 10 now, then lower it 20 per second
    /// for 0.5 s.
    /// </summary>
    public void SetDrop(Vector3 scale, float y, float time)
    {
        if (!_isDrop)
        {
            _dropScale = scale;
            _dropTime = time;
            _dropDeltaTime = 0.0f;
            _isDrop = true;
            _dropBakScale = animatedSprite.scale;
            _dropY = y;
            _dropbakY = animatedSprite.transform.position.y;
            animatedSprite.scale = _dropBakScale + scale * time;
            animatedSprite.transform.position = new Vector3(animatedSprite.transform.position.x,
                                                            animatedSprite.transform.position.y + y * time,
                                                            animatedSprite.transform.position.z);
        }
    }

    public void OnDraw()
    {
    }
	
	/// <summary>
	/// Builds the clip name from the current state and the drawn orientation, and Idle always
	/// unmirrors first. Idle, Attack and Construct pick variant 01 or 02 with even odds from
	/// Replays.Random; other states have a single clip.
	/// </summary>
	private void PlayClip(float speedScale = 1.0f)
	{
		if (_animationState == UnitAnimationState.Idle)
        {
            SetFlip(false);
        }

        if (_animationState == UnitAnimationState.Idle || _animationState == UnitAnimationState.Attack
            || _animationState == UnitAnimationState.Construct)
        {
            if (Replays.Random.Range(0.0f, 100.0f) < 50.0f)
                AnimationManager.Instance.Play(this, _animatedStateString[(int)_animationState] + "01" + _orientationString[(int)Orientation()], speedScale);
            else
                AnimationManager.Instance.Play(this, _animatedStateString[(int)_animationState] + "02" + _orientationString[(int)Orientation()], speedScale);
        }
        else
        {
            AnimationManager.Instance.Play(this, _animatedStateString[(int)_animationState] + _orientationString[(int)Orientation()], speedScale);
        }
	}

	/// <summary>
	/// Direction-driven entry. It is skipped when state, direction and last entry point (1) are all
	/// unchanged. Soldiers with soldierType 2 use the eight-way GetTargetOrientationComplet for
	/// Attack and Ready; every other case uses the six-way GetTargetOrientation.
	/// </summary>
	public void PlayClip(UnitAnimationState state, Vector3 dir, float speedScale = 1.0f)
	{
        if (state == _animationState && GetDir() == dir && _lastPlayclip == 1)
            return;

        _dir = dir;
		_lastPlayclip = 1;
		if (GetUnitType == Unit.UnitType.Soldier)
		{
			Soldier sd = this as Soldier;
			if(sd.soldierType == 2)
			{
	            if (state == Unit.UnitAnimationState.Attack || state == Unit.UnitAnimationState.Ready)
	                PlayClip(state, GetTargetOrientationComplet(dir), speedScale, _lastPlayclip);
	            else
	                PlayClip(state, GetTargetOrientation(dir), speedScale, _lastPlayclip);
			}
			else
	        	PlayClip(state, GetTargetOrientation(dir), speedScale, _lastPlayclip);
		}
		else
	        PlayClip(state, GetTargetOrientation(dir), speedScale, _lastPlayclip);
	}
	
    private UnitOrientation _orientation = UnitOrientation._45;
    private Vector3 _dir = new Vector3(0, 0, 0);
    protected bool _isFlip = false;
    /// <summary>
    /// Which PlayClip entry last ran: 1 is direction-driven, 2 (the default) is orientation-driven,
    /// and 3 is by clip name. The direction overload compares against 1.
    /// </summary>
    private int _lastPlayclip = 0;
    private UnitAnimationState _animationState = UnitAnimationState.Idle;
	public Vector3 FaceDir = new Vector3(0, 0, 0);

	
	/// <summary>
	/// Towers never animate through this path. The call returns early when state and orientation
	/// already match, so repeating it does not restart the clip. source is stored for the direction
	/// overload's check.
	/// </summary>
	public void PlayClip(UnitAnimationState state, UnitOrientation orientation = UnitOrientation._45, float speedScale = 1.0f, int source = 2)
	{
		if (GetUnitType == UnitType.Tower)
			return;

        if (state == _animationState && GetOrientation() == orientation)
            return;

        _lastPlayclip = source;
        SetAnimationState(state);
        SetOrientation(orientation);

        PlayClip(speedScale);
	}
	
	/// <summary>
	/// Plays an explicit clip name, bypassing state and orientation. Storing 3 makes the next
	/// direction-driven call always play.
	/// </summary>
	public virtual void PlayClip(string clipname,float speedScale = 1.0f)
	{
		_lastPlayclip = 3;
		AnimationManager.Instance.Play(this, clipname, speedScale);
	}
	
    public void PauseAnimation()
    {
        AnimationManager.Instance.Pause(this);
    }

    public void ResumeAnimation()
    {
        AnimationManager.Instance.Resume(this);
    }

    public bool IsPause()
    {
        return AnimationManager.Instance.IsPause(this);
    }

    /// <summary>
    /// Indices 3 to 5 (_225, _270, _315) mirror the sprite. All others unmirror it, including _0
    /// and _180.
    /// </summary>
    protected void SetOrientation(UnitOrientation orientation)
    {
        _orientation = orientation;
        if ((int)_orientation >= (int)UnitOrientation._225 && (int)_orientation <= (int)UnitOrientation._315)
        {
            SetFlip(true);
        }
        else
        {
            SetFlip(false);
        }
    }

    public UnitOrientation GetOrientation()
    {
        return _orientation;
    }

    public Vector3 GetDir()
    {
        return _dir;
    }

    /// <summary>
    /// The orientation whose art is drawn. When the sprite is mirrored, index i maps to 5 − i, so
    /// _225 becomes _135, _270 becomes _90 and _315 becomes _45.
    /// </summary>
    private UnitOrientation Orientation()
    {
        if (_isFlip == true)
        {
            return (UnitOrientation)(5 - (int)_orientation);
        }
        return _orientation;
    }

    private void SetAnimationState(UnitAnimationState state)
    {
        _animationState = state;
    }

    public UnitAnimationState GetAnimationState()
    {
        return _animationState;
    }

	
	/// <summary>
	/// Multiplies onto the current scale, so repeated calls compound. The bump and drop backups are
	/// left as they are.
	/// </summary>
	public virtual void SetScale(float s)
	{
		animatedSprite.scale *= s;
	}
	
	/// <summary>
	/// Sorts dir into six sectors from the x/z signs and ratios, with thresholds 1.05 times those
	/// of GetTargetOrientation. For example, (1, 0, 2.05) gives _45 there but _90 here, since 2.05
	/// is not above 2.1. dir is stored as FaceDir.
	/// </summary>
	public void SetFaceDir(Vector3 dir)
	{
		const float adjust = 1.05f;
		if(dir.x >= 0  && dir.z >= 0)
		{
			if(dir.z > dir.x * 2 * adjust)
			{
				SetOrientation(UnitOrientation._45);
			}
			else if(dir.x > dir.z * 2 * adjust)
			{
				SetOrientation(UnitOrientation._135);
			}
			else
			{
				SetOrientation(UnitOrientation._90);
			}
		}
		else if(dir.x >= 0  && dir.z < 0)
		{
			if(-dir.z > dir.x * adjust)
			{
				SetOrientation(UnitOrientation._225);
			}
			else
			{
				SetOrientation(UnitOrientation._135);
			}
		}
		else if(dir.x < 0  && dir.z < 0)
		{
			if(-dir.z > -dir.x * 2 * adjust)
			{
				SetOrientation(UnitOrientation._225);
			}
			else if(-dir.x > -dir.z * 2 * adjust)
			{
				SetOrientation(UnitOrientation._315);
			}
			else
			{
				SetOrientation(UnitOrientation._270);
			}
		}
		else
		{
			if(dir.z > -dir.x * adjust)
			{
				SetOrientation(UnitOrientation._45);
			}
			else
			{
				SetOrientation(UnitOrientation._315);
			}
		}
		FaceDir = dir;
	}
	
	/// <summary>
	/// Same sectors, found from the angle. rot is the atan2 angle in degrees within the quadrant
	/// plus that quadrant's base (45, 135, 225 or 315), and it is returned. For example, (1, 0, 1)
	/// measures 45°, which is below 67.5, so the result is _90 and the method returns 90. The
	/// mixed-sign quadrants split only at 45°.
	/// </summary>
	public float SetFaceDirSlow(Vector3 dir)
	{
		float rot;
		if (dir.x >= 0 && dir.z >= 0)
		{
			rot = Mathf.Atan2(dir.x ,dir.z) * 180 / Mathf.PI;
			if (rot < 22.5)
			{
				SetOrientation(UnitOrientation._45);
			}
			else if (rot < 67.5)
			{
				SetOrientation(UnitOrientation._90);
			}
			else 
			{
				SetOrientation(UnitOrientation._135);
			}
			rot += 45;
		}
		else if (dir.x >= 0 && dir.z < 0)
		{
			rot = Mathf.Atan2(-dir.z , dir.x) * 180 / Mathf.PI;
			if (rot < 45)
			{
				SetOrientation(UnitOrientation._135);
			}
			else
			{
				SetOrientation(UnitOrientation._225);
			}
			rot += 135;
		}
		else if (dir.x < 0 && dir.z < 0)
		{
			rot = Mathf.Atan2(-dir.x , -dir.z) * 180 / Mathf.PI;
			if (rot < 22.5)
			{
				SetOrientation(UnitOrientation._225);
			}
			else if (rot < 67.5)
			{
				SetOrientation(UnitOrientation._270);
			}
			else 
			{
				SetOrientation(UnitOrientation._315);
			}
			rot += 225;
		}
		else
		{
			rot = Mathf.Atan2(dir.z , -dir.x) * 180 / Mathf.PI;
			if (rot < 45)
			{
				SetOrientation(UnitOrientation._315);
			}
			else
			{
				SetOrientation(UnitOrientation._45);
			}
			rot += 315;
		}
		return rot;
	}
	
	/// <summary>
	/// Six-way pick with no _0 or _180. The two mixed-sign quadrants split in two at the diagonal;
	/// the others split in three at 2:1 ratios. A zero vector falls into the first branch and gives
	/// _90.
	/// </summary>
	public UnitOrientation GetTargetOrientation(Vector3 dir)
	{
		if(dir.x >= 0  && dir.z >= 0)
		{
			if(dir.z > dir.x * 2)
			{
				return UnitOrientation._45;
			}
			else if(dir.x > dir.z * 2)
			{
				return UnitOrientation._135;
			}
			else
			{
				return UnitOrientation._90;
			}
		}
		else if(dir.x >= 0  && dir.z < 0)
		{
			if(-dir.z > dir.x)
			{
				return UnitOrientation._225;
			}
			else
			{
				return UnitOrientation._135;
			}
		}
		else if(dir.x < 0  && dir.z < 0)
		{
			if(-dir.z > -dir.x * 2)
			{
				return UnitOrientation._225;
			}
			else if(-dir.x > -dir.z * 2)
			{
				return UnitOrientation._315;
			}
			else
			{
				return UnitOrientation._270;
			}
		}
		else
		{
			if(dir.z > -dir.x)
			{
				return UnitOrientation._45;
			}
			else
			{
				return UnitOrientation._315;
			}
		}
	}
	
	/// <summary>
	/// Eight-way variant. The mixed-sign quadrants gain a middle band that returns _180 (x ≥ 0, z
	/// &lt; 0) or _0 (x &lt; 0, z ≥ 0). For example, (1, 0, −1) has neither side above twice the
	/// other, so it gives _180.
	/// </summary>
	public UnitOrientation GetTargetOrientationComplet(Vector3 dir)
	{
		if(dir.x >= 0  && dir.z >= 0)
		{
			if(dir.z > dir.x * 2)
			{
				return UnitOrientation._45;
			}
			else if(dir.x > dir.z * 2)
			{
				return UnitOrientation._135;
			}
			else
			{
				return UnitOrientation._90;
			}
		}
		else if(dir.x >= 0  && dir.z < 0)
		{
			if(-dir.z > dir.x * 2)
			{
				return UnitOrientation._225;
			}
			else if(dir.x > -dir.z * 2)
			{
				return UnitOrientation._135;
			}
			else
			{
				return UnitOrientation._180;
			}
		}
		else if(dir.x < 0  && dir.z < 0)
		{
			if(-dir.z > -dir.x * 2)
			{
				return UnitOrientation._225;
			}
			else if(-dir.x > -dir.z * 2)
			{
				return UnitOrientation._315;
			}
			else
			{
				return UnitOrientation._270;
			}
		}
		else
		{
			if(dir.z > -dir.x * 2)
			{
				return UnitOrientation._45;
			}
			else if(-dir.x > dir.z * 2)
			{
				return UnitOrientation._315;
			}
			else
			{
				return UnitOrientation._0;
			}
		}
	}
    public virtual bool IsDead()
    {
        return _bIsDead;
    }

    /// <summary>
    /// Runs only once, because the flag blocks repeats. Heroes stay visible on death; every other
    /// type is hidden with its AI off. Soldiers play a death sound keyed on the lowercased
    /// UnitName. The listed soldier types spawn a pooled death effect with force set, since the
    /// unit is already hidden.
    /// </summary>
    protected virtual void Dead()
    {
        if (_bIsDead)
            return;
        _bIsDead = true;
        _hp = 0;
        if (GetUnitType != UnitType.Hero)
        {
            SetVisiable(false, false);
        }
		
		if(GetUnitType == UnitType.Soldier)
		{
	        AudioManager.Instance.PlayClip("sfx_" + UnitName.ToLower() + "_death", AudioManager.AudioType.sfx);
		}
		
		if(GetUnitType == UnitType.Soldier)
		{
			Soldier sd = this as Soldier;
			if(sd.soldierType == (int)SoldierType.Wolf || sd.soldierType == (int)SoldierType.Yuri || sd.soldierType == (int)SoldierType.ParamyxaVirus)
			{
                PlayPreLoadFx(FxPool.PreLoadFxName.soldier_death, 0, null, -1, -1, true);
			}
			if (sd.soldierType == (int)SoldierType.Chariot || (sd.soldierType == (int)SoldierType.Tank))
			{
                PlayPreLoadFx(FxPool.PreLoadFxName.tank_death, 0, null, -1, -1, true);
			}
			if (sd.soldierType == (int)(SoldierType.Golem))
			{
				PlayPreLoadFx(FxPool.PreLoadFxName.golem_death, 0, null, -1, -1, true);
			}
		}
        // Hides the aim marker on the last building this unit chose.
        if (lastTargetBuilding != null && lastTargetBuilding.aimObj != null)
        {
            lastTargetBuilding.aimObj.SetActiveRecursively(false);
        }
        _topHintManager.HideAll();
    }

    /// <summary>
    /// Hides the aim marker on the last chosen building without changing any other state.
    /// </summary>
    public void DisableAimObj()
    {
        if (lastTargetBuilding != null && lastTargetBuilding.aimObj != null)
        {
            lastTargetBuilding.aimObj.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// With bTakeDamage, the full hp goes through TakeDamage, so refraction charges, replay
    /// handling and the KillUnit op all apply. Without it, the unit dies directly and no replay op
    /// is recorded.
    /// </summary>
    public virtual void Kill(bool bTakeDamage = false)
    {
        if (bTakeDamage)
            TakeDamage(_hp);
        else
        {
            _hp = 0;
            Dead();
        }
    }

    /// <summary>
    /// Damage is capped at current hp. While refraction charges remain, each positive hit is
    /// cancelled whole at the cost of one charge; for example, 2 charges and a 50 hit give 0 damage
    /// and leave 1 charge. Returns the hp left, and a dead unit returns 0 with nothing changed.
    /// </summary>
    public virtual float TakeDamage(float damage)
    {
        if(IsDead())
        {
            return 0;
        }
        
        if(damage > _hp)
            damage = _hp;
        
        if(damage > 0)
        {
            if(_refractionNumber > 0)
            {
                damage = 0;

                _refractionNumber--;
            }

            // The SkillFX hint follows the charges left after this hit.
            if (_refractionNumber > 0)
                _topHintManager.Show(TopHintType.SkillFX);
            else
                _topHintManager.Hide(TopHintType.SkillFX);
        }

        if(damage > 0)
        {

			// Convert.ToInt32 rounds halves to even, so 2.5 removes 2 and 3.5 removes 4.
			_hp -= Convert.ToInt32(damage);
            if(Level.Instance.levelTime - _lastDamageShowInterval > 0.5)
            {
                _lastDamageShowInterval = Level.Instance.levelTime;
            }
        }
        // The death test uses floored hp, so 0.9 counts as dead.
        bool tmp = (Mathf.FloorToInt(_hp) <= 0);
        if (tmp == true)
        {
            // During a replay the unit is held at 1 hp instead of dying here. Live play calls Dead
            // and records a KillUnit op carrying this unit's id.
            if(Level.Instance.IsReplay() == true)
            {
                _hp = 1.0f;
            }
            else
            {
                Dead();
            }
            if(Level.Instance.IsReplay() == false)
            {	//add op
                if(Level.Instance.gameScene.replay != null)
                {
                    Level.Instance.gameScene.replay.AddOp(new ReplayOp(OpType.KillUnit, Vector3.zero, Level.Instance.levelTime, id));
                }
            }

        }
        return _hp;
    }

    /// <summary>
    /// Fills the bar and keeps it shown for 3 seconds, while Update counts down and hides it.
    /// </summary>
    protected void ShowHp(int curHp, int maxHp)
    {
        ShowHp();
        _hpProgressBar.FillData(string.Empty, null, maxHp, curHp, ItemProgressBar.ProgressType.HP, ItemProgressBar.TextSuffixFormat.Empty, true);
        _hpShowTimer = 3.0f;
    }

    protected ItemProgressBar _hpProgressBar;
    private float _hpShowTimer = 0.0f;
	
    protected tk2dAnimatedSprite	_priestTeleportSprite;

    private bool _bIsDead = false;

    /// <summary>
    /// Sets the sprite's bManuUpdate flag; CreateSpriteAnimation starts it at false.
    /// </summary>
    public void SetManulUpdate(bool value)
    {
        if (animatedSprite != null)
            animatedSprite.bManuUpdate = value;
    }

    /// <summary>
    /// Runs once per tick in a fixed order: hp bar timer, flash, fade, bump, drop, shader re-apply,
    /// then the sprite's own step with the same dt.
    /// </summary>
    public virtual void Update(float dt)
    {

        if (_hpShowTimer > 0)
        {
            _hpShowTimer -= dt;
            if (_hpShowTimer <= 0)
            {
                HideHp();
            }
        }
        if (_isFlash == true)
        {
            // After a full period the base color is re-read from the sprite and the cycle starts
            // over, so the flash repeats until SetFlash(false).
            if (ls > _flashTime)
            {
                SetColor(_bakColor);
                _bakColor = animatedSprite.color;
                _nowColor = _bakColor;
                ls = 0.0f;
            }
            else
            {
                // Triangle blend from base to FlashColor over the first half, then back over the
                // second. For example, with _flashTime 1.5 and ls 0.375, halfTime is 0.75 and both
                // weights are 0.5.
                float halfTime = _flashTime / 2;
                if (ls <= _flashTime / 2)
                {
                    _nowColor = _bakColor * ((halfTime - ls) / halfTime) + FlashColor * (ls / halfTime);
                }
                else
                {
                    _nowColor = FlashColor * ((_flashTime - ls) / halfTime) + _bakColor * ((ls - halfTime) / halfTime);
                }
                SetColor(_nowColor);
            }

            ls += dt;
        }
        if (_isFade)
        {
            if (_fadedeltaTime > _fadeTime)
            {
                SetColor(ConfigManager.Instance.NowSceneColorSoldier);
                _isFade = false;
            }
            else
            {
                // Alpha falls linearly under a white tint; for example, fade time 2 at 0.5 s gives
                // 0.75. When the fade finishes, the scene color is restored.
                float tmper = (_fadeTime - _fadedeltaTime) / _fadeTime;
                SetColor(new Color(1, 1, 1, tmper));

                _fadedeltaTime += dt;
            }
        }
        if (_isBump)
        {
            // Grows while under _bumpTime, shrinks up to twice it, then restores the saved scale.
            if (_bumpDeltaTime < _bumpTime)
                animatedSprite.scale = new Vector3(animatedSprite.scale.x, animatedSprite.scale.y + _bumpScale * dt);
            else if (_bumpDeltaTime > _bumpTime && _bumpDeltaTime < 2 * _bumpTime)
                animatedSprite.scale = new Vector3(animatedSprite.scale.x, animatedSprite.scale.y - _bumpScale * dt);
            else
            {
                animatedSprite.scale = _bumpBakScale;
                _isBump = false;
            }

            _bumpDeltaTime += dt;
        }
        if (_isDrop)
        {
            if (_dropDeltaTime < _dropTime)
            {
                animatedSprite.scale = animatedSprite.scale - _dropScale * dt;
                animatedSprite.transform.position = new Vector3(animatedSprite.transform.position.x,
                                                                animatedSprite.transform.position.y - _dropY * dt,
                                                                animatedSprite.transform.position.z);
            }
            else
            {
                animatedSprite.scale = _dropBakScale;
                animatedSprite.transform.position = new Vector3(animatedSprite.transform.position.x,
                                                                _dropbakY,
                                                                animatedSprite.transform.position.z);
                _isDrop = false;
            }

            _dropDeltaTime += dt;
        }
        // When the renderer's material is no longer the effect, that material becomes the new
        // backup and the effect is re-applied with the current main texture.
        if (_effectMaterial != null && animatedSprite.renderer.material != _effectMaterial)
        {
            _bakMaterial = animatedSprite.renderer.sharedMaterial;
            _effectMaterial.SetTexture("_MainTex", animatedSprite.renderer.material.GetTexture("_MainTex"));
            animatedSprite.renderer.material = _effectMaterial;
        }
		// Steps the sprite's animation by the unit's dt.
		if(animatedSprite != null)
        	animatedSprite.Run(dt);
    }

    /// <summary>
    /// Empties the static favorite list on each call, so SelFavoriteBuildingTarget rebuilds it when
    /// it next runs.
    /// </summary>
    public void LateUpdate(float dt)
    {
        _favoriteBuildingList.Clear();
        _favorite = -1;
    }

    public virtual void UpdateTopHintPosition()
    {
        _topHintManager.startPosition = _animatedSpriteTransformCatch.position + GetTopOffset();
        _topHintManager.RePosition();
    }

    /// <summary>
    /// The unit counts as active only when the UnitObj exists, its component is enabled and the
    /// unit is visible. The effect methods check this.
    /// </summary>
    public bool GetIsActive()
    {
        return _unitObj != null && _unitObj.enabled && isVisiable;
    }

    /// <summary>
    /// Reports the favorite from the last list built in SelFavoriteBuildingTarget. That state is
    /// static, so it reflects whichever unit built the list.
    /// </summary>
    public virtual Favorite FavoriteBuildingType
    {
        get
        {
            if (_bHasFavorite)
                return (Favorite)_favorite;
            return Favorite.Empty;
        }
    }

    public virtual float FavoriteAdvantage
    {
        get { return 1.0f; }
    }

    public virtual float SizeAdjust
    {
        get { return 1.0f; }
    }
	
	
	/// <summary>
	/// Static and shared by every unit: buildings matching _favorite, built on demand in
	/// SelFavoriteBuildingTarget and cleared in LateUpdate and ClearCatch. _bHasFavorite holds
	/// whether the role reported a match.
	/// </summary>
	private static readonly List<BuildingBase> 	_favoriteBuildingList = new List<BuildingBase>();
	private static int					_favorite = -1;
	private static bool					_bHasFavorite = false;

    /// <summary>
    /// One remembered target pick: where it was made, the unit-type key, the chosen building, poly
    /// and wall link, and the nav poly the unit stood in.
    /// </summary>
    private class CatchSelTarget
    {
        public BuildingBase target;
        public NavPoly targetPoly;
        public int unitType;
        public BuildingWall linkedWall;
        public Vector3 linkedWallEdgePt;
        public NavPoly inPoly;
        public Vector3 center = Vector3.zero;
        public CatchSelTarget(Vector3 center, int unitType, BuildingBase target, NavPoly targetPoly, BuildingWall linkedWall, Vector3 linkedWallEdgePt)
        {
            Refresh(center, unitType, target, targetPoly, linkedWall, linkedWallEdgePt);
        }
        public void Refresh(Vector3 newCenter, int newUnitType, BuildingBase newTarget, NavPoly newTargetPoly, BuildingWall newLinkedWall, Vector3 newLinkedWallEdgePt)
        {
            center = newCenter;
            target = newTarget;
            targetPoly = newTargetPoly;
            unitType = newUnitType;
            linkedWall = newLinkedWall;
            linkedWallEdgePt = newLinkedWallEdgePt;
        }
    }
    /// <summary>
    /// Static and shared by all units, holding at most 20 entries. CatchLastTargetBuilding fills it
    /// and GetHitLastTargetBuilding reads it.
    /// </summary>
    private static readonly List<CatchSelTarget> _lastTargetList = new List<CatchSelTarget>();

    /// <summary>
    /// A remembered attack route: the building to hit (target) on the way to finalTarget from poly
    /// inPoly, plus any wall link, keyed by type and sub-type.
    /// </summary>
    private class AttackTargetCatch
    {
        public BuildingBase target;
        public BuildingBase finalTarget;
        public NavPoly inPoly;
        public NavPoly targetPoly;
        public int type;
        public int subType;
        public BuildingWall linkedWall;
        public Vector3 linkedWallEdgePt = Vector3.zero;
        public AttackTargetCatch(BuildingBase target, BuildingBase finalTarget, NavPoly inPoly,
            BuildingWall linkedWall, Vector3 linkedWallEdgePt, int type, int subType)
        {
            this.target = target;
            this.finalTarget = finalTarget;
            this.inPoly = inPoly;
            this.linkedWall = linkedWall;
            this.linkedWallEdgePt = linkedWallEdgePt;
            this.type = type;
            this.subType = subType;
        }
    }
    /// <summary>
    /// Static list shared by all units, pruned or emptied by ClearAttackTargetCatches.
    /// </summary>
    private static readonly List<AttackTargetCatch> _attackTargetCatches = new List<AttackTargetCatch>();

    /// <summary>
    /// Resets only the favorite list; ClearAttackTargetCatches also calls this.
    /// </summary>
    public static void ClearCatch()
    {
		_favoriteBuildingList.Clear();
		_favorite = -1;
    }

    /// <summary>
    /// Stores a pick only if center lies on a walkable nav poly. Below 20 entries it appends. When
    /// the list is full it refreshes the first entry whose building is gone, and drops the pick if
    /// there is none.
    /// </summary>
    private void CatchLastTargetBuilding(Vector3 center, int unitType, BuildingBase targetBuilding, NavPoly newTargetPoly, BuildingWall newLinkedWall, Vector3 newLinkedWallEdgePt)
    {
        if (_lastTargetList.Count < 20)
        {
            Vector3 projectiveCenter;
            NavPoly inPoly;
            _navAgent.navMeshQuery.FindPoly(center, Level.Instance.gameScene.WalkingFlag,
                                            out projectiveCenter, out inPoly);
            if (inPoly != null)
            {
                CatchSelTarget info = new CatchSelTarget(center, unitType, targetBuilding, newTargetPoly, newLinkedWall, newLinkedWallEdgePt);
                info.inPoly = inPoly;
                _lastTargetList.Add(info);
            }
        }
        else//replace
        {
            for (int i = 0; i < _lastTargetList.Count; ++i)
            {
                if (_lastTargetList[i].target == null || (_lastTargetList[i].target != null && _lastTargetList[i].target.IsDestroyed()))
                {
                    Vector3 projectiveCenter;
                    NavPoly inPoly;
                    _navAgent.navMeshQuery.FindPoly(center, Level.Instance.gameScene.WalkingFlag,
                                                    out projectiveCenter, out inPoly);
                    if (inPoly != null)
                    {
                        _lastTargetList[i].Refresh(center, unitType, targetBuilding, newTargetPoly, newLinkedWall, newLinkedWallEdgePt);
                        _lastTargetList[i].inPoly = inPoly;
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// A stored pick is reused when its building, poly and wall still stand and its key matches.
    /// center must also lie within 10 of where the pick was made (squared 100) and inside the same
    /// nav poly. The first match wins; otherwise every out value is cleared.
    /// </summary>
    private bool GetHitLastTargetBuilding(Vector3 center, int unitType, out BuildingBase hitBuilding, out NavPoly newTargetPoly, out BuildingWall newLinkedWall, out Vector3 newLinkedWallEdgePt)
    {
        for (int i = 0; i < _lastTargetList.Count; ++i)
        {
            if (_lastTargetList[i].target == null
                || (_lastTargetList[i].target != null && _lastTargetList[i].target.IsDestroyed())
            || (_lastTargetList[i].targetPoly != null && _lastTargetList[i].targetPoly.IsDestroyed())
            || (_lastTargetList[i].linkedWall != null && _lastTargetList[i].linkedWall.IsDestroyed()) || _lastTargetList[i].unitType != unitType)
            {
                continue;
            }
            Vector3 lc = _lastTargetList[i].center;
            if (Vector3.SqrMagnitude(lc - center) <= 10 * 10 && _lastTargetList[i].inPoly.IsInPoly(center))
            {
                hitBuilding = _lastTargetList[i].target;
                newTargetPoly = _lastTargetList[i].targetPoly;
                newLinkedWall = _lastTargetList[i].linkedWall;
                newLinkedWallEdgePt = _lastTargetList[i].linkedWallEdgePt;
                return true;
            }
        }
        hitBuilding = null;
        newTargetPoly = null;
        newLinkedWall = null;
        newLinkedWallEdgePt = Vector3.zero;
        return false;
    }

	/// <summary>
	/// Asks the nav mesh whether the segment crosses a block area carrying the "wall" flag. If it
	/// does, the block's edge point nearest startPt is mapped to a wall of the opposing role.
	/// Returns false when nothing is crossed or no wall stands there.
	/// </summary>
	protected bool IsIntersectedByWall(Vector3 startPt, Vector3 endPt, out BuildingWall intersectwall, out Vector3 intersectPt)
	{
		intersectwall = null;
		NavPoly wallBlockPoly;
		if(!Level.Instance.gameScene.GetNavMesh().IntersectByBlockField(startPt, endPt, Level.Instance.gameScene.GetFlagByName("wall"), out wallBlockPoly, out intersectPt))
		{
			return false;
		}
		Vector3 wallPos = wallBlockPoly.GetEdgePoint(startPt);
		intersectwall = Level.Instance.GetTargetRole(_role).GetWallByPos(wallPos);
		if(intersectwall == null)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Walls with no neighbours are ignored. Each crossed wall adds 10 to a cost, and the crossed
	/// wall farthest from endPt is kept. With maxPathLength above 0, the limit is that cost plus
	/// the end-to-wall and start-to-wall distances; otherwise it is −1. For example, two walls with
	/// the kept one 12 from the end and 8 from the start give 20 + 12 + 8 = 40, so a 45-long path
	/// counts as blocked.
	/// </summary>
	protected bool IsBlockedByWall(bool bRange, Vector3 startPt, Vector3 endPt, float maxPathLength, out BuildingWall intersectwall)
	{
        intersectwall = null;
        float cost = 0.0f;
        float interesectDist = -1.0f;
        List<BuildingWall> bw = Level.Instance.GetTargetRole(_role).wallList;
        for (int i = 0; i < bw.Count; ++i)
		{
			BuildingWall building = bw[i];
			if (building.NeighbourNum == 0)	//have not neighbour wall
				continue;
			if (building.GetBlockPoly().IsIntersectWithSegment(startPt, endPt))
			{
		        cost += 10.0f;
		        float dis = Vector3.Distance(building.Position, endPt);
		        if (interesectDist < 0 || interesectDist < dis)
		        {
                    interesectDist = dis;
                    intersectwall = building;
		        }
		    }
		}
		if(intersectwall == null)
		{
			return false;
		}
		
		if(maxPathLength > 0.0f)
		{
			cost += interesectDist + Vector3.Distance(startPt, intersectwall.Position);
		}
		else
		{
			cost = -1;
		}
        
        NavPoly st;
        int navFlag = Level.Instance.gameScene.WalkingFlag;
        // The start is snapped onto the nearest walkable poly before the path search. Blocked
        // means no path was found, or the path exceeds a positive limit.
        _navAgent.FindNearestPoly(startPt, navFlag, out startPt,out st);      
		if (_navAgent.FindPath(startPt, endPt, navFlag, cost, 0, false))
		{
			if(cost > 0.0f && _navAgent.GetPathTotalLength() > cost)
			{
				return true;
			}
			return false;
		}
		return true;
	}

    /// <summary>
    /// True when a walkable path exists and, if the limit is positive, is no longer than that
    /// limit.
    /// </summary>
    protected bool CanReachTarget(Vector3 startPt, Vector3 endPt, float maxPathLength)
    {
        if (_navAgent.FindPath(startPt, endPt, Level.Instance.gameScene.WalkingFlag, maxPathLength, 0, false))
        {
            if (maxPathLength > 0.0f && _navAgent.GetPathTotalLength() > maxPathLength)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reused buffer for GetValidPolyInRange, shared by both overloads.
    /// </summary>
    private readonly List<NavPoly> _rangeAttackPolyList = new List<NavPoly>();

    /// <summary>
    /// Finds where a ranged unit can stand to hit targetBuilding. The start is the unit's position,
    /// or the nearest point of intersectWall's build poly, snapped onto the nav mesh; the method
    /// returns null if that fails. Candidates are walkable polys within range plus half the block
    /// size. A poly holding the unit wins at once; otherwise the shortest reachable path wins. A
    /// positive maxPathLength first drops candidates farther than that in a straight line.
    /// </summary>
    public NavPoly GetCanRangeAttackAndValidPoly(BuildingBase targetBuilding, float range, float maxPathLength, BuildingWall intersectWall = null)
    {
        Vector3 curpos = Position;
        Vector3 tarpos = curpos;
        int navFlag = Level.Instance.gameScene.WalkingFlag;
        float cost = -1;
        NavPoly selPoly = null;
        if (intersectWall != null)
        {
            tarpos = intersectWall.GetBuildPoly().GetNearestPoint(tarpos);
        }
        NavPoly tarNavPoly;
        _navAgent.FindNearestPoly(tarpos, navFlag, out tarpos, out tarNavPoly);
        if (tarNavPoly == null)
        {
            return null;
        }

        Navigation.NavMesh nav = Level.Instance.gameScene.GetNavMesh();
        float aroundRange = range + targetBuilding.BlockSize * 0.5f;
        nav.GetValidPolyInRange(targetBuilding.Position, aroundRange, navFlag, _rangeAttackPolyList);
        for (int i = 0; i < _rangeAttackPolyList.Count; ++i)
        {
            NavPoly poly = _rangeAttackPolyList[i];
            if (poly.IsInPoly(curpos))
            {
                selPoly = poly;
                break;
            }
            Vector3 pt = poly.GetNearestPoint(curpos);
            if (maxPathLength > 0f)
            {
                float sqrDis = (pt - tarpos).sqrMagnitude;
                if (sqrDis > maxPathLength * maxPathLength)
                {
                    continue;
                }
            }
            if(_navAgent.FindPath(tarpos, pt, tarNavPoly, poly, navFlag, maxPathLength, 0, false))
            {
                float totalDis = _navAgent.GetPathTotalLength();
                if (maxPathLength > 0f && totalDis > maxPathLength)
                {
                    continue;
                }
                if (cost < 0 || cost > totalDis)
                {
                    cost = totalDis;
                    selPoly = poly;
                }
            }
        }
        return selPoly;
    }

    /// <summary>
    /// Same search around a point. The radius is range alone, with no block size added, and by
    /// default there is no path limit.
    /// </summary>
    public NavPoly GetCanRangeAttackAndValidPoly(Vector3 targetPos, float range, float maxPathLength = 0f, BuildingWall intersectWall = null)
    {
        Vector3 curpos = Position;
        Vector3 tarpos = curpos;
        int navFlag = Level.Instance.gameScene.WalkingFlag;
        float cost = -1;
        NavPoly selPoly = null;
        if (intersectWall != null)
        {
            tarpos = intersectWall.GetBuildPoly().GetNearestPoint(tarpos);
        }
        NavPoly tarNavPoly;
        _navAgent.FindNearestPoly(tarpos, navFlag, out tarpos, out tarNavPoly);
        if (tarNavPoly == null)
        {
            return null;
        }

        Navigation.NavMesh nav = Level.Instance.gameScene.GetNavMesh();
        float aroundRange = range;
        nav.GetValidPolyInRange(targetPos, aroundRange, navFlag, _rangeAttackPolyList);
        for (int i = 0; i < _rangeAttackPolyList.Count; ++i)
        {
            NavPoly poly = _rangeAttackPolyList[i];
            if (poly.IsInPoly(curpos))
            {
                selPoly = poly;
                break;
            }
            Vector3 pt = poly.GetNearestPoint(curpos);
            if (maxPathLength > 0f)
            {
                float sqrDis = (pt - tarpos).sqrMagnitude;
                if (sqrDis > maxPathLength * maxPathLength)
                {
                    continue;
                }
            }
            if (_navAgent.FindPath(tarpos, pt, tarNavPoly, poly, navFlag, maxPathLength, 0, false))
            {
                float totalDis = _navAgent.GetPathTotalLength();
                if (maxPathLength > 0f && totalDis > maxPathLength)
                {
                    continue;
                }
                if (cost < 0 || cost > totalDis)
                {
                    cost = totalDis;
                    selPoly = poly;
                }
            }
        }
        return selPoly;
    }

    /// <summary>
    /// First tries to shoot past the crossing wall. If the target lies within range plus half its
    /// block size of the wall point nearest the unit, measured flat, that point is linked; for
    /// example, range 20 and block 6 allow 23. Otherwise it looks for a reachable crossing wall
    /// within that distance of the target. selPoly is left null on every path.
    /// </summary>
    private bool CanRangeAttack(float attackRange, BuildingWall intersectWall, BuildingBase targetBuilding, float maxPathLength, out NavPoly selPoly)
    {
        selPoly = null;
        Vector3 targetPos = targetBuilding.Position;
        Vector3 wallPos = intersectWall.GetBlockPoly().GetNearestPoint(Position);
        Vector3 dis = targetPos - wallPos;
        dis.y = 0;
        float disRange = attackRange + targetBuilding.BlockSize * 0.5f;
        disRange *= disRange;
        if (dis.sqrMagnitude <= disRange)
        {
            linkedWall = intersectWall;
            linkedWallEdgePt = wallPos;
            return true;
        }
        BuildingWall conEp = FindEpNearestIntersectWall(Position, targetPos, attackRange + targetBuilding.BlockSize * 0.5f);
        if (conEp != null)
        {
            int navFlag = Level.Instance.gameScene.WalkingFlag;
            Vector3 epwallPos = conEp.GetBlockPoly().GetNearestPoint(Position);
            if (_navAgent.FindPath(Position, epwallPos, navFlag, maxPathLength, 0, false))
            {
                linkedWall = conEp;
                linkedWallEdgePt = epwallPos;
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Adds a route only if the scan finds no entry that is the same object, that lacks an inPoly,
    /// or that shares inPoly, type and sub-type with it.
    /// </summary>
    private void AddAttackTargetCatch(AttackTargetCatch info)
    {
        for (int i = 0; i < _attackTargetCatches.Count; ++i)
        {
            AttackTargetCatch target = _attackTargetCatches[i];
            if (target == info)
                return;
            if (target.inPoly == null)
            {
                return;
            }
            if (target.inPoly == info.inPoly && target.type == info.type && target.subType == info.subType)
            {
                return;
            }
        }
        _attackTargetCatches.Add(info);
    }
    /// <summary>
    /// Snaps pos onto the nav mesh. Returns the first live route to the same final target, with the
    /// same type and sub-type, whose poly contains pos; for heroes the poly test is skipped.
    /// </summary>
    private AttackTargetCatch GetAttackTargetCatch(BuildingBase finalTarget, int type, int subType, Vector3 pos)
    {
        int navFlag = Level.Instance.gameScene.WalkingFlag;
        NavPoly st;
        _navAgent.FindNearestPoly(pos, navFlag, out pos, out st);
        for (int i = 0; i < _attackTargetCatches.Count; ++i)
        {
            AttackTargetCatch target = _attackTargetCatches[i];
            if (target.target.IsDestroyed() || target.finalTarget != finalTarget || target.inPoly == null
                || target.type != type || target.subType != subType)
            {
                continue;
            }
            if (type == (int)UnitType.Hero || target.inPoly.IsInPoly(pos))
            {
                return target;
            }
        }
        return null;
    }

    /// <summary>
    /// With clean=false, entries whose building, poly or final target is gone are removed, and the
    /// index steps back after each removal. With clean=true, the list is emptied. Both also clear
    /// recent picks and the favorite list.
    /// </summary>
    public static void ClearAttackTargetCatches(bool clean)
    {
        if (!clean)
        {
            for (int i = 0; i < _attackTargetCatches.Count; ++i)
            {
                if (_attackTargetCatches[i].target == null || _attackTargetCatches[i].inPoly == null
                    || _attackTargetCatches[i].finalTarget == null
                    || _attackTargetCatches[i].target.IsDestroyed() || _attackTargetCatches[i].inPoly.IsDestroyed()
                    || _attackTargetCatches[i].finalTarget.IsDestroyed())
                {
                    _attackTargetCatches.RemoveAt(i);
                    --i;
                }
            }
        }
        else
        {
            _attackTargetCatches.Clear();
        }
        _lastTargetList.Clear();
        ClearCatch();
    }

    public void ClearTarget()
    {
        linkedWall = null;
        targetPoly = null;
    }

    public bool IsInCommand { get; set; }

    /// <summary>
    /// Resets linkedWall and targetPoly, then tries in order. Flyers succeed at once. Next comes an
    /// unblocked line to the target's nearest point, then a cached route, then a ranged shot past
    /// the crossing wall, and last the nearest crossing wall as a new target. Apart from flyers and
    /// cache hits, each success is stored as a route from the current poly.
    /// </summary>
    public bool CanAttack(BuildingBase target, float attackRange, out BuildingBase newTarget)
    {
        newTarget = target;
        linkedWall = null;
        targetPoly = null;
        bool bRanger = RangeAttack();
        if (CanFly())
            return true;

        BuildingWall intersectwall;
        Vector3 pos = Position;
        int navFlag = Level.Instance.gameScene.WalkingFlag;
        NavPoly st;
        _navAgent.FindNearestPoly(pos, navFlag, out pos, out st);
        Vector3 tarPos = target.GetBlockPoly().GetNearestPoint(pos);
        // −1 turns off the length test, so only a failed path search counts as blocked.
        if (!IsBlockedByWall(bRanger, pos, tarPos, -1, out intersectwall))
        {
            Vector3 wallPos;
            NavPoly curpos;
            _navAgent.navMeshQuery.FindPoly(Position, Level.Instance.gameScene.WalkingFlag, out wallPos, out curpos);
            AttackTargetCatch info = new AttackTargetCatch(newTarget, target, curpos, linkedWall, linkedWallEdgePt, (int)_unitType, _unitSubType);
            AddAttackTargetCatch(info);
            return true;
        }
        
        AttackTargetCatch catchInfo = GetAttackTargetCatch(target, (int)_unitType, _unitSubType, Position);
        // A stored route lets the unit skip the wall checks when an earlier unit of its kind
        // already solved them from the same poly.
        if (catchInfo != null)
        {
            newTarget = catchInfo.target;
            targetPoly = catchInfo.targetPoly;
            linkedWall = catchInfo.linkedWall;
            linkedWallEdgePt = catchInfo.linkedWallEdgePt;
            return true;
        }

        NavPoly selPoly;
        if (bRanger && CanRangeAttack(attackRange, intersectwall, target, -1, out selPoly))
        {
            if (selPoly != null)
            {
                targetPoly = selPoly;
            }

            Vector3 wallPos;
            NavPoly curpos;
            _navAgent.navMeshQuery.FindPoly(Position, Level.Instance.gameScene.WalkingFlag, out wallPos, out curpos);
            AttackTargetCatch info = new AttackTargetCatch(newTarget, target, curpos, linkedWall, linkedWallEdgePt, (int)_unitType, _unitSubType);
            info.targetPoly = targetPoly;
            AddAttackTargetCatch(info);
            return true;
        }
        // The wall becomes the new target, while the stored route keeps the original building as
        // finalTarget.
        BuildingBase wall = FindNearestNoBlockedWall(pos, tarPos);
        if (wall != null)
        {
            newTarget = wall;
            Vector3 wallPos;
            NavPoly curpos;
            _navAgent.navMeshQuery.FindPoly(Position, Level.Instance.gameScene.WalkingFlag, out wallPos, out curpos);
            AttackTargetCatch info = new AttackTargetCatch(newTarget, target, curpos, linkedWall, linkedWallEdgePt, (int)_unitType, _unitSubType);
            AddAttackTargetCatch(info);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Prefers the crossing wall nearest ep when the unit can path to that wall's closest point.
    /// Failing that, it takes the crossing wall nearest sp, with no path check. Returns null when
    /// no wall with two or more neighbours crosses the segment.
    /// </summary>
    public BuildingWall FindNearestNoBlockedWall(Vector3 sp, Vector3 ep)
    {
        BuildingWall wall = FindEpNearestIntersectWall(sp, ep);
        if (wall != null)
        {
            int navFlag = Level.Instance.gameScene.WalkingFlag;
            Vector3 epwallPos = wall.GetBlockPoly().GetNearestPoint(Position);
            NavPoly st;
            _navAgent.FindNearestPoly(sp, navFlag, out sp, out st);
            if (_navAgent.FindPath(sp, epwallPos, navFlag, -1, 0, false))
            {
                return wall;
            }
        }
        return FindNearestIntersectWall(sp, ep);
    }

    /// <summary>
    /// Among live walls with at least two neighbours whose block poly crosses sp→ep, picks the one
    /// nearest ep. A positive limitRange skips walls farther than that from ep. For walls with
    /// three or more neighbours, a neighbour closer to ep can lower the best distance, but the wall
    /// kept is still the crossing wall.
    /// </summary>
    public BuildingWall FindEpNearestIntersectWall(Vector3 sp, Vector3 ep, float limitRange = -1)
    {
        BuildingWall rstWall = null;
        float ds = -1;
        float limitSr = limitRange * limitRange;
        List<BuildingWall> wallList = Level.Instance.GetTargetRole(_role).wallList;
        for (int i = 0; i < wallList.Count; i++)
        {
            BuildingWall wall = wallList[i];
            if (wall == null || wall.IsDestroyed() || wall.NeighbourNum <= 1)
                continue;
            BuildingWall cw = wall;
            Vector3 pos = cw.Position;
            float dis = (ep - pos).sqrMagnitude;
            if (limitRange > 0f && dis > limitSr)
            {
                continue;
            }
            if (!cw.GetBlockPoly().IsIntersectWithSegment(sp, ep))
            {
                continue;
            }
            if (ds < 0f || ds > dis)
            {
                ds = dis;
                rstWall = cw;
            }
            if (wall.NeighbourNum >= 3)
            {
                List<BuildingWall> ns = wall.NeighbourWalls;
                foreach (BuildingWall n in ns)
                {
                    pos = n.Position;
                    dis = (ep - pos).sqrMagnitude;
                    if (ds < 0f || ds > dis)
                    {
                        ds = dis;
                        rstWall = cw;
                    }
                }
            }
        }
        return rstWall;
    }

    /// <summary>
    /// Same filter with no range limit, ranked by distance to sp instead of ep.
    /// </summary>
    public BuildingWall FindNearestIntersectWall(Vector3 sp, Vector3 ep)
    {
        BuildingWall rstWall = null;
        float ds = -1;
        List<BuildingWall> wallList = Level.Instance.GetTargetRole(_role).wallList;
        for (int i = 0; i < wallList.Count; i++)
        {
            BuildingWall wall = wallList[i];
            if (wall == null || wall.IsDestroyed() || wall.NeighbourNum <= 1)
                continue;
            if (!wall.GetBlockPoly().IsIntersectWithSegment(sp, ep))
            {
                continue;
            }
            Vector3 pos = wall.Position;
            float dis = (sp - pos).sqrMagnitude;
            if (ds < 0f || ds > dis)
            {
                ds = dis;
                rstWall = wall;
            }
        }
        return rstWall;
    }

    /// <summary>
    /// Rebuilds the shared list when the favorite changes or the list is empty, then takes the
    /// building whose root is nearest center, skipping fences and walls. Flyers and gold take it at
    /// once, as does any unit with a clear way. Ranged units accept it only if they can shoot past
    /// the crossing wall. Melee units instead look for a reachable matching building linked to a
    /// wall near it. On failure the nearest building is still returned, with false.
    /// </summary>
    protected virtual bool SelFavoriteBuildingTarget(int favorite, Vector3 center, float availablePathLen, bool bRanger, float attackRange, out BuildingBase targetBuilding)
    {
        targetBuilding = null;
        linkedWall = null;
        targetPoly = null;
        Role role = Level.Instance.GetTargetRole(_role);
        bool validFav;
        if (_favorite != favorite || _favoriteBuildingList.Count == 0)
        {
            _favorite = favorite;
            _bHasFavorite = validFav = role.GetAllBuildingByFavorite(favorite, _favoriteBuildingList);
        }
        else
        {
            validFav = _bHasFavorite;
        }
        BuildingBase lastBuilding = null;
        if (_favoriteBuildingList.Count == 0)
            return false;
        float eucliDistM = -1;
        Vector3 eucliDistV = center;
        for (int i = 0; i < _favoriteBuildingList.Count; i++)
        {
            BuildingBase building = _favoriteBuildingList[i];
            if (building.IsDestroyed() || building.BuildingType == (int)BuildingType.Fence || building.BuildingType == (int)BuildingType.Wall)
                continue;
            Vector3 pos = building.RootPostion;
            Vector3 distV = pos - eucliDistV;
            float distM = distV.sqrMagnitude;
            if (eucliDistM < 0f || eucliDistM > distM)
            {
                eucliDistM = distM;
                lastBuilding = building;
            }
        }
        if (lastBuilding == null)
            return false;
        // Gold buildings and flying units skip every wall check.
        if (CanFly() || lastBuilding.BuildingType == (int)BuildingType.Gold)
        {
            targetBuilding = lastBuilding;
            return true;
        }

        BuildingWall intersectwall;
        Vector3 sp = Position;
        Vector3 ep = lastBuilding.GetBlockPoly().GetNearestPoint(sp);
        if (!IsBlockedByWall(bRanger, sp, ep, availablePathLen, out intersectwall))
        {
            targetBuilding = lastBuilding;
            return true;
        }

        if (bRanger)
        {
            NavPoly confirmPoly;
            if (CanRangeAttack(attackRange, intersectwall, lastBuilding, availablePathLen, out confirmPoly))
            {
                targetBuilding = lastBuilding;
                if (confirmPoly != null)
                {
                    targetPoly = confirmPoly;
                } 
                return true;
            }         
            targetBuilding = lastBuilding;
            // Returns false while still naming the building, so SelBuildingTarget can put a wall
            // in its place.
            return false;
        }

		List<BuildingWall> wallList = role.wallList;
		int count = wallList.Count;
		// Walls farther than the path limit from the target point are skipped; a limit of 40 gives
		// 1600 squared.
		float sqrMaxLength = availablePathLen * availablePathLen;//avoid find too many building
		// Without a valid favorite, −1 is passed to both the wall and the building matching.
		int favoriteType = validFav ? _favorite : -1;
		BuildingBase finalBuilding = null;
		float shortestPath = -1.0f;
		for(int i = 0; i < count; ++ i)
		{
			BuildingWall wall = wallList[i];
            if (wall == null || wall.IsDestroyed() || !wall.HasLinkedBuilding(favoriteType))
                continue;
			if((wall.Position - ep).sqrMagnitude > sqrMaxLength)
     		{
				continue;
			}
			for(int j = 0; j < wall.GetLinkedInfo().Count; ++j)
			{
   				BuildingWall.LinkedInfo b2 = wall.GetLinkedInfo()[j];
                // Only buildings matching the favorite count. Each also needs a path from the
                // unit, within the limit, to its build poly point nearest b2.pt.
                if (b2 == null || !b2.building.IsMatchFavorite(favoriteType))
                    continue;
    			Vector3 wallPos = b2.building.GetBuildPoly().GetNearestPoint(b2.pt);
       			if(!CanReachTarget(sp, wallPos, availablePathLen))
       			{
       				continue;
				}
    			Vector3 dist = sp - wallPos;
       			// Ranked by squared straight-line distance from the unit, not by path length.
       			float pathLength = dist.sqrMagnitude;
       			if(shortestPath < 0 || shortestPath > pathLength)
       			{
      				shortestPath = pathLength;
       				finalBuilding = b2.building;
       			}
			}
		}
		if(finalBuilding != null)
		{
			targetBuilding = finalBuilding;
			return true;
		}

		targetBuilding = lastBuilding;
		return false;
    }
	

    /// <summary>
    /// Packs type and sub-type into one key, with type in the high 16 bits; for example, Hero (1)
    /// with sub-type 3 gives 65536 + 3 = 65539. A recent pick near here is reused first. Otherwise
    /// the favorite search runs with a path limit of 40. If that search fails but names a building,
    /// the nearest crossing wall replaces it, or else the building is kept, so either way the call
    /// succeeds. Each success is cached and moves the aim marker.
    /// </summary>
    public bool SelBuildingTarget(float _attackRange, int _favoriteBuildingType, bool ranger, out BuildingBase targetBuilding)
    {
        int unitType = (int)_unitType << 16 | (_unitSubType & 0xffff);
        if (GetHitLastTargetBuilding(Position, unitType, out targetBuilding, out targetPoly, out linkedWall, out linkedWallEdgePt))
        {
            return true;
        }
        Vector3 center = Position;
        bool ret = SelFavoriteBuildingTarget(_favoriteBuildingType, center,
            availableDist, ranger, _attackRange, out targetBuilding);
        if (!ret && targetBuilding != null)
        {
            Vector3 pos = Position;
            Vector3 tarPos = targetBuilding.Position;
            BuildingWall wall = FindNearestNoBlockedWall(pos, tarPos);
            if (wall != null)
            {
                ret = true;
                targetBuilding = wall;
            }
            else
            {
                ret = true;
            }
        }
        if (targetBuilding != null && ret)
        {
            CatchLastTargetBuilding(Position, unitType, targetBuilding, targetPoly, linkedWall, linkedWallEdgePt);
            if (EventState.Instance.GetIsShowTargetAim)
                targetBuilding.PlayFx(BuildingBase.BuildingFxState.TargetAim);
            if (lastTargetBuilding != null && lastTargetBuilding != targetBuilding && lastTargetBuilding.aimObj != null)
            {
                lastTargetBuilding.aimObj.SetActiveRecursively(false);
            }
            lastTargetBuilding = targetBuilding;
        }
        return ret;
    }

    /// <summary>
    /// Manual target choice. It hides the old building's aim marker when the target changes,
    /// without caching the pick or playing the aim effect.
    /// </summary>
    public void SelTargetBuilding(BuildingBase targetBuilding)
    {
        if (lastTargetBuilding != null && lastTargetBuilding != targetBuilding && lastTargetBuilding.aimObj != null)
        {
            lastTargetBuilding.aimObj.SetActiveRecursively(false);
        }
        lastTargetBuilding = targetBuilding;
    }

    public BuildingBase lastTargetBuilding;
	
	/// <summary>
	/// Creates the teleport sprite at the unit on first use, or reactivates it, and plays its first
	/// clip once. Each call attaches another SelfRemover; timer is used only on creation, and later
	/// calls use 0.5. Units named Priest also play the Teleport_start effect.
	/// </summary>
	public void StartTelport(float timer = 0.5f)
	{
		_telporting = true;
		
		if(_priestTeleportSprite == null)
		{
			GameObject go = Resources.Load("Skill/tkData/Sprite/PriestTeleport") as GameObject;
	        go = UnityEngine.Object.Instantiate(go) as GameObject;
	        go.transform.position = _unitObj.Position;
	        go.transform.localRotation = _unitObj.transform.rotation;
			_priestTeleportSprite = go.GetComponent<tk2dAnimatedSprite>();
			
			SelfRemover remover = go.AddComponent<SelfRemover>();
			remover.ensureAlive(timer);
		}
		else
		{
			_priestTeleportSprite.gameObject.SetActiveRecursively(true);
			
	        SelfRemover remover = _priestTeleportSprite.gameObject.AddComponent<SelfRemover>();
	        remover.ensureAlive(0.5f);
		}
        
        _priestTeleportSprite.Play(0, false);
        if(UnitName.CompareTo("Priest") == 0)
        {
            PlayPreLoadFx(FxPool.PreLoadFxName.Teleport_start);
        }
	}
	
	/// <summary>
	/// Creates the sprite if it does not exist yet, then plays its second clip once and attaches a
	/// new SelfRemover set to 0.4.
	/// </summary>
	public void StopTelport()
	{
		_telporting = false;
		
		if(_priestTeleportSprite == null)
		{
			GameObject go = Resources.Load("Skill/tkData/Sprite/PriestTeleport") as GameObject;
	        go = UnityEngine.Object.Instantiate(go) as GameObject;
	        go.transform.position = _unitObj.Position;
	        go.transform.localRotation = _unitObj.transform.rotation;
			_priestTeleportSprite = go.GetComponent<tk2dAnimatedSprite>();
		}
		
		if(_priestTeleportSprite != null)
		{
			_priestTeleportSprite.gameObject.SetActiveRecursively(true);
			
	        _priestTeleportSprite.Play(1, false);
	        
	        SelfRemover remover = _priestTeleportSprite.gameObject.AddComponent<SelfRemover>();
	        remover.ensureAlive(0.4f);
		}
	}

    /// <summary>
    /// Charges checked in TakeDamage; each one absorbs a whole positive hit.
    /// </summary>
    protected int _refractionNumber = 0;

    /// <summary>
    /// Sets the charge count. With charges left, every top hint is hidden and only SkillFX is
    /// shown.
    /// </summary>
    public virtual void StartRefraction(int number)
    {
        _refractionNumber = number;
        if (_refractionNumber > 0)
        {
            _topHintManager.HideAll();
            _topHintManager.Show(TopHintType.SkillFX);
        }
        else
            _topHintManager.Hide(TopHintType.SkillFX);
    }

    /// <summary>
    /// Behaves exactly as StartRefraction.
    /// </summary>
    public virtual void SetRefractionNumber(int number)
    {
        StartRefraction(number);
    }

    /// <summary>
    /// Removes every charge and hides its hint.
    /// </summary>
    public virtual void StopRefraction()
    {
        _refractionNumber = 0;
        _topHintManager.Hide(TopHintType.SkillFX);
    }

    /// <summary>
    /// Grants experience to the living dropped hero of this unit's role: the building's EXP times
    /// ExpRatioSoldierYield from the property data.
    /// </summary>
    public virtual void OnDestoryBuilding(BuildingBase build)
    {
        if (Role.Troops != null && Role.Troops.dropedHero != null && !Role.Troops.dropedHero.IsDead())
        {
            float exp = build.EXP;
            Role.Troops.dropedHero.AddInTroopExp(exp * CharacterDefineData.Instance.Manager.RolePropertyData.GetPropertyByKeyName((int)enumTiliPowerType.soldier化兵).ExpRatioSoldierYield);
        }
    }
}
