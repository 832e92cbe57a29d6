/*
 * Runs the shared lifecycle of a structure placed on the tile map. It creates the structure's
 * tiles and sprites, tracks its level and hit points, runs a timed build or upgrade countdown, and
 * produces loot, hit effects and shader highlights during attacks. Most transitions go through
 * GotoState, which may change the requested state (Common becomes Repairing or Upgrading) before
 * calling SelAnimtion. Run ticks Update only after StartWork has been called. The countdown is
 * kept as now, start and end seconds from TimerManager and is refreshed by CheckUpgrade; when it
 * finishes, UpgradeLevel resets HP and clears the timers. The level label, progress bars and hint
 * arrow are taken from ObjectPoolManager and stacked by the TopHintManager that CreateUI builds,
 * while subclasses supply the per-level stats and may override Update, SubUpdate and
 * OnPauseProcess.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;

using Navigation;
using Replays;

using UnityEngine;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

internal abstract partial class BuildingBase : ActorBase, IActorMove
{
    /// <summary>
    /// The ordinal of each member indexes _animatedStateString, so the order of the members and the
    /// order of the strings must stay aligned.
    /// </summary>
    public enum BuidingAnimationState
    {
        Idle = 0,
        Ruin = 1,
        Quarter = 2,
        Half = 3,
        ThreeQuarter = 4,
        Full = 5
    }


    /// <summary>
    /// The ordinal indexes _fxStateString to form a prefab path for the kinds PlayFx loads by name,
    /// so reordering either the enum or the array breaks that lookup.
    /// </summary>
    public enum BuildingFxState
    {
        Destroyed = 0,
        Hit = 1,
        HitAircraft = 2,
        HitDragon = 3,
        HitTank = 4,
        Collect_energy = 5,
        Collect_gold = 6,
        Command_end = 7,
        Frost_end = 8,
        Energywave_end = 9,
        TargetAim = 10,
        LevelUp = 11,
        LevelUpWall = 12,
        Updating = 13,
    }


    /// <summary>
    /// Records which resource a payout yielded; for both, PlayLootEffect alternates between the
    /// gold and mana visuals using _lastLootEffect.
    /// </summary>
    protected enum LootEffect
    {
        gold,
        mana,
        both,
    }

    private const int _hitEffectNum = 3;

    /// <summary>
    /// Loot source in attack play: InitLoot reads its gold and mana, and TakeDamage lowers them.
    /// All loot logic is skipped while this is null.
    /// </summary>
    public BuildingRecord buildingRecord;
    /// <summary>
    /// Set by StartWork; Run calls Update only once this is true, so timers and repair do not
    /// advance before that.
    /// </summary>
    private bool _bStartWork = false;
    /// <summary>
    /// True once the building exists on the map, set by LoadFromRecord or by entering the Building
    /// state; it controls which Select message is sent and whether info is shown.
    /// </summary>
    private bool _bCreated = false;

    /// <summary>
    /// A level of 0 means construction is not finished. Update skips SubUpdate at level 0, and
    /// several display paths treat type 3 at level 0 specially.
    /// </summary>
    protected int _level;
    /// <summary>
    /// Set in CreateSpriteAnimation to _level, but never below 1.
    /// </summary>
    protected int _resourceLevel;
    /// <summary>
    /// Kept fractional so that repair can add _repairHpPerSec * deltaTime each frame; callers see
    /// it floored through Hp.
    /// </summary>
    private float _hp;
    private int _maxHp;
    protected readonly int _buildingType;
    /// <summary>
    /// Hit points regained per second while repairing, read from the building defines in the
    /// constructor; GotoState also divides by it to estimate the repair time.
    /// </summary>
    private readonly int _repairHpPerSec;

    private readonly int _buildingSort;
    private readonly int _buildingTargetType;
    public int id = -1;

    private CostType _costType = CostType.Gold;

    private ItemProgressBar _upgradeProgressBar;
    private ItemProgressBar _damageProgressBar;
    private GameObject _hintArrow;
    private ItemLabel _buildingUILableLevel;
    private int _hitTimesCount = 0;

    protected float _damageBarShowTimer = -1f;

    private bool _isShaderEffect;
    protected Vector3 _lastPos = Vector3.zero;

    /// <summary>
    /// Walkable pieces around the block tile, rebuilt by UpdateWalkPolyList and sampled by the
    /// random position helpers; GetDoorPositon reads index 4.
    /// </summary>
    protected readonly List<Navigation.NavPoly> _canWalkPolyList;

    /// <summary>
    /// Seconds the idle animation stays paused before it resumes. It is drawn again on each Idle
    /// clip so that buildings do not animate in step.
    /// </summary>
    private float _idleDelay;

    /// <summary>
    /// Target marker created on first use by PlayFx(TargetAim) and reactivated afterwards. It is
    /// hidden by the Chosen shader, by damage and by destruction.
    /// </summary>
    public GameObject aimObj;
    /// <summary>
    /// Upgrade scaffold instance. While it is non-null, PlayFx(Updating) returns early, so only one
    /// is shown; HideUpgradeProgressBar clears it.
    /// </summary>
    private GameObject updatingEffect;

    /// <summary>
    /// Seconds-of-day time of the last loot visual; PlayLootEffect allows at most one visual per
    /// second.
    /// </summary>
    protected long _lootEffectTime;
    protected LootEffect _lastLootEffect;

    /// <summary>
    /// Clip base names indexed by BuidingAnimationState; for multi-level buildings PlayClip appends
    /// "_" and the level, e.g. "Half_3".
    /// </summary>
    public string[] _animatedStateString = {"Idle", "Ruin", "Quarter", "Half", "ThreeQuarter", "Full"};
    /// <summary>
    /// Prefab names indexed by BuildingFxState. The last three entries are spelled differently from
    /// the enum member names, so lookups must go through this array rather than ToString.
    /// </summary>
    public string[] _fxStateString = { "Destroyed", "Hit","HitAircraft", "HitDragon", "HitTank", "Collect_energy", "Collect_gold", "Command_end", "Frost_end", "Energywave_end", "TargetAim", "LevelupBuilding", "LevelupWall","construct", };

    /// <summary>
    /// Stack of active shader effects; the last entry is the one on screen, and PlayShaderEffectEnd
    /// falls back to the previous entry or to Default.
    /// </summary>
    private readonly List<ShaderEffect> shaderEffectList = new List<ShaderEffect>();

    public enum ShaderEffect
    {
        Chosen,
        Frozen,
        Blizzard,
        Default,
    }

    /// <summary>
    /// Candidate indices into _canWalkPolyList; GetWorkerCanWalkPositonRandom picks one of them.
    /// </summary>
    private readonly int[] temp = { 3, 4, 5 };

    /// <summary>
    /// GotoState accepts Selected, Moving and Puting but keeps the previous stored state, so _state
    /// only ever holds the other five values.
    /// </summary>
    protected enum BuildingState
    {
        Common,
        Building,
        Upgrading,
        Selected,
        Moving,
        Puting,
        Repairing,
        Destroyed,
    }

    protected BuidingAnimationState _animationState = BuidingAnimationState.Idle;
    /// <summary>
    /// Changed only by GotoState and Dismantle; read by Update to decide between countdown and
    /// repair.
    /// </summary>
    private BuildingState _state = BuildingState.Common;

    /// <summary>
    /// Set by OnSelect and cleared by a full OnPullDown; UpgradeLevel re-anchors the hint stack
    /// only while this is true.
    /// </summary>
    protected bool _isSelected = false;

    #region BuildSize
    /// <summary>
    /// Side length of the footprint that blocks movement. When it is 0, GotoState(Destroyed) does
    /// not touch the nav mesh.
    /// </summary>
    protected int _blockSize;
    protected int _buildingSize;
    #endregion BuildSize

    /// <summary>
    /// Shared materials saved before the first shader effect and restored by Default or Ruin; a
    /// null value means no effect material is applied.
    /// </summary>
    private Material _bakMaterial;
    private Material _bakAttachMaterial;

    private Material _effectMaterial;
    private Material _attachEffectMaterial;

    /// <summary>
    /// Walls linked to this building; on destruction each one is told to drop the link, and then
    /// the list is cleared.
    /// </summary>
    private readonly List<BuildingWall.LinkedInfo> _linkedInfos;

    private long _lastDestroySoundTime = 0;

    /// <summary>
    /// Saved by SpeedUpgrade for DelOnSpeedUpgrade, which is passed to CrystalCost as its callback
    /// and reads these values for logging and for the time cut.
    /// </summary>
    private float _speededTime = 0;
    private int _costCrystals = 0;

    /// <summary>
    /// Damage not yet converted into loot. TakeDamage subtracts the HP share of each payout, so any
    /// leftover carries over to the next hit.
    /// </summary>
    protected float _accumulateDamage = 0;
    private float _lastDamageShowInterval = 0;
    /// <summary>
    /// Set by InitLoot. The ceilings stay fixed, while the available amounts fall with every
    /// payout.
    /// </summary>
    protected int _avaiableLootGoldCeiling = 0;
    protected int _avaiableLootManaCeiling = 0;
    protected float _avaiableLootGold = 0;
    protected float _avaiableLootMana = 0;

    #region upgrade
    /// <summary>
    /// Times in seconds from TimerManager.GetSecondFromTodayDateTime. Now is the last sample, start
    /// is moved to a pause end by OnPause, and end is the finish time.
    /// </summary>
    private long _upgradeNowTime;
    private long _upgradeStartTime;
    private long _upgradeEndTime;
    /// <summary>
    /// End minus now; it can go negative once the countdown passes zero, which is why
    /// LeftUpgradeTime clamps it.
    /// </summary>
    private int _leftUpgradeTime;
    /// <summary>
    /// While true, CheckUpgrade leaves the countdown untouched; SpeedUpgrade clears it.
    /// </summary>
    private bool _pauseUpgradeLocal;
    #endregion

    /// <summary>
    /// Red tint state from ProcessInDamageRange; SubUpdate counts the timer down and removes the
    /// tint when it reaches zero.
    /// </summary>
    private bool isShowingInDamageRange = false;
    private float showInDamageRangeTime = 0;

    /// <summary>
    /// Stats supplied by subclasses. GetHpMax is read right after _level changes in UpgradeLevel,
    /// and the scale and position values place the sprite, attachment and shadow.
    /// </summary>
    public abstract int UpgradeRequireMainLevel { get; }
    public abstract int LevelMax { get; }
    protected abstract int GetHpMax { get; }
    public abstract int UpgradingCostGold { get; }
    public abstract int UpgradingCostMana { get; }
    public abstract int UpgradingTime { get; }
    public abstract int EXP { get; }
    public abstract float ScaleX { get; }
    public abstract float ScaleY { get; }
    public abstract float ShadowScaleX { get; }
    public abstract float ShadowScaleY { get; }
    public abstract float ShadowPosX { get; }
    public abstract float ShadowPosY { get; }
    public abstract float ShadowPosZ { get; }
    public abstract float PosX { get; }
    public abstract float PosY { get; }
    public abstract float PosZ { get; }

    /// <summary>
    /// Reads repair speed, sort and target type from BuildingFactory's defines and creates the
    /// tiles at pos. Sprites and UI come later, from Init and LoadResource.
    /// </summary>
    public BuildingBase(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap)
    {
        _bStartWork = false;
        _buildingType = buildingType;

        _blockSize = blockSize;
        _buildingSize = buildSize;

        BuildingDefines define = BuildingFactory.GetBuildingDefines(buildingType);
        _repairHpPerSec = define.RepairSpeed;
        _buildingSort = (int)define.Sort;
        _buildingTargetType = (int)define.Target;

        _animationState = BuidingAnimationState.Idle;
        // Random.Range with int arguments excludes the upper bound, so the delay is 0, 1 or 2
        // seconds.
        _idleDelay = UnityEngine.Random.Range(0, 3);

        // The enum name of the type is used in the tile name, which gets the prefix "Building_".
        CreateTile(_tileMap, pos, ((BuildingType)buildingType).ToString(), buildSize, blockSize);

        _state = BuildingState.Common;
        _hitTimesCount = 0;

        _lootEffectTime = 0;
        _lastLootEffect = LootEffect.gold;

        shaderEffectList = new List<ShaderEffect>();
        _canWalkPolyList = new List<Navigation.NavPoly>();
        _linkedInfos = new List<BuildingWall.LinkedInfo>();

        _isSelected = false;
    }

    /// <summary>
    /// Resets the creation flag and the damage not yet converted to loot, and caches the cost type
    /// for UpgradeCancel's refund. The hint stack is only created for buildings on a tile map.
    /// </summary>
    public override void Init()
    {
        _bCreated = false;
        _accumulateDamage = 0;
        BuildingDefines buildingDefine = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((BuildingType)BuildingType);
        _costType = buildingDefine.CostType;

        if (_tileMap != null)
        {
            CreateUI();
        }
    }

    /// <summary>
    /// Requires Init to have run first, because it positions _topHintManager after the sprites
    /// exist so that TopPosition reflects them.
    /// </summary>
    public virtual void LoadResource()
    {
        if (_tileMap != null)
        {
            CreateSpriteAnimation();
            InitBump();
            RefreshBuilding();
            _topHintManager.startPosition = TopPosition;
            _topHintManager.RePosition();
        }
    }

    public float BlockSize => _blockSize;

    protected override void CreateUI()
    {
        _topHintManager = new TopHintManager();

        // Hints stack along the camera's up vector, so they line up vertically on screen.
        _topHintManager.dir = Camera.mainCamera.transform.up;
    }

    /// <summary>
    /// Takes the label from the pool on first use and registers it with the hint stack; later calls
    /// only show and re-position it. The caller fills in the text.
    /// </summary>
    protected void ShowLevel()
    {
        if (_topHintManager == null)
        {
            return;
        }
        if (_buildingUILableLevel == null)
        {
            var obj = ObjectPoolManager.Instance.CreateObject("ui/BuildingLevel");
            _buildingUILableLevel = obj.GetComponentInChildren<ItemLabel>();
            Level.Instance.AttachGameUI(_buildingUILableLevel.transform);
            _topHintManager.Add(_buildingUILableLevel.gameObject, TopHintType.BuildingLevel, 3.4f);
            _topHintManager.Sort();
        }

        _topHintManager.Show(TopHintType.BuildingLevel);
        _topHintManager.RePosition();
        _buildingUILableLevel.transform.localScale = Vector3.one;
    }

    protected void HideLevel()
    {
        if (_topHintManager == null)
        {
            return;
        }
        if (_buildingUILableLevel == null)
        {
            return;
        }
        // Returned under the same pool key it was created with; clearing the field makes the next
        // ShowLevel take a fresh label.
        _topHintManager.Remove(_buildingUILableLevel.gameObject);
        ObjectPoolManager.Instance.RemoveObject("ui/BuildingLevel", _buildingUILableLevel.gameObject);
        _buildingUILableLevel = null;
    }

    protected void ShowUpgradeProgressBar()
    {
        // Uses the per-level total and the remaining seconds cached by the last CheckUpgrade.
        ShowUpgradeProgressBar(UpgradingTime, _leftUpgradeTime);
    }

    /// <summary>
    /// Freezes the building animation and shows the scaffold in every mode, but returns before
    /// creating the timed bar outside Main mode.
    /// </summary>
    protected void ShowUpgradeProgressBar(int totalTime, int leftTime)
    {
        if (animatedSprite != null)
        {
            animatedSprite.Pause();
        }
        if (attachedAnimatedSprite != null)
        {
            attachedAnimatedSprite.Pause();
        }
        if (animatedSprite != null)
        {
            PlayFx(BuildingFxState.Updating);
        }
        if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Main)
        {
            return;
        }
        if (_topHintManager == null)
        {
            return;
        }
        if (_upgradeProgressBar == null)
        {
            var obj = ObjectPoolManager.Instance.CreateObject("ui/UpgradeProgressBar");
            obj.name = ((BuildingType)_buildingType).ToString() + "_upgradeProgressBar";
            _upgradeProgressBar = obj.GetComponent<ItemProgressBar>();
            Level.Instance.AttachGameUI(_upgradeProgressBar.transform);
            _topHintManager.Add(obj, TopHintType.ProcessBar, 4.8f);
            _topHintManager.Sort();
        }

        _topHintManager.Show(TopHintType.ProcessBar);
        // Refilled on every call, so the display follows the remaining seconds; Update calls this
        // every frame while counting down.
        _upgradeProgressBar.FillData(string.Empty, null, totalTime, leftTime, ItemProgressBar.ProgressType.Time, ItemProgressBar.TextSuffixFormat.Current);
        _topHintManager.RePosition();
        _upgradeProgressBar.transform.localScale = Vector3.one;

    }

    /// <summary>
    /// Reverses ShowUpgradeProgressBar: it resumes animation, hides the scaffold and clears
    /// updatingEffect so the next upgrade creates a new one, then returns the bar to the pool.
    /// </summary>
    protected void HideUpgradeProgressBar()
    {
        if (animatedSprite != null)
        {
            animatedSprite.Resume();
        }
        if (attachedAnimatedSprite != null)
        {
            attachedAnimatedSprite.Resume();
        }
        if (updatingEffect != null)
        {
            updatingEffect.gameObject.SetActiveRecursively(false);
            updatingEffect = null;
        }
        if (_topHintManager == null)
        {
            return;
        }
        if (_upgradeProgressBar == null)
        {
            return;
        }
        _topHintManager.Remove(_upgradeProgressBar.gameObject);
        ObjectPoolManager.Instance.RemoveObject("ui/UpgradeProgressBar", _upgradeProgressBar.gameObject);
        _upgradeProgressBar = null;
    }

    /// <summary>
    /// Shows floor(_hp) out of _maxHp. The foreground sprite name is changed only when a bar is
    /// first taken from the pool.
    /// </summary>
    protected void ShowDamageProgressBar()
    {
        if (_topHintManager == null)
        {
            return;
        }
        if (_damageProgressBar == null)
        {
            var obj = ObjectPoolManager.Instance.CreateObject("ui/HpBar");
            obj.name = ((BuildingType)_buildingType).ToString() + "_damageProgressBar";
            _damageProgressBar = obj.GetComponent<ItemProgressBar>();
            UISprite sprite = _damageProgressBar.processBar.foreground.GetComponent<UISprite>();
            sprite.spriteName = "HeroHpBarInterface_b";
            Level.Instance.AttachGameUI(_damageProgressBar.transform);
            _topHintManager.Add(obj, TopHintType.DamageBar, 2.0f);
            _topHintManager.Sort();
        }

        _topHintManager.Show(TopHintType.DamageBar);
        // Called again from the Repairing branch of Update with the same arguments, so the bar
        // tracks the regained HP.
        _damageProgressBar.FillData(string.Empty, null, _maxHp, Mathf.FloorToInt(_hp), ItemProgressBar.ProgressType.HP, ItemProgressBar.TextSuffixFormat.Empty, true);
        _topHintManager.RePosition();
        _damageProgressBar.transform.localScale = Vector3.one;
    }

    protected void HideDamageProgressBar()
    {
        if (_topHintManager == null)
        {
            return;
        }
        if (_damageProgressBar == null)
        {
            return;
        }
        _topHintManager.Remove(_damageProgressBar.gameObject);
        ObjectPoolManager.Instance.RemoveObject("ui/HpBar", _damageProgressBar.gameObject);
        _damageProgressBar = null;
    }

    /// <summary>
    /// Like ShowLevel, the arrow is created once and re-shown afterwards; HideHintArrow returns it
    /// to the pool.
    /// </summary>
    protected void ShowHintArrow()
    {
        if (_topHintManager == null)
        {
            return;
        }
        if (_hintArrow == null)
        {
            _hintArrow = ObjectPoolManager.Instance.CreateObject("ui/anim/HintArrow001");
            Level.Instance.AttachGameUI(_hintArrow.transform);
            _topHintManager.Add(_hintArrow, TopHintType.AttackSelTargetHintArrow, 4.0f);
            _topHintManager.Sort();
        }

        _topHintManager.Show(TopHintType.AttackSelTargetHintArrow);
        _topHintManager.RePosition();
        _hintArrow.transform.localScale = Vector3.one;
    }

    protected void HideHintArrow()
    {
        if (_topHintManager == null)
        {
            return;
        }
        if (_hintArrow == null)
        {
            return;
        }
        _topHintManager.Remove(_hintArrow);
        ObjectPoolManager.Instance.RemoveObject("ui/anim/HintArrow001", _hintArrow);
        _hintArrow = null;
    }

    protected virtual bool HasProtectTile() { return true; }


    /// <summary>
    /// With a tile map, the building tile sits on that map and gets a protect tile in the
    /// protect-range map whose side is buildSize + 8 (e.g. 12 becomes 20). Without a map, both
    /// tiles are block tiles off any map.
    /// </summary>
    private void CreateTile(TileMap tilemap, Vector3 pos, string name, int buildSize, int blockSize)
    {
        if (tilemap != null)
        {
            _buildingTile = new Tile("Building_" + name, tilemap, this, TileType.Building, pos, buildSize, buildSize, "building", "grassPlat");
            _blockTile = new Tile("block", null, this, TileType.Block, pos, blockSize, blockSize, BlockFlagName, string.Empty);
            _buildingTile.AddChild(_blockTile);
            if (HasProtectTile())
            {
                _protectTile = new Tile("protect", Level.Instance.ProtectRangeTileMap, this, TileType.ProtectPlat, pos, buildSize + 8, buildSize + 8, "ground", string.Empty);
                _buildingTile.AddChild(_protectTile);
            }
        }
        else
        {
            _buildingTile = new Tile("Building_" + name, null, this, TileType.Block, pos, buildSize, buildSize, "building", string.Empty);
            _blockTile = new Tile("block", null, this, TileType.Block, pos, blockSize, blockSize, BlockFlagName, string.Empty);
            _buildingTile.AddChild(_blockTile);
        }
        // Records the starting position as the original position that SaveToRecord writes.
        SaveCurSelOriginalPos(true);
    }

    /// <summary>
    /// Loads the prefab for the current quality, instantiates it facing the camera under the block
    /// tile's root, and then adds the attachment, shadow and night light before playing Idle.
    /// </summary>
    protected override void CreateSpriteAnimation()
    {
        float cellSize = Level.Instance.gameScene.sceneMap.buildCellSize;

        Transform spawn = _blockTile.Root;

        // Type 5 has a separate "_low" prefab for Medium and Low quality; its attachment lookup
        // below uses the same suffix.
        if (_buildingType == 5)
        {
            if (ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Medium || ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Low)
            {
                _obj = Resources.Load(BuildingResourcePath + BuildingResourceName + "_low") as GameObject;
            }
            else
            {
                _obj = Resources.Load(BuildingResourcePath + BuildingResourceName) as GameObject;
            }
        }
        else
        {
            _obj = Resources.Load(BuildingResourcePath + BuildingResourceName) as GameObject;
        }

        // Instantiated with the camera's rotation so that the sprite faces the view.
        _obj = Object.Instantiate(_obj, Vector3.zero, Camera.mainCamera.transform.rotation) as GameObject;

        if (_obj != null)
        {
            _obj.transform.parent = spawn.transform;

            animatedSprite = _obj.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
            if (animatedSprite != null)
            {
                if (_buildingType == 11)
                {
                    // Type 11 is scaled from the map's cell size instead of ScaleX and ScaleY.
                    animatedSprite.scale = new Vector3(5.0f * cellSize, 5.0f * cellSize);
                }
                else
                {
                    animatedSprite.scale = new Vector3(ScaleX, ScaleY);

                }
                animatedSprite.RefreshGeometry();
                animatedSprite.color = ConfigManager.Instance.NowSceneColor;
            }

            // A child object marks an attachment named after the resource plus "Attachment". If
            // the attachment has its own animated sprite, both sprites are played together
            // (isCombine); otherwise its rotation is reset.
            if (_obj.transform.GetChildCount() > 0)
            {
                _resourceLevel = _level;
                if (_resourceLevel == 0)
                {
                    _resourceLevel = 1;
                }
                if (_buildingType == 5)
                {
                    if (ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Medium || ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Low)
                    {
                        Attachment = _obj.transform.Find(BuildingResourceName + "_lowAttachment").gameObject;
                    }
                    else
                    {
                        Attachment = _obj.transform.Find(BuildingResourceName + "Attachment").gameObject;
                    }
                }
                else
                {
                    Attachment = _obj.transform.Find(BuildingResourceName + "Attachment").gameObject;
                }

                attachedAnimatedSprite = Attachment.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
                if (attachedAnimatedSprite != null)
                {
                    attachedAnimatedSprite.scale = new Vector3(ScaleX, ScaleY);
                    attachedAnimatedSprite.RefreshGeometry();
                    isCombine = true;
                    attachedAnimatedSprite.color = ConfigManager.Instance.NowSceneColor;
                }
                else
                {
                    Attachment.transform.rotation = Quaternion.identity;
                }
                isAttached = true;
            }
        }

        if (_obj != null)
        {
            // Placed at the center of the block poly plus the per-type offset.
            _obj.transform.position = _blockTile.GetPoly().Center + new Vector3(PosX, PosY, PosZ);
        }

        if (animatedSprite != null)
        {
            // _initColor is the color that ProcessInDamageRange restores after its red tint.
            _initColor = animatedSprite.color;
        }

        //shadow
        if (_buildingType != 11)
        {
            // Every type except 11 gets a flat shadow sprite whose clip is chosen by type group
            // below; type 11 instead hides its building tile.
            _actorShadow = Resources.Load(ActorShadowPathName) as GameObject;
            _actorShadow = Object.Instantiate(_actorShadow) as GameObject;
            tk2dAnimatedSprite shadowanim = _actorShadow.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;

            //rotate
            _actorShadow.transform.rotation = Quaternion.Euler(270, 0, 0);
            //pos
            _actorShadow.transform.parent = spawn.transform;
            // Reset to the spawn origin first, so the per-type offsets are added to a known base.
            _actorShadow.transform.localPosition = new Vector3(0, 0, 0);
            shadowanim.scale = new Vector3(ShadowScaleX, ShadowScaleY);
            Vector3 pos = _actorShadow.transform.position;
            pos.y += ShadowPosY;
            pos.x += ShadowPosX;
            pos.z += ShadowPosZ;
            _actorShadow.transform.position = pos;
            shadowanim.RefreshGeometry();

            //anim

            if (_buildingType == 21
                || _buildingType == 22
                || _buildingType == 4
                || _buildingType == 5
                || _buildingType == 3)
            {
                shadowanim.Play("shadow2");
            }
            else if (_buildingType == 9)
            {
                shadowanim.Play("shadow3");
            }
            else if (_buildingType == 2
                || _buildingType == 7)
            {
                shadowanim.Play("shadow4");
            }
            else
            {
                shadowanim.Play("shadow1");
            }
        }
        else
        {
            _buildingTile.ShowHideTile(false);
        }
        //build light


        if (ConfigManager.Instance.NowScene != ConfigManager.TimeScene.Day)
        {
            // Outside the day scene, these types get an animated light and type 9 a camp light.
            // Both are moved 10 units toward the camera so they are drawn in front of the
            // building.
            if (_buildingType == 8 || _buildingType == 6 || _buildingType == 7
                || _buildingType == 10 || _buildingType == 1)
            {
                _light = Resources.Load(BuildingResourcePath + BuildingResourceName + "_light") as GameObject;
                _light = Object.Instantiate(_light, Vector3.zero, Camera.mainCamera.transform.rotation) as GameObject;
                _light.transform.parent = spawn.transform;
                _lightAnimatedSprite = _light.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
                _light.AddComponent<LightAnimation>();
                LightAnimation lightAnimation = _light.GetComponent<LightAnimation>();
                lightAnimation.animatedSprite = _lightAnimatedSprite;
                // The light is scaled by the same factors as the building, multiplied by the
                // configured LightScale.
                _lightAnimatedSprite.scale = new Vector3(ScaleX * ConfigManager.Instance.LightScale, ScaleY * ConfigManager.Instance.LightScale);
                _lightAnimatedSprite.RefreshGeometry();
                _light.transform.position = _blockTile.GetPoly().Center + new Vector3(PosX, PosY, PosZ) - Camera.mainCamera.transform.forward * 10.0f;
            }
            else if (_buildingType == 9)
            {
                _light = Resources.Load(BuildingFxPath + "camplight") as GameObject;
                _light = Object.Instantiate(_light) as GameObject;
                _light.transform.parent = spawn.transform;
                _light.transform.position = _buildingTile.Root.transform.position - Camera.mainCamera.transform.forward * 10.0f;
            }
        }

        // Also sets the per-level scales and the attachment clip via PlayClip.
        PlayClip(BuidingAnimationState.Idle);

        if (isAttached)
        {
            // Offset 1.5 units toward the camera so that the attachment is drawn over the base
            // sprite.
            Attachment.transform.position = GetTrigerrPos() - Camera.mainCamera.transform.forward * 1.5f;
        }

    }

    /// <summary>
    /// Pushes the effect onto the stack and applies it, except on a ruin, where all effects are
    /// dropped and the original materials restored. Default clears the stack, resumes animation and
    /// restores the backed-up materials; for type 11 only the shader is swapped back.
    /// </summary>
    public void PlayShaderEffect(ShaderEffect effect)
    {
        if (_animationState == BuidingAnimationState.Ruin)
        {
            shaderEffectList.Clear();
            if (_bakMaterial != null && animatedSprite != null)
            {
                animatedSprite.renderer.material = _bakMaterial;
                _bakMaterial = null;
                _effectMaterial = null;
                _attachEffectMaterial = null;
                if (isCombine)
                {
                    attachedAnimatedSprite.renderer.material = _bakAttachMaterial;
                    _bakAttachMaterial = null;

                }
            }
            this.SetColor(ConfigManager.Instance.NowSceneColor);
            return;
        }

        shaderEffectList.Add(effect);
        switch (effect)
        {
            case ShaderEffect.Blizzard:
                PlayShaderEffect("Custom/LerpColor");
                // Blizzard uses a lerp shader and then tints through SetColor, so the tint goes
                // through the same path as the scene color.
                SetColor(new Color(0.957f, 0.439f, 0.035f, 0.7f));
                break;
            case ShaderEffect.Chosen:
                if (aimObj != null)
                {
                    aimObj.SetActiveRecursively(false);
                }
                // Chosen draws an outline, which the private overload fills in red; the target
                // marker is hidden so that it does not cover the outline.
                PlayShaderEffect("Custom/Chosen", "_OutlineColor");
                break;
            case ShaderEffect.Frozen:
                PlayShaderEffect("Custom/Frozen", "_SecondTex", "Building/Fx/ice");
                break;
            case ShaderEffect.Default:
                shaderEffectList.Clear();
                if (_bakMaterial != null && animatedSprite != null)
                {
                    animatedSprite.Resume();
                    if (BuildingType == 11)
                    {
                        animatedSprite.renderer.material.shader = Shader.Find("Custom/PremulVertexColor");
                    }
                    else
                    {
                        animatedSprite.renderer.material = _bakMaterial;
                    }
                    _bakMaterial = null;
                    _effectMaterial = null;
                    _attachEffectMaterial = null;
                    if (isCombine)
                    {
                        attachedAnimatedSprite.renderer.material = _bakAttachMaterial;
                        _bakAttachMaterial = null;
                        attachedAnimatedSprite.Resume();
                    }
                }
                SetColor(ConfigManager.Instance.NowSceneColor);
                break;
        }
    }

    /// <summary>
    /// Removes every copy of the effect, then re-applies the newest remaining one. Re-applying
    /// pushes it again, which later ends handle because they remove all copies. When the stack is
    /// empty, Default restores the original materials.
    /// </summary>
    public void PlayShaderEffectEnd(ShaderEffect effect)
    {
        for (int i = 0; i < shaderEffectList.Count; i++)
        {
            if (shaderEffectList[i] == effect)
            {
                shaderEffectList.RemoveAt(i);
                // Steps back so that the element shifted into slot i is also checked.
                i--;
            }
        }

        if (shaderEffectList.Count > 0)
        {
            PlayShaderEffect(shaderEffectList[shaderEffectList.Count - 1]);
        }
        else
        {
            PlayShaderEffect(ShaderEffect.Default);
        }
    }

    /// <summary>
    /// Backs up the shared material only when no effect is active, so stacked effects still restore
    /// the original. Each call builds a new material carrying the current main texture. A parameter
    /// named "_OutlineColor" is set to red; any other name is loaded as a texture from textureName.
    /// </summary>
    private void PlayShaderEffect(string name, string parameterName = "", string textureName = "")
    {
        if (animatedSprite == null)
        {
            return;
        }
        if (_bakMaterial == null)
        {
            _bakMaterial = animatedSprite.renderer.sharedMaterial;
        }

        _effectMaterial = new Material(Shader.Find(name));
        _effectMaterial.SetTexture("_MainTex", animatedSprite.renderer.material.GetTexture("_MainTex"));
        if (!parameterName.Equals(string.Empty))
        {
            if (parameterName.Equals("_OutlineColor"))
            {
                _effectMaterial.SetColor(parameterName, Color.red);
            }
            else
            {
                _effectMaterial.SetTexture(parameterName, Resources.Load(textureName) as Texture);
            }
        }

        // Animation stays paused while an effect material is applied; the Default case resumes it.
        animatedSprite.Pause();
        animatedSprite.renderer.material = _effectMaterial;
        if (isCombine)
        {
            if (_bakAttachMaterial == null)
            {
                _bakAttachMaterial = attachedAnimatedSprite.renderer.sharedMaterial;
            }

            _attachEffectMaterial = new Material(Shader.Find(name));
            _attachEffectMaterial.SetTexture("_MainTex", attachedAnimatedSprite.renderer.material.GetTexture("_MainTex"));
            if (!parameterName.Equals(string.Empty))
            {
                if (parameterName.Equals("_OutlineColor"))
                {
                    _attachEffectMaterial.SetColor(parameterName, Color.red);
                }
                else
                {
                    _attachEffectMaterial.SetTexture(parameterName, Resources.Load(textureName) as Texture);
                }
            }

            attachedAnimatedSprite.renderer.material = _attachEffectMaterial;
            attachedAnimatedSprite.Pause();
        }
    }

    /// <summary>
    /// Loads the prefab named for the effect, registers the instance with FxPool, and places it at
    /// pos.
    /// </summary>
    public void PlayFx(BuildingFxState _fxState, Vector3 pos)
    {
        var go = Resources.Load(BuildingFxPath + _fxStateString[(int)_fxState]) as GameObject;
        if (go != null)
        {
            go = Object.Instantiate(go) as GameObject;
            FxPool.Instance.AddFx(go);
            if (go != null)
            {
                go.transform.transform.position = pos;
            }
        }
    }

    /// <summary>
    /// Same as the overload above, but takes a raw prefab name and places the effect at the
    /// building tile's root.
    /// </summary>
    public void PlayFx(string fxname)
    {
        var go = Resources.Load(BuildingFxPath + fxname) as GameObject;
        if (go != null)
        {
            go = Object.Instantiate(go) as GameObject;
            FxPool.Instance.AddFx(go);
            if (go != null)
            {
                go.transform.position = _buildingTile.Root.transform.position;
            }
        }
    }

    /// <summary>
    /// Dispatches by effect kind: some kinds use preloaded pool effects, Updating and TargetAim
    /// keep one persistent instance each, and the rest are loaded by name. emissionRate is used
    /// only by the two collect effects.
    /// </summary>
    public void PlayFx(BuildingFxState _fxState, float emissionRate = 0)
    {
        // Types 20, 19 and 11 have their own destruction effects; every other type also shakes the
        // camera.
        if (_fxState == BuildingFxState.Destroyed)
        {
            FxPair fx;
            if (_buildingType == 20)
            {
                FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.destroyed_heavytrap, out fx);
            }
            else if (_buildingType == 19)
            {
                FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.destroyed_trap, out fx);
            }
            else if (_buildingType == 11)
            {
                FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.destroyed_wall, out fx);
            }
            else
            {
                CameraShakeManager.Instance.playShake(CameraShakeManager.ShakeLevel.strong, 0.3f, 4);
                FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.destroyed, out fx);
            }

            if (fx.effect != null)
            {
                fx.effect.transform.position = _buildingTile.Root.transform.position;
            }

            long millisec = TimerManager.GetMillisecondFromNow();
            // The destruction sound is played only if the elapsed time since the stored time
            // passes this check, which limits overlapping sounds when many buildings fall
            // together.
            if (millisec - _lastDestroySoundTime > 0.1)
            {
                _lastDestroySoundTime = millisec;
                AudioManager.Instance.PlayClip("sfx_destruction");
            }
        }
        else if (_fxState == BuildingFxState.Hit)
        {
            // Throttles hit effects by the number of soldiers dropped. After a play the counter
            // restarts at 1, so maxTimes k plays one effect every k hits, or every hit for k of 0
            // or -1. For example, 10 soldiers give k = 1 and an effect on every second hit; 24 or
            // more keep k = 3.
            int maxTimes = 3;
            int soldiersNum = Level.Instance.AttackRole.Troops.GetDropedSoldierNum();
            if (soldiersNum < 3)
            {
                maxTimes = -1;
            }
            else if (soldiersNum < 6)
            {
                maxTimes = 0;
            }
            else if (soldiersNum < 12)
            {
                maxTimes = 1;
            }
            else if (soldiersNum < 24)
            {
                maxTimes = 2;
            }

            if (_hitTimesCount > maxTimes)
            {
                // y is in [0, 2), z in [-2, 0.5) and x = z + 1 in [-1, 1.5), so hits scatter
                // around the root with x and z moving together.
                float y = UnityEngine.Random.value * 2f;
                float z = UnityEngine.Random.value * 2.5f - 2f;
                float x = z + 1;
                FxPair fx;
                FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.hit, out fx);
                if (fx.effect != null)
                {
                    fx.effect.transform.position = _buildingTile.Root.transform.position + new Vector3(x, y, z);
                }
                _hitTimesCount = 0;
            }
            _hitTimesCount++;
        }
        else if (_fxState == BuildingFxState.Updating)
        {
            // Only one scaffold exists at a time; HideUpgradeProgressBar clears it.
            if (updatingEffect != null)
            {
                return;
            }
            GameObject tempObj;
            if (_buildingType == 9)
            {
                tempObj = Resources.Load(BuildingResourcePath + "raila") as GameObject;
            }
            else
            {
                // The rail prefab is chosen by building size over the scene's size scale, e.g.
                // size 12 with a scale of 4 loads "rail3"; type 9 has its own prefab.
                tempObj = Resources.Load(BuildingResourcePath + "rail" + (_buildingSize / Level.Instance.gameScene.BulidSizeScale)) as GameObject;
            }
            if (tempObj != null)
            {
                tempObj = Object.Instantiate(tempObj) as GameObject;
                if (tempObj != null)
                {
                    tempObj.transform.transform.parent = _buildingTile.Root;
                    tempObj.transform.transform.position = _buildingTile.Root.transform.position - Camera.mainCamera.transform.forward * 10.0f;
                    tempObj.transform.rotation = Camera.mainCamera.transform.rotation;
                    tk2dSprite anim = tempObj.GetComponent("tk2dSprite") as tk2dSprite;
                    // Scaled from the map cell size, not from the building's own scale values.
                    anim.scale = new Vector3(Level.Instance.gameScene.sceneMap.buildCellSize * 7.5f, Level.Instance.gameScene.sceneMap.buildCellSize * 7.5f);
                    anim.color = ConfigManager.Instance.NowSceneColor;
                }
            }
            updatingEffect = tempObj;
        }
        else if (_fxState == BuildingFxState.HitAircraft)
        {
            float y = UnityEngine.Random.value * 2f;
            float z = UnityEngine.Random.value * 2.5f - 2f;
            float x = z + 1;
            FxPair fx;
            FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.hit_aircraft, out fx);
            if (fx.effect != null)
            {
                fx.effect.transform.position = _buildingTile.Root.transform.position + new Vector3(x, y, z);
            }
        }
        else if (_fxState == BuildingFxState.HitDragon)
        {
            float y = UnityEngine.Random.value * 2f;
            float z = UnityEngine.Random.value * 2.5f - 2f;
            float x = z + 1;
            FxPair fx;
            FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.hit_dragon, out fx);
            if (fx.effect != null)
            {
                fx.effect.transform.position = _buildingTile.Root.transform.position + new Vector3(x, y, z);
            }
        }
        else if (_fxState == BuildingFxState.HitTank)
        {
            float y = UnityEngine.Random.value * 2f;
            float z = UnityEngine.Random.value * 2.5f - 2f;
            float x = z + 1;
            FxPair fx;
            FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.hit_tank, out fx);
            if (fx.effect != null)
            {
                fx.effect.transform.position = _buildingTile.Root.transform.position + new Vector3(x, y, z);
            }
        }
        else if (_fxState == BuildingFxState.Command_end)
        {
            // The effect is kept on the dropped hero when that hero is a HeroSwordman, so it is
            // created once and then moved and replayed on later calls.
            if (Level.Instance.AttackRole.Troops.dropedHero != null)
            {
                HeroSwordman sw = Level.Instance.AttackRole.Troops.dropedHero as HeroSwordman;
                if (sw != null && sw.CommandEndEffect == null)
                {
                    sw.CommandEndEffect = Resources.Load(BuildingFxPath + _fxStateString[(int)_fxState]) as GameObject;
                    if (sw.CommandEndEffect != null)
                    {
                        sw.CommandEndEffect = Object.Instantiate(sw.CommandEndEffect) as GameObject;
                        if (sw.CommandEndEffect != null)
                        {
                            sw.CommandEndEffect.transform.transform.position = animatedSprite.transform.position + GetTopOffset() / 2;
                        }
                    }
                }
                else if (sw != null)
                {
                    sw.CommandEndEffect.transform.transform.position = animatedSprite.transform.position + GetTopOffset() / 2;
                    ParticleSystem particle = sw.CommandEndEffect.GetComponent<ParticleSystem>();
                    particle.Play();
                }
            }
        }
        else if (_fxState == BuildingFxState.TargetAim)
        {
            // Created once under the sprite and then reactivated on later calls;
            // PlayShaderEffect(Chosen), TakeDamage and destruction deactivate it.
            if (aimObj == null)
            {
                aimObj = Resources.Load(BuildingFxPath + _fxStateString[(int)_fxState]) as GameObject;
                aimObj = Object.Instantiate(aimObj) as GameObject;
                aimObj.transform.parent = animatedSprite.transform;
                aimObj.transform.position = animatedSprite.transform.position + GetTopOffset();
            }
            else
            {
                aimObj.SetActiveRecursively(true);
            }
        }
        else if (_fxState == BuildingFxState.Energywave_end)
        {
            GameObject go = Resources.Load(BuildingFxPath + _fxStateString[(int)_fxState]) as GameObject;
            if (go != null)
            {
                go = Object.Instantiate(go) as GameObject;
                FxPool.Instance.AddFx(go);
                if (go != null)
                {
                    go.transform.transform.position = animatedSprite.transform.position;
                }
            }
        }
        else if (_fxState == BuildingFxState.Collect_gold)
        {
            FxPair fx;
            FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.Collect_gold, out fx);
            // Pool effects are positioned through their particle system; emissionRate sets the
            // burst density, 20 when called from PlayLootEffect.
            if (fx != null)
            {
                fx.ps.emissionRate = emissionRate;
                fx.ps.transform.transform.position = animatedSprite.transform.position + GetTopOffset() / 2;
            }
        }
        else if (_fxState == BuildingFxState.Collect_energy)
        {
            FxPair fx;
            FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.Collect_mana, out fx);
            if (fx != null)
            {
                fx.ps.emissionRate = emissionRate;
                fx.ps.transform.transform.position = animatedSprite.transform.position + GetTopOffset() / 2;
            }
        }
        else
        {
            GameObject go = Resources.Load(BuildingFxPath + _fxStateString[(int)_fxState]) as GameObject;
            if (go != null)
            {
                go = Object.Instantiate(go) as GameObject;
                FxPool.Instance.AddFx(go);
                if (go != null)
                {
                    // Level-up effects sit at the sprite itself; other by-name effects sit halfway
                    // up the top offset.
                    if (_fxState == BuildingFxState.LevelUp || _fxState == BuildingFxState.LevelUpWall)
                    {
                        go.transform.transform.position = animatedSprite.transform.position;
                    }
                    else
                    {
                        go.transform.transform.position = animatedSprite.transform.position + GetTopOffset() / 2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the clip for _animationState at the current level through AnimationManager, and keeps
    /// the light, attachment and shadow in step with it. A ruin is shown as a fixed frame, scaled
    /// from the cell size and pushed away from the camera.
    /// </summary>
    public virtual void PlayClip()
    {
        if (animatedSprite == null)
        {
            return;
        }

        // Level 0 is shown with the level-1 clips, except for type 3, which keeps 0 (e.g.
        // "Idle_0").
        int nLevelIn = _level;
        if (_buildingType != 3 && nLevelIn == 0)
        {
            nLevelIn = 1;
        }
        if (_animationState == BuidingAnimationState.Ruin && animatedSprite != null)
        {
            // The ruin frame is placed 5 units further from the camera than the sprite's origin,
            // so it is drawn behind things at the building's position.
            animatedSprite.Play(0, false, 1f);
            animatedSprite.transform.localPosition = new Vector3(0, 0, 0);
            Vector3 pos = animatedSprite.transform.position;
            animatedSprite.transform.position = pos + Camera.mainCamera.transform.forward * 5.0f;
            animatedSprite.scale = new Vector3(Level.Instance.gameScene.sceneMap.buildCellSize * 7.5f, Level.Instance.gameScene.sceneMap.buildCellSize * 7.5f);
        }
        if (_animationState == BuidingAnimationState.Idle)
        {
            // Each return to Idle draws a new start delay, which SubUpdate uses to stagger
            // animation.
            _idleDelay = UnityEngine.Random.Range(0, 3);
        }
        if (_lightAnimatedSprite != null && _animationState != BuidingAnimationState.Ruin)
        {
            _lightAnimatedSprite.Play("Idle_" + nLevelIn, 1);
        }
        // Single-level buildings, ruins and types 19 and 20 use the bare state name (e.g. "Ruin");
        // all others append the level (e.g. "Idle_4").
        if (LevelMax == 1 || _animationState == BuidingAnimationState.Ruin || _buildingType == 20 || _buildingType == 19)
        {
            AnimationManager.Instance.Play(this, _animatedStateString[(int)_animationState], 1.0f);
        }
        else
        {

            AnimationManager.Instance.Play(this, _animatedStateString[(int)_animationState] + "_" + nLevelIn, 1.0f);
            animatedSprite.scale = new Vector3(ScaleX, ScaleY);

            // The scale just set is stored as the baseline for the bump fields used by SetBump.
            _bumpBakScale = animatedSprite.scale;
            if (isAttached && attachedAnimatedSprite != null)
            {
                attachedAnimatedSprite.scale = new Vector3(ScaleX, ScaleY);
                _bumpAttachedBakScale = attachedAnimatedSprite.scale;
            }

            // The shadow is reset to the spawn origin before the offsets are added, so repeated
            // calls do not add up the offsets.
            if (_actorShadow != null)
            {
                _actorShadow.transform.localPosition = new Vector3(0, 0, 0);
                tk2dAnimatedSprite shadowanim = _actorShadow.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
                shadowanim.scale = new Vector3(ShadowScaleX, ShadowScaleY);
                Vector3 pos = _actorShadow.transform.position;
                pos.y += ShadowPosY;
                pos.x += ShadowPosX;
                pos.z += ShadowPosZ;
                _actorShadow.transform.position = pos;
            }
        }

        if (isAttached)
        {
            Attachment.transform.position = GetTrigerrPos() - Camera.mainCamera.transform.forward * 1.5f;
            if (isCombine)
            {
                attachedAnimatedSprite.Play(_animatedStateString[(int)_animationState] + "_" + nLevelIn);
            }
        }
        if (_animationState == BuidingAnimationState.Ruin && animatedSprite != null)
        {
            animatedSprite.color = ConfigManager.Instance.NowSceneColor;
        }
    }

    /// <summary>
    /// Sets the state first, because PlayClip reads _animationState to choose the clip.
    /// </summary>
    public virtual void PlayClip(BuidingAnimationState state)
    {
        if (animatedSprite == null)
        {
            return;
        }

        SetAnimationState(state);
        PlayClip();
    }

    public bool IsPlaying()
    {
        if (animatedSprite == null)
        {
            return false;
        }
        return AnimationManager.Instance.IsPlaying(this);
    }

    public virtual void SetAnimationState(BuidingAnimationState state)
    {
        _animationState = state;
    }

#region Override
    /// <summary>
    /// Hook called with a time in seconds whenever an upgrade end or a pause end is set; empty
    /// here.
    /// </summary>
    protected virtual void OnPauseProcess(long endTime)
    {
    }
#endregion Override



#region Building Base Property
    public override Tile Tile => _buildingTile;

    public Role Role => _role;

    public Transform Root => _buildingTile.Root;

    public Vector3 RootPostion => _buildingTile.Position;

    public int Hp => Mathf.FloorToInt(_hp);

    public int HpMax => _maxHp;

    public int SortType => _buildingSort;

    public int BuildingTargetType => _buildingTargetType;

    /// <summary>
    /// Matches a troop preference against this building's target type. Any matches every target
    /// type except Wall; the other preferences need an exact match. Negative values, destroyed
    /// buildings and types 19 and 20 never match, and an unknown value throws.
    /// </summary>
    public bool IsMatchFavorite(int favorite)
    {
        if (favorite < 0 || IsDestroyed() || BuildingType == 19 ||
            BuildingType == 20)
        {
            return false;
        }
        Favorite retFavorite = (Favorite)favorite;
        bool res = false;
        Favorite targetType = (Favorite)_buildingTargetType;
        switch (retFavorite)
        {
            case Favorite.Empty:
                break;
            case Favorite.Any:
                res = (targetType != Favorite.Wall);
                break;
            case Favorite.Resource:
                if (targetType == Favorite.Resource)
                {
                    res = true;
                }
                break;
            case Favorite.Defense:
                if (targetType == Favorite.Defense)
                {
                    res = true;
                }
                break;
            case Favorite.Wall:
                if (targetType == Favorite.Wall)
                {
                    res = true;
                }
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        return res;
    }
#endregion Building Base Property

    public virtual BuildingRecord CreateBuildingRecord()
    {
        return new RecordBuildingBase();
    }

    /// <summary>
    /// Writes uid, type, level, the last saved original position, floored HP and the three upgrade
    /// times. The type is narrowed to a byte and the level to a short.
    /// </summary>
    public void SaveToRecord(Record.RecordBuildingInfo record)
    {
        record.uid = id;
        record.BuildingType = (byte)BuildingType;
        record.Level = (short)BuildingLevel;
        record.Position_x = _curSelOriginalPos.x;
        record.Position_z = _curSelOriginalPos.z;
        record.Hp = Mathf.FloorToInt(_hp);

        record.UpgradeNowTime = _upgradeNowTime;
        record.UpgradeStartTime = _upgradeStartTime;
        record.UpgradeEndTime = _upgradeEndTime;

    }

    /// <summary>
    /// Restores a building from a saved record: it fixes the level, sets full HP, rebuilds the
    /// countdown and chooses Repairing or Common.
    /// </summary>
    private void LoadFromRecord(Record.RecordBuildingInfo record)
    {
        id = record.uid;
        _bCreated = true;
        int leftBuildTime = (int)(record.UpgradeEndTime - record.UpgradeNowTime);
        // A level-0 record whose timer has run out counts as finished at level 1, except for type
        // 3. For example, end 500 and now 520 give -20 left, so the level becomes 1.
        if (leftBuildTime <= 0 && record.Level == 0 && BuildingType != 3)
        {
            record.Level = 1;
        }
        if (record.Level > 0)
        {
            // Levels above LevelMax are clamped; a level of 0 only sets _maxHp without running
            // UpgradeLevel.
            UpgradeLevel(Math.Min(record.Level, LevelMax));
        }
        else
        {
            _maxHp = GetHpMax;
        }
        _hp = _maxHp;
        // In Main mode the countdown runs against the real clock; in other modes it uses the
        // recorded now, so the remaining time matches the snapshot.
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main)
        {
            _upgradeNowTime = TimerManager.GetSecondFromTodayDateTime();
        }
        else
        {
            _upgradeNowTime = record.UpgradeNowTime;
        }
        _upgradeStartTime = record.UpgradeStartTime;
        _upgradeEndTime = record.UpgradeEndTime;
        _leftUpgradeTime = (int)(_upgradeEndTime - _upgradeNowTime);

        if (_hp < _maxHp)
        {
            GotoState(BuildingState.Repairing);
        }
        else
        {
            GotoState(BuildingState.Common);
        }
    }

    public virtual void WriteFuncRecord(RecordBase record)
    {
        record.uid = id;
    }

    public virtual void ReadFuncRecord(RecordBase record)
    {
    }

    /// <summary>
    /// The prefab base name comes from the building defines, not from the type's enum name.
    /// </summary>
    protected override string BuildingResourceName => CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((BuildingType)_buildingType).AnimationBaseName;

    /// <summary>
    /// Low quality reads sprites from a separate folder; Medium and High share the normal one.
    /// </summary>
    protected override string BuildingResourcePath => ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Low ? "Building/tkDataLow/Sprite/" : "Building/tkData/Sprite/";

    protected virtual string BuildingFxPath => "Building/Fx/";

    public virtual NavPoly GetBlockPoly()
    {
        return _blockTile == null ? null : _blockTile.GetPoly();
    }

    public override NavPoly GetBuildPoly()
    {
        return _buildingTile == null ? null : _buildingTile.GetPoly();
    }

    /// <summary>
    /// The setter moves the tile and re-anchors the hint stack, so it needs _topHintManager to
    /// exist.
    /// </summary>
    public override Vector3 Position
    {
        get
        {
            return _buildingTile.Position;
        }
        set
        {
            _buildingTile.Position = value;
            _topHintManager.startPosition = TopPosition;
            _topHintManager.RePosition();
        }
    }

    /// <summary>
    /// With a sprite, returns the sprite position pulled 10 units toward the camera; without one,
    /// it falls back to the block tile.
    /// </summary>
    public Vector3 CenterPostion
    {
        get
        {
            if (animatedSprite == null)
            {
                return _blockTile.Position;
            }
            return animatedSprite.transform.position - Camera.mainCamera.transform.forward * 10.0f;
        }
    }

    public void ShowAttackTargetHint(bool show)
    {
        if (show)
        {
            ShowHintArrow();
        }
        else
        {
            HideHintArrow();
        }
    }

    /// <summary>
    /// Shows or hides the name and level labels and, outside attack mode, the range ring for
    /// defensive buildings. When hiding, the ring is only closed if it is not focused on another
    /// unit. Types 19 and 20 show nothing.
    /// </summary>
    public virtual void ShowBuildingInfo(bool bShow)
    {
        if (_buildingType == 20 ||
            _buildingType == 19)
        {
            return;
        }

        if (bShow)
        {
            ShowName();
            // Type 3 at level 0 uses the "_RUIN" name key.
            if (BuildingLevel == 0 && BuildingType == 3)
                _buildingUILableName.FillData(Localization.instance.Get(((BuildingType)BuildingType).ToString() + "_RUIN"));
            else
                _buildingUILableName.FillData(BuildingName);
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main)
            {
                // The level label is skipped only for type 3 at level 0 that is not upgrading.
                if (BuildingLevel != 0 || IsUpgrading() || BuildingType != 3)
                {
                    ShowLevel();
                    _buildingUILableLevel.FillData(Localization.instance.Get("INFO_LEVEL") + " " + BuildingLevel);
                }
            }
        }
        else
        {
            HideName();
            HideLevel();
        }
        if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Attack)
        {
            BuildingDefenseBase defense = this as BuildingDefenseBase;
            if (defense != null)
            {
                if (bShow)
                {
                    Level.Instance.rangeViewer.SetFarRange(defense.GetRange(BuildingLevel));
                    Level.Instance.rangeViewer.SetNearRange(0);
                    Level.Instance.rangeViewer.Show(Root);
                }
                else if (Level.Instance.rangeViewer.FoucsUnit == null || Level.Instance.rangeViewer.FoucsUnit == Root)
                {
                    Level.Instance.rangeViewer.Hide();
                }
            }
            else if (Level.Instance.rangeViewer.FoucsUnit == null || Level.Instance.rangeViewer.FoucsUnit == Root)
            {
                Level.Instance.rangeViewer.Hide();
            }
        }
    }

    /// <summary>
    /// Ignored once destroyed. The Moving request keeps the stored state, but the hint stack still
    /// follows the tile.
    /// </summary>
    public virtual void OnMove(Vector3 trans)
    {
        if (IsDestroyed())
        {
            return;
        }
        _buildingTile.OnMove(trans);
        GotoState(BuildingState.Moving);
        _topHintManager.startPosition = TopPosition;
        _topHintManager.RePosition();
    }

    public int BuildingType => _buildingType;

    public override string BuildingName => Localization.instance.Get(((BuildingType)BuildingType).ToString() + "_Name");

    public string BuildingInfo => Localization.instance.Get(((BuildingType)BuildingType).ToString() + "_Info");

    public int BuildingLevel => _level;

    public int BuildingLevelNoneZero => _level > 0 ? _level : 1;

    /// <summary>
    /// Integer division: a building size of 12 gives an x offset of 12 / 2 - 4 = 2 from the sprite.
    /// </summary>
    public virtual Vector3 DoorPosition => animatedSprite.transform.position + new Vector3(_buildingSize / 2 - 4, 0, 0);

    /// <summary>
    /// Blocks upgrading while a countdown or repair is running and at LevelMax; resource cost is
    /// checked separately by CheckUpgradeCost.
    /// </summary>
    public virtual bool CanUpgrade()
    {
        return (!IsUpgrading() && !IsRepairing() && _level < LevelMax);
    }

    public bool CheckUpgradeCost()
    {
        int costGold = UpgradingCostGold;
        int costMana = UpgradingCostMana;
        if (costGold <= _role.ResourceManager.Gold && costMana <= _role.ResourceManager.Mana)
        {
            return true;
        }

        return false;
    }

    public CostType CostType => _costType;

    public virtual bool CanMove()
    {
        return true;
    }

    /// <summary>
    /// Starts the upgrade directly through GotoState, without the CanUpgrade or CheckUpgradeCost
    /// checks.
    /// </summary>
    public void UpgradeLevelUnsafe()
    {
        GotoState(BuildingState.Upgrading);
    }

    public virtual bool CanRemove()
    {
        return true;
    }

    /// <summary>
    /// Cancels a countdown and refunds half the cost in the building's currency, e.g. 1000 gold
    /// returns 500. An unfinished level-0 building that can be removed is dismantled; otherwise the
    /// timer is cleared and the building returns to Common.
    /// </summary>
    public void UpgradeCancel()
    {
        NotificationManager.Instance.CancelNotify(LeNotification.NotifyType.BuildFinish, id.ToString());
        if (_costType == CostType.Gold)
        {
            _role.ResourceManager.AddGold(UpgradingCostGold * 0.5f);
        }
        else
        {
            _role.ResourceManager.AddMana(UpgradingCostMana * 0.5f);
        }

        // Only a level-0 building is removed; a cancelled upgrade of an existing building keeps
        // its current level.
        if (_level == 0 && CanRemove())
        {
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main && _role == Level.Instance.PlayerRole)
            {
                // Main-mode changes for the player's own role are queued, saved and flushed right
                // away, so the server sees the removal before the building is dismantled.
                NetMessageCenter.Instance.AddMessage(MapChangesetCollection.Instance().encoder.CreateAndFillRemoveBuildingMessage(id));
                Level.Instance.LevelSave2Server();
                NetMessageCenter.Instance.Flush();
            }

            _leftUpgradeTime = 0;

            // remove building from list
            Dismantle();
        }
        else
        {
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main && _role == Level.Instance.PlayerRole)
            {
                NetMessageCenter.Instance.AddMessage(MapChangesetCollection.Instance().encoder.CreateAndFillCancleUpgradeBuildingMessage(id));
                Level.Instance.LevelSave2Server();
                NetMessageCenter.Instance.Flush();
            }
            // Zeroing end and left before GotoState(Common) makes Common hide the bar instead of
            // redirecting to Upgrading.
            _upgradeEndTime = 0;

            _leftUpgradeTime = 0;
            GotoState(BuildingState.Common);
            MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.CancelUpgrating, this));
            HideUpgradeProgressBar();
            OnPauseProcess(TimerManager.GetSecondFromTodayDateTime());
        }
    }

    /// <summary>
    /// Stores the time cut and the crystal cost and snapshots the building into the crystal-cost
    /// context, then asks the role's ResourceManager to charge the crystals with DelOnSpeedUpgrade
    /// as its callback. A local pause is lifted first.
    /// </summary>
    public bool SpeedUpgrade(float time, int costCrystals)
    {
        NotificationManager.Instance.CancelNotify(LeNotification.NotifyType.BuildFinish, id.ToString());
        if (_pauseUpgradeLocal)
        {
            _pauseUpgradeLocal = false;
        }

        _speededTime = time;
        _costCrystals = costCrystals;

        Record.RecordBuildingInfo data = new Record.RecordBuildingInfo();
        SaveToRecord(data);

        ResourceManager.costCrystalsContex.costEventType 
            = Message.RecordMessageEncoder.CostCrystalsEventType.speedupBuilding;
        ResourceManager.costCrystalsContex.costCrystalsbuildingInfo = data;

        return _role.ResourceManager.CrystalCost(costCrystals, DelOnSpeedUpgrade);
    }

    /// <summary>
    /// Applies a purchased speed-up: it moves the end time earlier and, if nothing is left,
    /// completes the level with the same logging, experience, sound and effects as a timed finish
    /// in Update.
    /// </summary>
    private void DelOnSpeedUpgrade()
    {
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main && _role == Level.Instance.PlayerRole)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["Type"] = BuildingName;
            parameters["SaveTime"] = _speededTime.ToString();
            parameters["Cost"] = _costCrystals.ToString();
            NativeBridges.LogEventWithParam(UserLogEventDefine.SPEED_BUILDING, parameters);
        }

        // For example, end 1000, now 900 and a 60-second cut give end 940 and 40 left; a cut of
        // 100 or more completes the level now.
        _upgradeEndTime -= (int)_speededTime;
        _upgradeNowTime = TimerManager.GetSecondFromTodayDateTime();
        _leftUpgradeTime = (int)(_upgradeEndTime - _upgradeNowTime);

        if (_leftUpgradeTime <= 0)
        {
            UpgradeLevel(_level + 1);

            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main && _role == Level.Instance.PlayerRole)
            {
                if (_level > 1)
                {
                    if (this == _role.BuildingMain)
                    {
                        NativeBridges.LogEventWithParam(UserLogEventDefine.BASE_UPGRADE, "Lv", _level.ToString());
                    }
                    else
                    {
                        Dictionary<string, string> parameters = new Dictionary<string, string>();
                        parameters["Type"] = BuildingName;
                        parameters["Lv"] = _level.ToString();
                        parameters["BaseLv"] = _role.BuildingMain.BuildingLevel.ToString();
                        NativeBridges.LogEventWithParam(UserLogEventDefine.BUILDING_UPGRADE, parameters);
                    }
                }
                else
                {
                    NativeBridges.LogEventWithParam(UserLogEventDefine.BUILDING_CREATE, "Type", BuildingName);
                }

                // Experience is granted only in Main mode for the player's own role, after the new
                // level is set.
                _role.PlayerExp += EXP;

                MapChangesetCollection.Instance().RefeshAndSendToServer(null);
            }

            PlayClip(BuidingAnimationState.Idle);
            if (_level == 1)
            {
                AudioManager.Instance.PlayClip("sfx_building_finish");
            }
            else
            {
                AudioManager.Instance.PlayClip("sfx_upgrade");
            }
            if (BuildingType == 11)
            {
                PlayFx(BuildingFxState.LevelUpWall);
            }
            else
            {
                PlayFx(BuildingFxState.LevelUp);
            }
            GotoState(BuildingState.Common);
        }
    }

    /// <summary>
    /// Sets the level, refills HP to the new maximum and clears every timer before
    /// GotoState(Common), so Common neither redirects to Repairing nor to Upgrading. It then
    /// updates achievements, UI and the selection.
    /// </summary>
    protected virtual void UpgradeLevel(int nextLevel)
    {
        _level = nextLevel;
        _hp = GetHpMax;
        _maxHp = GetHpMax;

        _leftUpgradeTime = 0;
        _upgradeStartTime = 0;
        _upgradeEndTime = 0;

        BuildingState oldState = _state;
        GotoState(BuildingState.Common);

        if (_role == Level.Instance.PlayerRole && Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main)
        {
            AchievementManager.Instance.TriggerAchievement(TriggerType.Build, _role.GetBuildingNumber(BuildingType), ((BuildingType)BuildingType).ToString());
            AchievementManager.Instance.TriggerAchievement(TriggerType.UpgradeBuilding, _level, ((BuildingType)BuildingType).ToString());
        }

        HideUpgradeProgressBar();
        MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Upgrating, this));
        if (_buildingUILableLevel != null)
        {
            _buildingUILableLevel.FillData(Localization.instance.Get("INFO_LEVEL") + " " + BuildingLevel);
        }
        // Re-running OnSelect refreshes the selection UI for the new level.
        if (Level.Instance.PlayerRole.CurSelBuilding() == this)
        {
            OnSelect();
        }

        OnPauseProcess(TimerManager.GetSecondFromTodayDateTime());
        if (_topHintManager != null && _isSelected)
        {
            _topHintManager.startPosition = TopPosition;
            _topHintManager.RePosition();
        }
    }

    /// <summary>
    /// Clamped at zero because _leftUpgradeTime goes negative once the countdown passes its end.
    /// </summary>
    public float LeftUpgradeTime { get { return Mathf.Max(0, _leftUpgradeTime); } }
    public bool IsUpgrading()
    {
        return LeftUpgradeTime > 0;
    }

#region IWorkerProcessor
    public override bool IsWorkerProcessing()
    {
        return IsUpgrading();
    }

    public override float WorkerProcessLeftTime
    {
        get { return LeftUpgradeTime; }
    }

    public override bool WorkerSpeedProcess(float time, int cost)
    {
        return SpeedUpgrade(time, cost);
    }
#endregion IWorkerProcessor

    /// <summary>
    /// True whenever end and left are equal, for example both 0 after UpgradeLevel.
    /// </summary>
    public bool StartBuild
    {
        get { return _upgradeEndTime == _leftUpgradeTime; }
    }

    /// <summary>
    /// Restores full HP, the idle clip, the attachment and the shadow, and puts the block tile back
    /// on the nav mesh, reversing what destruction hides and removes.
    /// </summary>
    public virtual void Reset()
    {
        _hp = _maxHp;
        GotoState(BuildingState.Common);
        PlayClip(BuidingAnimationState.Idle);
        if (isAttached)
        {
            Attachment.SetActiveRecursively(true);
        }
        if (_actorShadow != null)
        {
            _actorShadow.SetActiveRecursively(true);
        }
        Level.Instance.gameScene.PutingTileOnNavMesh(_blockTile);
    }

    /// <summary>
    /// Order matters: LoadFromRecord sets the level and timers that LoadResource uses to pick
    /// clips, and the bar is only shown once the sprites exist. The walk polys are computed last,
    /// from the loaded tiles.
    /// </summary>
    public virtual void BuildImmediate(Record.RecordBuildingInfo record, bool editor)
    {
        LoadFromRecord(record);
        LoadResource();
        Level.Instance.HideMenuBuild();

        if (_leftUpgradeTime > 0 && _state == BuildingState.Upgrading)
        {
            ShowUpgradeProgressBar();
        }

        if (editor)
        {
            CreateEditorBuildMenu();
        }
        UpdateWalkPolyList();
    }

    public virtual void RefreshBuilding()
    {
    }

    /// <summary>
    /// Destroys the previous walkable pieces, except the building tile's own poly, and rebuilds
    /// them. Without a block poly, the whole building poly is walkable; otherwise NavMesh splits it
    /// into the pieces around the block. _lastPos lets OnPullDown detect a moved building.
    /// </summary>
    private void UpdateWalkPolyList()
    {
        // reset CanwalkPoly

        foreach (Navigation.NavPoly poly in _canWalkPolyList)
        {
            if (poly != _buildingTile.GetPoly())
            {
                poly.Destroy();
            }
        }
        _canWalkPolyList.Clear();

        List<NavPoly> polyList = new List<NavPoly>();
        if (_blockTile.GetPoly() == null)
        {
            _canWalkPolyList.Add(_buildingTile.GetPoly());
        }
        else
        {
            NavMesh.SeparationPolyByFlagPloy(_buildingTile.GetPoly(), _blockTile.GetPoly(), _canWalkPolyList, polyList);
        }
        _lastPos = _buildingTile.GetPoly().Center;
    }


    /// <summary>
    /// Does nothing unless the tile can be placed. Otherwise it takes the next building uid, marks
    /// it used, starts construction through GotoState(Building), and begins ticking.
    /// </summary>
    public virtual void Build()
    {
        if (!CanPutDown())
        {
            return;
        }
        id = UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).curBuildingUid;
        
        UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).UseBuildingUid(id);

        SaveCurSelOriginalPos(true);
        GotoState(BuildingState.Building);

        UpdateWalkPolyList();
        StartWork();
    }

    /// <summary>
    /// Marks the building destroyed with 0 HP, tears down its UI and tiles, and then removes it
    /// from the role, the uid pool (if it has one) and the villager manager.
    /// </summary>
    public override void Dismantle()
    {
        _state = BuildingState.Destroyed;
        _hp = 0;

        DismantleNotClearList();

        _role.RemoveBuilding(this);

        if (id >= 0)
        {
            UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).RemoveBuildingUid(id);
        }
        VillagerManager.Instance.RemoveActor(this);
    }

    /// <summary>
    /// Tears down UI and tiles without touching the role's building list. Afterwards
    /// _topHintManager and _buildingTile are null, and the Show and Hide helpers that check the
    /// hint manager return early.
    /// </summary>
    public void DismantleNotClearList()
    {
        ShowBuildingInfo(false);
        _topHintManager.Clear();
        _topHintManager = null;

        MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Dismantle));
        if (_editorMenuBuild != null)
        {
            Object.Destroy(_editorMenuBuild.gameObject);
        }
        _editorMenuBuild = null;
        if (IsCreated())
        {
            Level.Instance.gameScene.RemoveTileOnNavMesh(_buildingTile);
        }
        Level.Instance.ProtectRangeTileMap.RemoveTileByOwner(this);
        _tileMap.RemoveTile(_buildingTile);
        _buildingTile = null;
    }

    public bool IsSelected()
    {
        return _isSelected;
    }

    /// <summary>
    /// In non-attack modes it flashes, bumps, shows move arrows and plays a per-type select sound;
    /// in every mode it records the original position and sends a Select message through GotoState.
    /// </summary>
    public override void OnSelect()
    {
        if (IsDestroyed())
        {
            return;
        }
        _isSelected = true;
        SaveCurSelOriginalPos(false);

        if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Attack)
        {
            SetFlash(true, 1.5f);
            SetBump(20f, 0.08f);
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main)
            {
                _buildingTile.showArrow = CanMove();

                // The tile's own select runs for uncreated buildings, for created buildings above
                // level 0, and for buildings currently in the Building state.
                if (IsCreated() == false || (IsCreated() && _level > 0 || _state == BuildingState.Building))
                {
                    _buildingTile.OnSelect();
                }
            }

            // The sound name is built from the lower-cased resource name, e.g. "sfx_" + name +
            // "_select".
            AudioManager.Instance.PlayClip("sfx_" + BuildingResourceName.ToLower() + "_select");

            if (_bCreated)
            {
                ShowBuildingInfo(true);
            }
        }
        GotoState(BuildingState.Selected);
    }

    public override bool CanPutDown()
    {
        if (_buildingTile != null)
        {
            return _buildingTile.CanPutDown();
        }
        return false;
    }

    /// <summary>
    /// Places the building when its tile allows it, or plays the blocked sound. onlyRelease keeps
    /// the selection and UI open, while a full put-down deselects. A building not yet created is
    /// only released.
    /// </summary>
    public override void OnPullDown(bool onlyRelease)
    {
        if (CanPutDown())
        {
            if (IsCreated() == false)
            {
                OnRelease();
                return;
            }

            if (IsDestroyed())
            {
                return;
            }
            SaveCurSelOriginalPos(true);

            if (!onlyRelease)
            {
                _isSelected = false;

                if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Attack)
                {
                    SetFlash(false, 1.5f);
                }
                ShowBuildingInfo(false);
            }

            // Walk polys and worker routes are rebuilt only when the poly center has actually
            // changed since the last rebuild.
            Vector3 p = _buildingTile.GetPoly().Center;
            if (_lastPos.Equals(p) == false)
            {
                UpdateWalkPolyList();

                if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main && Level.Instance.PlayerRole == _role)
                {
                    WorkerManage.Instance.BuildingDrag(this);
                }
            }
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main || Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Editor)
            {
                // Arrows are hidden only for a created level-0 building that is not in the
                // Building state.
                _buildingTile.showArrow = (!(IsCreated() && _level == 0 && _state != BuildingState.Building));
                if (onlyRelease)
                {
                    // Types 11, 19 and 20 pass false to the tile's release and put-down calls,
                    // unlike all other types.
                    if (_buildingType != 11 && _buildingType != 19 && _buildingType != 20)
                    {
                        _buildingTile.OnRelease(true);
                    }
                    else
                    {
                        _buildingTile.OnRelease(false);
                    }
                }
                else
                {
                    if (_buildingType != 11 && _buildingType != 19 && _buildingType != 20)
                    {
                        _buildingTile.OnPullDown(true);
                    }
                    else
                    {
                        _buildingTile.OnPullDown(false);
                    }
                }
            }
            // The Puting request keeps the stored state; its branch in GotoState only re-positions
            // the attachment.
            GotoState(BuildingState.Puting);

            if (_bCreated)
            {
                if (!onlyRelease)
                {
                    MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.PutingDown, this));
                }
                else
                {
                    MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Select, this));
                }
            }
            if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Attack && Level.Instance.gameScene.GameMode != SceneBase.GameModeType.View)
            {
                if (onlyRelease)
                {
                    FxPair fx;
                    FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.dust, out fx);
                    if (fx != null && fx.effect != null)
                    {
                        fx.effect.transform.position = _buildingTile.Root.transform.position;
                    }
                }

                ActorBase actor = _role.CurPickActor();
                if (actor == null || actor == this)
                {
                    AudioManager.Instance.PlayClip("sfx_put");
                }
            }
        }
        else
        {
            AudioManager.Instance.PlayClip("sfx_blocked");
        }
    }

    public override void OnRelease()
    {
    }

    private void ShowDamageBar()
    {
        // The bar stays for 3 seconds after the last hit; Run counts this down unless the building
        // is repairing.
        _damageBarShowTimer = 3.0f;
        ShowDamageProgressBar();
    }

    /// <summary>
    /// Outside PvP, the loot ceilings and available amounts start at the record's gold and mana;
    /// baseDiffLv is not used here.
    /// </summary>
    public virtual void InitLoot(int baseDiffLv)
    {
        if (!LevelStageConfig.Pvp && buildingRecord != null)
        {
            _avaiableLootGoldCeiling = (int)buildingRecord.gold;
            _avaiableLootManaCeiling = (int)buildingRecord.mana;
            _avaiableLootGold = _avaiableLootGoldCeiling;
            _avaiableLootMana = _avaiableLootManaCeiling;
        }
    }

    public int avaiableLootGold { get { return (int)_avaiableLootGold; } }
    public int avaiableLootMana { get { return (int)_avaiableLootMana; } }

    /// <summary>
    /// Deals damage equal to the remaining HP. If TakeDamage did not reach Destroyed (for example
    /// during a replay, or with no state change), the state is forced here.
    /// </summary>
    public void DestroyBuilding()
    {
        TakeDamage(_hp, null);
        if (!IsDestroyed())
        {
            GotoState(BuildingState.Destroyed);
        }
    }

    /// <summary>
    /// Applies damage clamped to the remaining HP and returns the amount applied, e.g. 30 HP left
    /// and 50 damage returns 30. In non-PvP play with a record, it also pays out loot in proportion
    /// to the accumulated damage.
    /// </summary>
    public virtual float TakeDamage(float damage, Unit source)
    {
        if (_state == BuildingState.Destroyed)
        {
            return 0;
        }
        // Damage is logged only outside replays, with a flag telling whether the source is a hero.
        if (Level.Instance.IsReplay() == false)
        {
            BattleLogManager battleLogManager = BattleLogManager.Instance;
            if (battleLogManager != null)
            {
                bool isHero = source is HeroBase;
                battleLogManager.AddDamage(damage, isHero);
            }
        }

        if (aimObj != null)
        {
            aimObj.SetActiveRecursively(false);
        }

        if(_hp < damage)
        {
            damage = _hp;
        }

        _hp -= damage;
        _accumulateDamage += damage;
        if (_hp < _maxHp)
        {
            ShowDamageBar();
        }

        // Outside replays the attacker is credited and the building enters Destroyed; while
        // recording, the destruction is also added to the replay with the building id.
        if (_hp <= 0)
        {
            if (Level.Instance.IsReplay() == false)
            {
                if (source != null)
                {
                    source.OnDestoryBuilding(this);

                    source.Role.Troops.AddDestroyedBuilding((BuildingType)BuildingType);
                }
                GotoState(BuildingState.Destroyed);
            }

            if (Level.Instance.IsReplay() == false && Level.Instance.gameScene.replay != null)
            {
                Level.Instance.gameScene.replay.AddOp(new ReplayOp(OpType.DestroyBuilding, Vector3.zero, Level.Instance.levelTime, this.id));

            }

        }

        if (damage > 0 && LevelStageConfig.Pvp == false && buildingRecord != null)
        {
            int canLootGold = Level.Instance.PlayerRole.ResourceManager.CanAddGold();
            int canLootMana = Level.Instance.PlayerRole.ResourceManager.CanAddMana();

            int hpMax = HpMax;
            // For example, with hpMax 1000, a gold ceiling of 500 and 20 accumulated damage, the
            // rate is 0.02 and 10 gold is paid. Rates under 1% wait for more damage unless the
            // building is destroyed.
            float curDamageRate = _accumulateDamage / hpMax;

            if (curDamageRate >= 0.01f || _hp <= 0)
            {
                int lootGold = (int)(curDamageRate * _avaiableLootGoldCeiling);
                int effectLoot = 0;

                if (_avaiableLootGoldCeiling > 0)
                {

                    if (Hp <= 0)
                    {

                        // When the building falls, whatever remains is paid, rounded up, so no
                        // fraction is left behind.
                        lootGold = Mathf.CeilToInt(_avaiableLootGold);
                    }

                    if (lootGold > _avaiableLootGold)
                    {
                        lootGold = (int)_avaiableLootGold;
                    }
                    _avaiableLootGold -= lootGold;
                    _role.ResourceManager.AddLootGold(lootGold);

                    if (lootGold > 0)
                    {
                        effectLoot = 1;
                    }
                }
                int lootMana = (int)(curDamageRate * _avaiableLootManaCeiling);

                if (_avaiableLootManaCeiling > 0)
                {

                    if (Hp <= 0)
                    {

                        lootMana = Mathf.CeilToInt(_avaiableLootMana);
                    }

                    if (lootMana > _avaiableLootMana)
                    {
                        lootMana = (int)_avaiableLootMana;
                    }

                    _avaiableLootMana -= lootMana;
                    _role.ResourceManager.AddLootMana(lootMana);

                    if (lootMana > 0)
                    {
                        if (effectLoot == 1)
                        {
                            effectLoot = 3;
                        }
                        else
                        {
                            effectLoot = 2;
                        }
                    }
                }

                if (effectLoot == 1)
                {
                    PlayLootEffect(LootEffect.gold);
                }
                else if (effectLoot == 2)
                {
                    PlayLootEffect(LootEffect.mana);
                }
                else if (effectLoot == 3)
                {
                    PlayLootEffect(LootEffect.both);
                }

                // Removes the HP share of the larger payout from the accumulated damage. In the
                // example, 10 / 500 * 1000 = 20, so the accumulation returns to 0 and any
                // truncated leftover carries over.
                if (_avaiableLootGoldCeiling > 0 || _avaiableLootManaCeiling > 0)
                {
                    if (lootGold > 0 && lootGold >= lootMana)
                    {
                        _accumulateDamage -= (lootGold / (float)_avaiableLootGoldCeiling) * hpMax;
                    }
                    else if (lootMana > 0)
                    {
                        _accumulateDamage -= (lootMana / (float)_avaiableLootManaCeiling) * hpMax;
                    }
                }

                if (lootGold > 0)
                {
                    // The amount taken from the record is capped by how much the player's resource
                    // manager can still add.
                    lootGold = Mathf.Min(lootGold, canLootGold);
                    buildingRecord.gold -= lootGold;
                }

                if (lootMana > 0)
                {
                    lootMana = Mathf.Min(lootMana, canLootMana);
                    buildingRecord.mana -= lootMana;
                }
            }
        }

        if (damage > 0 && Time.time - _lastDamageShowInterval > 0.5)
        {
            _lastDamageShowInterval = Time.time;
        }



        return damage;
    }

    /// <summary>
    /// Plays at most one loot visual and sound per second. For both, it alternates between mana and
    /// gold on each play, starting with mana because _lastLootEffect starts at gold.
    /// </summary>
    protected void PlayLootEffect(LootEffect loot)
    {
        long curTime = TimerManager.GetSecondFromTodayDateTime();
        if (curTime - _lootEffectTime >= 1)
        {
            if (loot == LootEffect.gold)
            {
                PlayFx(BuildingFxState.Collect_gold, 20);
                AudioManager.Instance.PlayClip("sfx_collect_gold");
            }
            else if (loot == LootEffect.mana)
            {
                PlayFx(BuildingFxState.Collect_energy, 20);
                AudioManager.Instance.PlayClip("sfx_collect_energy");
            }
            else if (loot == LootEffect.both)
            {
                if (_lastLootEffect == LootEffect.gold)
                {
                    PlayFx(BuildingFxState.Collect_energy, 20);
                    AudioManager.Instance.PlayClip("sfx_collect_energy");
                    _lastLootEffect = LootEffect.mana;
                }
                else
                {
                    PlayFx(BuildingFxState.Collect_gold, 20);
                    AudioManager.Instance.PlayClip("sfx_collect_gold");
                    _lastLootEffect = LootEffect.gold;
                }
            }
            _lootEffectTime = curTime;
        }
    }

    /// <summary>
    /// Places a hit effect at pos for the attacker kind. Soldier types 7, 8 and 6 have their own
    /// effects, type 5 gets none, and other soldiers get the generic hit. Heroes are looked up by
    /// name, and unknown names get no effect.
    /// </summary>
    public virtual void PlayAttackEffect(Unit source, Vector3 pos)
    {
        FxPair fx = null;
        if (source.GetUnitType == Unit.UnitType.Soldier)
        {
            Soldier soldier = source as Soldier;
            if (soldier != null && soldier.soldierType == 7)
            {
                FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.hit_aircraft, out fx);
            }
            else if (soldier != null && soldier.soldierType == 8)
            {
                FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.hit_dragon, out fx);
            }
            else if (soldier != null && soldier.soldierType == 6)
            {
                FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.hit_tank, out fx);
            }
            else if (soldier != null && soldier.soldierType != 5)
            {
                FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.hit, out fx);
            }
        }
        else if (source.GetUnitType == Unit.UnitType.Hero)
        {
            HeroBase hero = source as HeroBase;
            switch(hero.HeroName)
            {
                case AutoGenerate.Type.HeroName.Mage:
                    FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.mage_hit, out fx);
                    break;
                case AutoGenerate.Type.HeroName.Priest:
                    FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.prist_hit, out fx);
                    break;
                case AutoGenerate.Type.HeroName.Swordman:
                    FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.swordman_hit, out fx);
                    break;
                case AutoGenerate.Type.HeroName.Ninja:
                    FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.ninjia_hit, out fx);
                    break;
                default:
                    break;
            }
        }

        if (fx != null && fx.effect != null)
        {
            fx.effect.transform.position = pos;
        }
    }

    /// <summary>
    /// Like the overload above, but soldier hits go through PlayFx, with its per-army throttle for
    /// generic hits, and hero effects are scattered around the root with the same random offsets.
    /// </summary>
    public virtual void PlayAttackEffect(Unit source)
    {
        if (source.GetUnitType == Unit.UnitType.Soldier)
        {
            Soldier soldier = source as Soldier;
            if (soldier != null && soldier.soldierType == 7)
            {
                PlayFx(BuildingFxState.HitAircraft);
            }
            else if (soldier != null && soldier.soldierType == 8)
            {
                PlayFx(BuildingFxState.HitDragon);
            }
            else if (soldier != null && soldier.soldierType == 6)
            {
                PlayFx(BuildingFxState.HitTank);
            }
            else if (soldier != null && soldier.soldierType != 5)
            {
                PlayFx(BuildingFxState.Hit);
            }
        }
        else if (source.GetUnitType == Unit.UnitType.Hero)
        {
            HeroBase hero = source as HeroBase;
            float y = UnityEngine.Random.value * 2f;
            float z = UnityEngine.Random.value * 2.5f - 2f;
            float x = z + 1;
            FxPair fx = null;
            switch(hero.HeroName)
            {
                case AutoGenerate.Type.HeroName.Mage:
                    FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.mage_hit, out fx);
                    break;
                case AutoGenerate.Type.HeroName.Priest:
                    FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.prist_hit, out fx);
                    break;
                case AutoGenerate.Type.HeroName.Swordman:
                    FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.swordman_hit, out fx);
                    break;
                case AutoGenerate.Type.HeroName.Ninja:
                    FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.ninjia_hit, out fx);
                    break;
                default:
                    break;
            }
            
            if (fx != null && fx.effect != null && _buildingTile != null)
            {
                fx.effect.transform.position = _buildingTile.Root.transform.position + new Vector3(x, y, z);
            }
        }
    }

    /// <summary>
    /// Uncreated and level-0 buildings never report repairing, even if the stored state is
    /// Repairing.
    /// </summary>
    public bool IsRepairing()
    {
        if (!IsCreated() || _level == 0)
        {
            return false;
        }
        return _state == BuildingState.Repairing;
    }

    public bool IsCreated()
    {
        return _bCreated;
    }

    public override bool IsDestroyed()
    {
        return (_state == BuildingState.Destroyed);
    }
    
    /// <summary>
    /// Type 3 at level 0 counts as destroyed for callers that use this check.
    /// </summary>
    public bool IsDestroyedOrLevel0()
    {
        return (_state == BuildingState.Destroyed || (_level == 0 && BuildingType == 3));
    }
    public virtual void Destroy()
    {
        GotoState(BuildingState.Destroyed);
    }

    public virtual bool NeedReBuildNavMesh()
    {
        return true;
    }

    /// <summary>
    /// Starts a countdown of UpgradingTime seconds from now and shows the bar. A zero or negative
    /// time completes at once through UpgradeLevel with the current level.
    /// </summary>
    protected void ResetUpgradeTime()
    {
        int upgradeTime = UpgradingTime;
        if (upgradeTime > 0)
        {
            _upgradeNowTime = TimerManager.GetSecondFromTodayDateTime();
            _upgradeStartTime = _upgradeNowTime;
            _upgradeEndTime = _upgradeNowTime + upgradeTime;

            OnPauseProcess(_upgradeEndTime);

            CheckUpgrade();
            ShowUpgradeProgressBar();
        }
        else
        {
            _leftUpgradeTime = 0;
            _upgradeStartTime = 0;
            _upgradeEndTime = 0;
            UpgradeLevel(_level);
        }
    }

    /// <summary>
    /// Moves the upgrade start to the pause end; while the clock is still before it, the end is
    /// pushed forward by the time elapsed since the last sample, so the remaining time holds. When
    /// not upgrading, the pause end goes straight to OnPauseProcess.
    /// </summary>
    public void OnPause(long endTime)
    {
        if (IsUpgrading())
        {
            _upgradeStartTime = endTime;

            long tempUpgradeNowTime = _upgradeNowTime;
            _upgradeNowTime = TimerManager.GetSecondFromTodayDateTime();
            if (_upgradeNowTime < _upgradeStartTime)
            {
                _upgradeEndTime += _upgradeNowTime - tempUpgradeNowTime;
            }

            OnPauseProcess(_upgradeEndTime);
        }
        else
        {
            OnPauseProcess(endTime);
        }
    }

    /// <summary>
    /// Central state switch. Each branch runs its side effects, and Common may turn into Repairing
    /// or Upgrading. Selected, Moving and Puting keep the previous state, and SelAnimtion receives
    /// the state that was originally requested. Any other value throws.
    /// </summary>
    protected void GotoState(BuildingState st)
    {
        BuildingState requestedState = st;
        switch (st)
        {
            case BuildingState.Common:
                // At LevelMax a leftover countdown is dropped, so Common cannot redirect to
                // Upgrading.
                if (_leftUpgradeTime > 0 && _level == LevelMax)
                {
                    _leftUpgradeTime = 0;
                }
                // Redirecting to Repairing here does not run the Repairing branch, so no pause
                // time is set and no damage bar is shown; Update still regains HP.
                if (_hp < _maxHp)
                {
                    st = BuildingState.Repairing;
                }
                else if (_leftUpgradeTime > 0)
                {
                    ShowUpgradeProgressBar();
                    st = BuildingState.Upgrading;
                    OnPauseProcess(_upgradeEndTime);
                }
                else
                {
                    HideUpgradeProgressBar();
                    HideDamageProgressBar();
                }
                break;
            // A new building starts at level 0 with a fresh countdown, is placed on the nav mesh,
            // and is reported to the server and to notifications in Main mode for the player's own
            // role.
            case BuildingState.Building:
                _bCreated = true;
                _level = 0;
                ResetUpgradeTime();
                _buildingTile.SetMoved();
                Level.Instance.gameScene.PutingTileOnNavMesh(_buildingTile);
                MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Upgrating, this));

                if (EventManage.Instance.GetEventRun == false && Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main && _role == Level.Instance.PlayerRole)
                {
                    Record.RecordBuildingInfo record = new Record.RecordBuildingInfo();
                    SaveToRecord(record);

                    Message.AbstractNetMessage msg = MapChangesetCollection.Instance().encoder.CreateAndFillCreateBuildingMessage(record);
                    NetMessageCenter.Instance.AddMessage(msg);
                    Level.Instance.LevelSave2Server();
                    NetMessageCenter.Instance.Flush();
                }

                if (_leftUpgradeTime > 0)
                {
                    // The notice announces the level the countdown will reach, _level + 1, under
                    // the building's key.
                    string notifyMessage = string.Format(Localization.instance.Get("NOTIFY_BUILDFINISH"),
                        _level + 1,
                        BuildingName);
                    NotificationManager.Instance.SetOrUpdateNotifySameType(LeNotification.NotifyType.BuildFinish, _leftUpgradeTime, notifyMessage, id.ToString());
                }
                break;
            // Restarts the countdown from now; an event that pauses building sets the local pause,
            // and the server message is then skipped.
            case BuildingState.Upgrading:
                ResetUpgradeTime();

                if (EventState.Instance.GetEventBuildingPauseBuild)
                {
                    SetLocalUpgradePause(true);
                }

                MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Upgrating, this));
                if (EventManage.Instance.GetEventRun == false && EventState.Instance.GetEventBuildingPauseBuild == false && Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main && _role == Level.Instance.PlayerRole)
                {
                    NetMessageCenter.Instance.AddMessage(MapChangesetCollection.Instance().encoder.CreateAndFillStartUpgradeBuildingMessage(id, _upgradeStartTime, _upgradeNowTime, _upgradeEndTime));
                    Level.Instance.LevelSave2Server();
                    NetMessageCenter.Instance.Flush();
                }

                if (_leftUpgradeTime > 0)
                {
                    string notifyMessage = string.Format(Localization.instance.Get("NOTIFY_BUILDFINISH"),
                        _level + 1,
                        BuildingName);
                    NotificationManager.Instance.SetOrUpdateNotifySameType(LeNotification.NotifyType.BuildFinish, _leftUpgradeTime, notifyMessage, id.ToString());
                }
                break;
            // A created building sends itself with the Select message; an uncreated one sends
            // null.
            case BuildingState.Selected:
                if (_bCreated)
                {
                    MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Select, this));
                }
                else
                {
                    MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Select, null));
                }
                st = _state;
                break;
            case BuildingState.Moving:
                st = _state;
                break;
            case BuildingState.Puting:
                if (isAttached)
                {
                    Attachment.transform.position = GetTrigerrPos() - Camera.mainCamera.transform.forward * 1.5f;
                }
                st = _state;
                break;
            case BuildingState.Repairing:
                // Integer seconds to full HP: with 1000 max, 400 HP and 50 per second, (1000 -
                // 400) / 50 = 12. This relies on a non-zero repair speed from the defines.
                int time = (HpMax - Mathf.FloorToInt(_hp)) / _repairHpPerSec;
                OnPause(TimerManager.GetSecondFromTodayDateTime() + time);
                ShowDamageBar();
                break;
            // Plays the destruction effect, clears shader effects, shows the ruin clip, hides the
            // attachment, light, marker, shadow and hints, removes the block from the nav mesh,
            // and unlinks walls. Attack-target caches are then cleared.
            case BuildingState.Destroyed:
                _hp = 0;
                PlayFx(BuildingFxState.Destroyed);
                PlayShaderEffect(ShaderEffect.Default);

                if (animatedSprite != null)
                {
                    animatedSprite.Stop();
                }
                PlayClip(BuidingAnimationState.Ruin);
                if (animatedSprite != null)
                {
                    animatedSprite.Play("Ruin", 1f, true);
                }
                if (isAttached)
                {
                    Attachment.SetActiveRecursively(false);
                }
                if (_light != null)
                {
                    _light.SetActive(false);
                }
                if (aimObj != null)
                {
                    aimObj.SetActiveRecursively(false);
                }
                if (_actorShadow != null)
                {
                    _actorShadow.SetActiveRecursively(false);
                }
                if (_blockSize > 0)
                {
                    // _state is set before the nav mesh removal, so code reached during that call
                    // already sees Destroyed.
                    _state = st;
                    Level.Instance.gameScene.RemoveTileOnNavMesh(_blockTile);
                }
                HideUpgradeProgressBar();

                _topHintManager.HideAll();
                foreach (BuildingWall.LinkedInfo it in _linkedInfos)
                {
                    BuildingWall wall = it.building as BuildingWall;
                    if (wall != null)
                    {
                        wall.RemoveLinkedBuilding(this);
                    }
                }
                _linkedInfos.Clear();
                Unit.ClearAttackTargetCatches(false);
                break;
            default:
                throw new ArgumentOutOfRangeException("st");
        }

        _state = st;
        // Receives the originally requested state, so subclasses can react to Selected, Moving or
        // Puting even though _state did not change.
        SelAnimtion(requestedState);
        if (_state == BuildingState.Destroyed)
        {
            MsgCenter.GamePlayCenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Destroyed, this));
        }
    }

    /// <summary>
    /// Per-state hook for subclasses; every case is empty here.
    /// </summary>
    protected virtual void SelAnimtion(BuildingState st)
    {
        switch (st)
        {
            case BuildingState.Common:
                break;
            case BuildingState.Building:
                break;
            case BuildingState.Upgrading:
                break;
            case BuildingState.Selected:
                break;
            case BuildingState.Moving:
                break;
            case BuildingState.Puting:
                break;
            case BuildingState.Repairing:
                break;
            case BuildingState.Destroyed:
                break;
        }
    }

    public virtual void StartWork()
    {
        _bStartWork = true;
    }

    public bool IsWorking()
    {
        return _bStartWork;
    }

    /// <summary>
    /// The damage bar timer runs even before StartWork, but only outside Repairing, where Update
    /// keeps the bar filled instead.
    /// </summary>
    public override void Run()
    {
        base.Run();

        if (_state != BuildingState.Repairing && _damageBarShowTimer > 0)
        {
            _damageBarShowTimer -= Time.deltaTime;
            if (_damageBarShowTimer <= 0)
            {
                HideDamageProgressBar();
            }
        }

        if (_bStartWork)
        {
            Update();
        }
    }

    public void SetLocalUpgradePause(bool bPause)
    {
        _pauseUpgradeLocal = bPause;
    }

    /// <summary>
    /// Refreshes the remaining time. While the clock is before the start time set by OnPause, the
    /// end moves forward by the elapsed time, so the countdown is frozen; for example, last now 50,
    /// now 60 and start 100 move the end 10 seconds later. It does nothing with no end time or
    /// while paused locally.
    /// </summary>
    private void CheckUpgrade()
    {
        if (_upgradeEndTime == 0)
        {
            return;
        }

        if (_pauseUpgradeLocal)
        {
            return;
        }

        long tempUpgradeNowTime = _upgradeNowTime;
        _upgradeNowTime = TimerManager.GetSecondFromTodayDateTime();
        if (_upgradeNowTime < _upgradeStartTime)
        {
            _upgradeEndTime += _upgradeNowTime - tempUpgradeNowTime;
        }
        _leftUpgradeTime = (int)(_upgradeEndTime - _upgradeNowTime);
    }

    /// <summary>
    /// Advances the countdown or repair for the current state, then runs SubUpdate for finished
    /// buildings that are not repairing.
    /// </summary>
    protected virtual void Update()
    {
        switch (_state)
        {
            case BuildingState.Common:
                break;
            case BuildingState.Building:
            case BuildingState.Upgrading:

                CheckUpgrade();
                if (_leftUpgradeTime > 0)
                {
                    ShowUpgradeProgressBar();
                    WorkerManage.Instance.SendWorker(this);
                }
                else
                {
                    // The countdown has finished: the level goes up by one, and in Main mode for
                    // the player's own role, unless an event is running, the finish is saved and
                    // sent immediately.
                    UpgradeLevel(_level + 1);

                    if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Main && _role == Level.Instance.PlayerRole)
                    {
                        if (EventManage.Instance.GetEventRun == false)
                        {
                            Level.Instance.LevelSave2Server();

                            Record.RecordBuildingInfo record = new Record.RecordBuildingInfo();
                            SaveToRecord(record);
                            Message.AbstractNetMessage msg = MapChangesetCollection.Instance().encoder.CreateAndFillFinishBuildOrUpgradeBuildingMessage(id, 0, Message.RecordMessageEncoder.FinishBuildType.byTime, record);
                            NetMessageCenter.Instance.SendMessageImmediately(msg);
                        }

                        if (_level > 1)
                        {
                            if (this == _role.BuildingMain)
                            {
                                NativeBridges.LogEventWithParam(UserLogEventDefine.BASE_UPGRADE, "Lv", _level.ToString());
                            }
                            else
                            {
                                Dictionary<string, string> parameters = new Dictionary<string, string>();
                                parameters["Type"] = BuildingName;
                                parameters["Lv"] = _level.ToString();
                                parameters["BaseLv"] = _role.BuildingMain.BuildingLevel.ToString();
                                NativeBridges.LogEventWithParam(UserLogEventDefine.BUILDING_UPGRADE, parameters);
                            }
                        }
                        else
                        {
                            NativeBridges.LogEventWithParam(UserLogEventDefine.BUILDING_CREATE, "Type", BuildingName);
                        }

                        _role.PlayerExp += EXP;
                    }

                    GotoState(BuildingState.Common);
                    PlayClip(BuidingAnimationState.Idle);

                    if (_level == 1)
                    {
                        AudioManager.Instance.PlayClip("sfx_building_finish");
                    }
                    else
                    {
                        AudioManager.Instance.PlayClip("sfx_upgrade");
                    }

                    if (BuildingType == 11)
                    {
                        PlayFx(BuildingFxState.LevelUpWall);
                    }
                    else
                    {
                        PlayFx(BuildingFxState.LevelUp);
                    }

                }

                break;
            // Regains _repairHpPerSec * deltaTime each frame, capped at max. Once full, it returns
            // to Common with the idle clip and shows the attachment and shadow again.
            case BuildingState.Repairing:
                {
                    if (_hp < _maxHp)
                    {
                        _hp += _repairHpPerSec * Time.deltaTime;
                        _hp = Math.Min(_maxHp, _hp);
                        if (_damageProgressBar != null)
                        {
                            _damageProgressBar.FillData(string.Empty, null, _maxHp, Mathf.FloorToInt(_hp), ItemProgressBar.ProgressType.HP, ItemProgressBar.TextSuffixFormat.Empty, true);
                        }
                    }
                    else
                    {
                        GotoState(BuildingState.Common);
                        PlayClip(BuidingAnimationState.Idle);
                        if (isAttached)
                        {
                            Attachment.SetActiveRecursively(true);
                        }
                        if (_actorShadow != null)
                        {
                            _actorShadow.SetActiveRecursively(true);
                        }
                    }
                }
                break;
        }

        // Level-0 buildings skip SubUpdate, so no idle delay or damage-range timer runs for them.
        if (_level == 0)
        {
            return;
        }

        if (!IsRepairing())
        {
            SubUpdate();
        }
    }

    /// <summary>
    /// Counts down the damage-range tint and the idle start delay. The sprites stay paused until
    /// the delay reaches 0, and then they resume.
    /// </summary>
    protected virtual void SubUpdate()
    {
        if (showInDamageRangeTime > 0)
        {
            showInDamageRangeTime -= Time.deltaTime;
            if (showInDamageRangeTime <= 0)
            {
                showInDamageRangeTime = 0;
                ProcessInDamageRange(false);
            }
        }

        if (_idleDelay > 0)
        {
            if (animatedSprite != null)
            {
                animatedSprite.Pause();
            }
            if (attachedAnimatedSprite != null)
            {
                attachedAnimatedSprite.Pause();
            }
            _idleDelay -= Time.deltaTime;
            if (_idleDelay <= 0)
            {
                if (animatedSprite != null)
                {
                    animatedSprite.Resume();
                }
                if (attachedAnimatedSprite != null)
                {
                    attachedAnimatedSprite.Resume();
                }
            }
        }
    }

    public virtual void ProcessInDamageRange(bool show)
    {
        ProcessInDamageRange(show, 0);
    }

    /// <summary>
    /// Tints the sprite red on the first show and restores _initColor on hide. A positive time adds
    /// to the remaining tint time, which SubUpdate counts down. It does nothing without a sprite or
    /// after destruction.
    /// </summary>
    public virtual void ProcessInDamageRange(bool show, float time)
    {
        if (animatedSprite == null || IsDestroyed())
        {
            return;
        }

        if (show)
        {
            if (!isShowingInDamageRange)
            {
                SetColor(Color.red);
            }

            if (time > 0)
            {
                showInDamageRangeTime += time;
            }
        }
        else
        {
            if (isShowingInDamageRange)
            {
                SetColor(_initColor);
            }
        }

        isShowingInDamageRange = show;
    }

    public override Vector3 GetWorkerCanWalkPositonRandom()
    {
        // Needs more than 4 pieces. The index into temp is drawn from 0 to min(3, count - 3)
        // exclusive, so 5 pieces allow poly 3 or 4, and 6 or more also allow 5. The cell is in the
        // last column of a random row.
        if (_canWalkPolyList.Count <= 4)
        {
            return Position;
        }
        NavPoly blockPoly = _canWalkPolyList[temp[Random.Range(0,Mathf.Min(temp.Length, _canWalkPolyList.Count - temp[0]))]];
        int row = Random.Range(0, blockPoly.Row);
        int col = blockPoly.Col - 1;

        NavCell cell = blockPoly.FindCellByIdx(row, col);
        if (cell != null)
        {
            Vector3 center = cell.Center;
            return center;
        }
        return Position;
    }

    /// <summary>
    /// Picks a random cell from a random walkable piece, or falls back to the building position
    /// when there are no pieces or no cell.
    /// </summary>
    public override Vector3 GetCanWalkPositonRandom()
    {
        if (_canWalkPolyList.Count == 0)
        {
            return Position;
        }

        NavPoly blockPoly = _canWalkPolyList[Random.Range(0, _canWalkPolyList.Count)];
        int rowCount = Random.Range(0, blockPoly.Row);
        int colCount = Random.Range(0, blockPoly.Col);
        NavCell cell = blockPoly.FindCellByIdx(rowCount, colCount);
        if (cell != null)
        {
            Vector3 center = cell.Center;
            return center;
        }
        return Position;
    }

    /// <summary>
    /// Uses piece 4 and its last column, with a random row; with 4 or fewer pieces it returns the
    /// building position.
    /// </summary>
    public override Vector3 GetDoorPositon()
    {
        if (_canWalkPolyList.Count <= 4)
        {
            return Position;
        }
        NavPoly blockPoly = _canWalkPolyList[4];
        int row = Random.Range(0, blockPoly.Row);
        int col = blockPoly.Col - 1;
        NavCell cell = blockPoly.FindCellByIdx(row, col);
        if (cell != null)
        {
            Vector3 center = cell.Center;
            return center;
        }

        return Position;
    }

    /// <summary>
    /// Has no effect; creation is tracked by _bCreated alone.
    /// </summary>
    public void SetCreated(bool created)
    {
    }

    public void AddLinkedWallInfo(BuildingWall wall, Vector3 pt, float distSqr)
    {
        _linkedInfos.Add(new BuildingWall.LinkedInfo(wall, pt, distSqr));
    }

    public void ClearLinkedInfos()
    {
        _linkedInfos.Clear();
    }

    /// <summary>
    /// Returns the link whose point minimises the horizontal squared distance to pt plus that to
    /// the building, with y ignored. For example, a point at distance 3 from pt and 4 from the
    /// building scores 9 + 16 = 25. It returns null when there are no links.
    /// </summary>
    public BuildingWall.LinkedInfo GetNearestLinkedWallInfo(Vector3 pt)
    {
        BuildingWall.LinkedInfo ret = null;
        float minDist = -1;
        for (int i = 0; i < _linkedInfos.Count; i++)
        {
            Vector3 temp = _linkedInfos[i].pt - pt;
            temp.y = 0;
            Vector3 temp2 = _linkedInfos[i].pt - Position;
            temp2.y = 0;
            float curDist = temp.sqrMagnitude + temp2.sqrMagnitude;

            if (minDist < 0 || minDist > curDist)
            {
                minDist = curDist;
                ret = _linkedInfos[i];
            }
        }
        return ret;
    }

    //Editor Debug
    public void Debug_LevelMax()
    {
        // Jumps straight to LevelMax through UpgradeLevel and replays Idle so the new level's clip
        // shows.
        UpgradeLevel(LevelMax);
        PlayClip(BuidingAnimationState.Idle);
    }

    /// <summary>
    /// Drops HP to 0 and starts repairing, so the building regains its full HP over time; this is
    /// skipped if it is already repairing.
    /// </summary>
    public void EventAttackBuildingRestoration()
    {
        if (_state != BuildingState.Repairing)
        {
            _hp = 0;
            GotoState(BuildingState.Repairing);
        }
    }

    /// <summary>
    /// Restores full HP at once; GotoState(Common) then hides the bars, or redirects to Upgrading
    /// if a countdown remains.
    /// </summary>
    public void FlashRecovery()
    {
        if (_hp < _maxHp)
        {
            _hp = _maxHp;
        }
        GotoState(BuildingState.Common);
    }
}
