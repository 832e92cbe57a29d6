/*
 * Defines a defensive tower building whose visuals and combat run through a BuildingTowerUnit
 * created during sprite setup, while its stats come from level-keyed rows in the Tower1 property
 * and size tables. CreateSpriteAnimation builds the unit, tints its sprite and instantiates a
 * separate shadow; after that, animatedSprite and the GetTower* getters forward to the unit.
 * PauseTowerAI freezes the unit's AI and shows a pooled countdown bar. SubUpdate, called from Run,
 * polls the unit's remaining pause time to refresh that bar or tear it down. Current-level stats
 * read the row for the building's level, and upgrade figures read the next row.
 */
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.Type;

class BuildingTower1 : BuildingDefenseBase
{
    /// <summary>
    /// Stays null if _tileMap was null when CreateSpriteAnimation ran; animatedSprite,
    /// UpgradeLevel, PauseTowerAI and SelAnimtion check for that before using it.
    /// </summary>
    private BuildingTowerUnit _towerUnit;
    /// <summary>
    /// Created lazily by ShowFrozenBar from the object pool and set back to null by HideFrozenBar
    /// once it is returned, so a non-null value means this building currently holds a bar.
    /// </summary>
    protected ItemLabel _frozenProgressBar;
    /// <summary>
    /// Set only by a positive PauseTowerAI call; SubUpdate clears it once the unit reports no
    /// remaining pause time, and that same tick tears the bar down.
    /// </summary>
    bool _bPauseAi = false;
    float _pauseTotalTime = 0;
    
    public BuildingTower1(Role role,TileMap tilemap, Vector3 pos,int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {

    }
    /// <summary>
    /// Until this runs, animatedSprite returns null because it forwards to the unit created here.
    /// </summary>
    protected override void CreateSpriteAnimation()
    {
        float cellsize = Level.Instance.gameScene.sceneMap.buildCellSize;

        // The block tile's root is both the transform the unit is assigned to and the parent of
        // the shadow created below.
        Transform trans = _blockTile.Root;

        if (_tileMap != null)
        {
            // The unit receives the block size for both dimensions, the current level and a
            // reference back to this building.
            _towerUnit = new BuildingTowerUnit(_role, _blockTile.Position, _blockSize, _blockSize, _buildingType, BuildingLevel,this);
            _towerUnit.Init(BuildingType);
            _towerUnit.SetVisiable(true, true);
            _towerUnit.AssignBuilding(trans, _blockTile);
            // The unit's own shadow is switched off because this method instantiates a separate
            // shadow object further down.
            _towerUnit.ShowHideShadow(false);
        }

        // animatedSprite forwards to _towerUnit, so this block is skipped when no unit was
        // created.
        if (animatedSprite!=null)
            {
                // ScaleX is used for both axes; ScaleY is not read here.
                animatedSprite.scale = new Vector3(ScaleX, ScaleX);
                animatedSprite.color = ConfigManager.Instance.NowSceneColor;
                // Captured after the scene tint is applied, so the stored initial color is the
                // tinted one.
                _initColor = animatedSprite.color;

            }


        // Start Idle Animation
        PlayClip(BuidingAnimationState.Idle);

        // Create Shadow Animation
        _actorShadow = Resources.Load(ActorShadowPathName) as GameObject;
        // Replaces the loaded prefab reference with its clone, so everything below works on the
        // instance.
        _actorShadow = Object.Instantiate(_actorShadow) as GameObject; 

        tk2dAnimatedSprite shadow = _actorShadow.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;

        // The world rotation is set before parenting, and assigning transform.parent keeps world
        // rotation, so the parent does not alter it.
        _actorShadow.transform.rotation = Quaternion.Euler(270, 0, 0);
        _actorShadow.transform.parent = trans.transform;
        // Zeroing the local position puts the shadow exactly on the block root; the offsets below
        // are then applied in world space.
        _actorShadow.transform.localPosition = new Vector3(0, 0, 0);
        shadow.scale = new Vector3(ShadowScaleX, ShadowScaleY);

        // Example: with ShadowPosX 0.2, ShadowPosY -0.1 and ShadowPosZ 0, a root at (1, 0, 3) puts
        // the shadow at (1.2, -0.1, 3) before the camera push below.
        var sPos = _actorShadow.transform.position;
        sPos.y = sPos.y + ShadowPosY;
        sPos.x = sPos.x + ShadowPosX;
        sPos.z = sPos.z + ShadowPosZ;


        // The extra 5 units along the main camera's forward direction move the shadow farther from
        // the camera than the offset point.
        _actorShadow.transform.position = sPos + UnityEngine.Camera.mainCamera.transform.forward*5f;

        // Building types 12 and 18 use the shadow4 clip; every other type uses shadow2.
        if(_buildingType == 12 || _buildingType == 18 )
        {
            shadow.Play("shadow4", 1, false);
        }
        else
        {
            shadow.Play("shadow2", 1, false);
        }
       
        // Rebuilds the sprite geometry so the scale set above takes effect.
        shadow.RefreshGeometry();
    }
    /// <summary>
    /// The bar is created and registered on first use and reused after that; each call shows it
    /// again, repositions the hint stack and resets its scale. Without a hint manager the call does
    /// nothing, not even creation.
    /// </summary>
    protected void ShowFrozenBar()
    {
        if (_topHintManager == null)
            return;
        if (_frozenProgressBar == null)
        {
            GameObject gameObj = ObjectPoolManager.Instance.CreateObject("ui/FrozenProgress");
            _frozenProgressBar = gameObj.GetComponentInChildren<ItemLabel>();
            Level.Instance.AttachGameUI(_frozenProgressBar.transform);

            // Registered under FrozenBar with the value 3, and the manager is sorted only when the
            // bar is new.
            _topHintManager.Add(_frozenProgressBar.gameObject, TopHintType.FrozenBar, 3);
            _topHintManager.Sort();
        }
        _topHintManager.Show(TopHintType.FrozenBar);
        _topHintManager.RePosition();
      
        _frozenProgressBar.transform.localScale = Vector3.one;
    }
    public override void Destroy()
    {
        base.Destroy();

        // Runs after the base teardown so a frozen bar still on screen goes back to the pool.
        HideFrozenBar();
    }
    protected void HideFrozenBar()
    {
        if (_topHintManager == null)
            return;
        if (_frozenProgressBar == null)
            return;
        _topHintManager.Remove(_frozenProgressBar.gameObject);

        // Uses the same pool key that ShowFrozenBar used to create the object.
        ObjectPoolManager.Instance.RemoveObject("ui/FrozenProgress", _frozenProgressBar.gameObject);
        // Clearing the field lets the next ShowFrozenBar create and register a fresh bar.
        _frozenProgressBar = null;
    }

    //===========================================================================================
    // Getter Interface
    //===========================================================================================

    public BuildingTowerUnit TowerUnit
    {
        get { return _towerUnit; }
    }

    /////////////////////////////////////////////////////////////////////////////////////
    // Building Interface
    //===========================================================================================
    public override int LevelMax
    {
        get
        {
            // Equals the number of rows in the Tower1 property list; the level clamps in GetDps,
            // GetRange and GetDamageType use it as the top row.
            return CharacterDefineData.Instance.Manager.Tower1PropertyData.Tower1PropertyList.Count;
        }
    }
    //===========================================================================================
    protected override int GetHpMax
    {
        get
        {
            Tower1Property data = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.Hitpoints;
        }
    }
    //===========================================================================================
    public override int UpgradeRequireMainLevel
    {
        get
        {
            // Upgrade figures read the next level's row: at level 3 this looks up key 4, the level
            // the upgrade would reach. UpgradingCostGold and UpgradingTime below do the same.
            Tower1Property data = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(BuildingLevel + 1);
            return data.MainBuildingLv;
        }
    }
    //===========================================================================================
    public override int UpgradingCostGold
    {
        get
        {
            Tower1Property data = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(BuildingLevel + 1);
            return data.UpgradingCostGold;
        }
    }
    //===========================================================================================
    public override int UpgradingCostMana
    {
        get
        {
            // A constant 0; the tower subclasses in this document do not override it, so they
            // return 0 as well.
            return 0;
        }
    }
    //===========================================================================================
    public override int UpgradingTime
    {
        get
        {
            Tower1Property data = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(BuildingLevel + 1);
            return data.UpgradingTime;
        }
    }
    //===========================================================================================

    public Tower1Property  GetPropertyData( int level)
    {
        // No clamping: the level goes to the table as given, unlike GetRange and GetDps.
        Tower1Property  data = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(level);
        return data;
    }

    public Tower1SizeProperty GetSizePropertyData(int level)
    {
        var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(level);
        return data;
    }
    public override float ScaleX
    {
        get
        {
            // This and the other size getters below read the current-level row of the Tower1 size
            // table; each subclass overrides them to read its own table.
            var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ScaleX;
        }
    }
   
    public override float ScaleY
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ScaleY;
        }
    }
    //===========================================================================================
    public override float ShadowScaleX
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowScaleX;
        }
    }
    //===========================================================================================
    public override float ShadowScaleY
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowScaleY;
        }
    }
    //===========================================================================================
    public override float ShadowPosX
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowPosX;
        }
    }
    //===========================================================================================
    public override float ShadowPosY
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowPosY;
        }
    }
    //===========================================================================================
    public override float ShadowPosZ
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowPosZ;
        }
    }
    public override float PosX
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.PosX;
        }
    }
    //===========================================================================================
    public override float PosY
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.PosY;
        }
    }
    //===========================================================================================
    public override float PosZ
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.PosZ;
        }
    }
    public override tk2dAnimatedSprite animatedSprite
    {
        // Reads give null and writes are dropped while no unit exists.
        get { return _towerUnit == null ? null : _towerUnit.animatedSprite; }
        set { if (_towerUnit != null) _towerUnit.animatedSprite = value; }
    }
    protected override void UpgradeLevel(int nextLevel)
    {
        // The base upgrade runs first; then the unit gets the new level, its soldier properties
        // are recomputed and the idle clip restarts.
        base.UpgradeLevel(nextLevel);

        if (_towerUnit != null)
        {
            _towerUnit.TowerLevel = nextLevel;
            _towerUnit.UpdataSoldierProperty();

            PlayClip(BuidingAnimationState.Idle);

            
        }

       
    }
    //===========================================================================================

    public override void Run()
    {
        base.Run();

        SubUpdate();
    }

    protected override void SubUpdate()
    {
        base.SubUpdate();

        // _towerUnit is non-null whenever this flag is true, because only PauseTowerAI sets it and
        // that method checks the unit first.
        if (_bPauseAi)
        {
            // The flag turns off once the unit's remaining pause time is 0 or less, and the
            // teardown below runs in the same call.
            _bPauseAi = _towerUnit.GetPauseTime > 0;

            if (!_bPauseAi)
            {
                HideFrozenBar();

                PlayShaderEffectEnd(ShaderEffect.Frozen);

                // The attack target hint comes back only while the HeroSkill selection with
                // argument 5 is on and the building is not destroyed.
                if (Level.Instance.unitManager.IsSelectOn(UnitManager.SelType.HeroSkill, 5) && !IsDestroyed())
                {
                    ShowAttackTargetHint(true);
                }

            }
            else
            {
                // The bar test uses Unity's object truth check. Example: 4.7 seconds left is cast
                // to 4 before formatting.
                if (_frozenProgressBar)
                   _frozenProgressBar.FillData(TimerManager.SecondFormatToString((long)_towerUnit.GetPauseTime, 2));
                

            }
        }
    }

    public void PauseTowerAI(float time)
    {
        if (_towerUnit != null)
        {
            // The time is always forwarded to the unit, even when it is 0 or negative.
            _towerUnit.SetPauseAITime(time);

            // Only a positive time pauses the controller, sets the flag and shows the bar; other
            // values leave all three as they are.
            if (time > 0)
            {
                // Forbid Tower Attack Soldier
                _towerUnit.controller.PauseAI();
                _bPauseAi = true;

                _pauseTotalTime = time;

                // Frozon progress 
                ShowFrozenBar();
                // Fills the label right away so the text is current before the next SubUpdate
                // refreshes it.
                if (_frozenProgressBar)
                    _frozenProgressBar.FillData(TimerManager.SecondFormatToString((long)_towerUnit.GetPauseTime, 2));


            }
        }
    }

    protected override void SelAnimtion(BuildingState st)
    {
        base.SelAnimtion(st);

        // Only the Destroyed state adds a controller pause; every state still gets the base
        // animation handling.
        if (_towerUnit != null && st == BuildingState.Destroyed)
        {
            _towerUnit.controller.PauseAI();
        }
        
    }

    public override void ProcessInDamageRange(bool show)
    {
        // While the unit is paused, requests to hide the damage range are ignored, and requests to
        // show it still go through.
        if (_towerUnit.IsPause() && !show)
            return;
        
        base.ProcessInDamageRange(show);
    }

    /// <summary>
    /// GetTower* getters read live values from the unit, while Dps, Range, DamageType and
    /// TargetType below read the property table.
    /// </summary>
    public int GetTowerDPS
    {
        get
        {
            return _towerUnit.GetDPS;
        }
    }
    public float GetTowerRange
    {
        get
        {
            return _towerUnit.Range;
        }
    }
    public DamageType  GetTowerDamageType
    {
        get
        {
            return _towerUnit.GetDamageType;
        }
    }
    public TargetType GetTargetType
    {
        get
        {
            return _towerUnit.GetTargetType;
        }
    }
    /// <summary>
    /// Not virtual, so every tower subclass returns null here too.
    /// </summary>
    public string SpecificAbility
    {
        get
        {
            return null;
        }
    }

    public  override float Dps
    {
        get
        {
            // Uses BuildingLevelNoneZero, so at level 0 it reads the row keyed 1.
            return CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Dps;
        }
    }
    /// <summary>
    /// Clamps into 1..LevelMax. For example, with LevelMax 10, level 12 reads row 10 and level 0
    /// reads row 1. Subclasses do not override this, so it always reads the Tower1
    /// table.
    /// </summary>
    public override float GetDps(int level)
    {
        var newLevel = level;
        // Only 0 is raised to 1; negative levels are passed on unchanged.
        if (newLevel == 0)
            newLevel = 1;
        // LevelMax is virtual, so on a subclass this bound is that subclass's row count, while the
        // lookup below still reads the Tower1 table.
        if (newLevel > LevelMax)
        {
            newLevel = LevelMax;
        }
        return CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(newLevel).Dps;
    }
    public override float Range
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Range;
        }
    }
    public override float GetRange(int level)
    {
        // The same clamp as GetDps: for example, level 15 with 12 rows reads row 12, and level 0
        // reads row 1.
        if (level == 0)
            level = 1;
        if (level > LevelMax)
        {
            level = LevelMax;
        }
        return CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(level).Range;
    }
    public override DamageType DamageType
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).DamageType;
        }
    }
    /// <summary>
    /// Same clamp as GetDps. It is not overridden in subclasses, so it always reads the
    /// Tower1 table.
    /// </summary>
    public override DamageType GetDamageType(int level)
    {
        var newLevel = level;
        if (newLevel == 0)
            newLevel = 1;
        if (newLevel > LevelMax)
        {
            newLevel = LevelMax;
        }
        return CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(newLevel).DamageType;
    }
    //===========================================================================================
    public override TargetType TargetType
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).TargetType;
        }
    }
    //===========================================================================================
    public override int EXP
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.Exp;
            
        }
    }

}
