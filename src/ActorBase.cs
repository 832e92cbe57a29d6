/*
 * Abstract base for a tile-owning map actor: it loads a sprite prefab under the block tile's root,
 * plays selection feedback every frame in Run (a colour flash and a squash-and-stretch bump), and
 * keeps hint labels above the sprite through a TopHintManager. Init reads _blockTile, so that must
 * be set before Init runs. Init creates the sprite first, then InitBump records the resting scale
 * and height that the bump returns to, then CreateUI builds the hint manager. ShowName, OnPullDown
 * and the Position setter depend on that hint manager. OnSelect starts the feedback and sends a
 * Select message; OnPullDown stops it and either commits or releases the tile when CanPutDown
 * allows.
 */
using AutoGenerate.Data;
using Navigation;
using System;

using UnityEngine;

abstract class ActorBase : AnimationInterface, ITileOwner
{
	protected MenuBuild _editorMenuBuild = null;
	protected readonly Role _role = null;
	protected readonly TileMap _tileMap = null;
	/// <summary>
	/// _buildingTile supplies Position, selection, put-down checks and move state; _blockTile
	/// supplies the sprite's parent transform, its start position and the fallback top position.
	/// </summary>
	protected Tile _buildingTile = null;
	protected Tile _blockTile = null;
	protected Tile _protectTile = null;
	protected GameObject _obj = null;
	protected bool _isBump = false;
	/// <summary>
	/// Length of each half of the bump, so one bump lasts about twice this value.
	/// </summary>
	protected float _bumpTime;
	protected float _bumpDeltaTime = 0;
	/// <summary>
	/// Growth rate per second for the bump, not a final size.
	/// </summary>
	protected float _bumpScale;
	/// <summary>
	/// Resting sprite scale captured by InitBump; the end of every bump snaps back to it.
	/// </summary>
	protected Vector3 _bumpBakScale;
	protected Vector3 _bumpAttachedBakScale;
	/// <summary>
	/// Resting local Y of the sprite, restored when a bump ends because the bump moves the sprite
	/// up and down.
	/// </summary>
	protected float _dropbakY;
	protected bool _isFlash = false;
	protected float _flashTime;
	protected float _deltaTime = 0;
	protected Color _nowColor;
	/// <summary>
	/// Colour each flash cycle blends away from and returns to; _initColor is the colour restored
	/// when flashing stops.
	/// </summary>
	protected Color _bakColor;
	protected Color _initColor;
	/// <summary>
	/// Peak colour reached halfway through each flash cycle.
	/// </summary>
	public Color FlashColor = new Color(0.65f, 0.65f, 0.65f, 1f);
	protected TopHintManager _topHintManager = null;
	protected ItemLabel _buildingUILableName;
	protected GameObject _actorShadow = null;


	/**
	 * 光晕animiam
	 * **/
	public tk2dAnimatedSprite _lightAnimatedSprite;
	public GameObject _light = null;

    public GameObject Attachment = null;

    public bool isAttached = false;
    public bool isCombine = false;

	/// <summary>
	/// Last position where the actor could be put down, kept so a move can be measured or undone
	/// from it.
	/// </summary>
	protected Vector3 _curSelOriginalPos = Vector3.zero;

	/// <summary>
	/// 工人可行走的随机位置
	/// </summary>
	public abstract Vector3 GetWorkerCanWalkPositonRandom();

	/// <summary>
	/// 可行走的随机位置
	/// </summary>
	public abstract Vector3 GetCanWalkPositonRandom();

	/// <summary>
	/// 门的位置
	/// </summary>
	public abstract Vector3 GetDoorPositon();

	/// <summary>
	/// 工人是否正在处理
	/// </summary>
	public abstract bool IsWorkerProcessing();

	/// <summary>
	/// 工人处理的剩余时间
	/// </summary>
	public abstract float WorkerProcessLeftTime { get; }

	/// <summary>
	/// 加速工人处理
	/// </summary>
	public abstract bool WorkerSpeedProcess(float time, int cost);

	/// <summary>
	/// 建筑名字
	/// </summary>
	public abstract string BuildingName { get; }

	/// <summary>
	/// 资源路径
	/// </summary>
	protected abstract string BuildingResourcePath { get; }

	/// <summary>
	/// 资源名字
	/// </summary>
	protected abstract string BuildingResourceName { get; }

	/// <summary>
	/// Only stores the role and tile map; no Unity objects exist until Init.
	/// </summary>
	public ActorBase(Role role,TileMap tilemap)
	{
		_tileMap = tilemap;
		_role = role;
	}

	/// <summary>
	/// 初始化资源
	/// </summary>
	public virtual void Init()
	{
		// With no tile map nothing is built and animatedSprite stays null. SetColor,
		// SetFlash(true) and the bump code in Run use animatedSprite without a check, so they need
		// this branch to have run.
		if (_tileMap != null)
		{
			CreateSpriteAnimation();
			// Must follow CreateSpriteAnimation so the captured scale is the 5 × cell-size scale
			// set there.
			InitBump();
			CreateUI();
		}
	}

	protected void InitBump()
	{
		if (animatedSprite != null)
		{
			_bumpBakScale = animatedSprite.scale;
			// The attached scale is only captured if isCombine and attachedAnimatedSprite are set
			// before Init.
			if (isCombine)
			{
				_bumpAttachedBakScale = attachedAnimatedSprite.scale;
			}
			_dropbakY = animatedSprite.transform.localPosition.y;
		}
	}

	/// <summary>
	/// 动画实例
	/// </summary>
	public virtual tk2dAnimatedSprite animatedSprite { get; set; }

	/// <summary>
	/// 副动画
	/// </summary>
	public virtual tk2dAnimatedSprite attachedAnimatedSprite { get; set; }

	/// <summary>
	/// 动画录制的实例
	/// </summary>
	public virtual AnimationRecord animationRecord { get; set; }

	/// <summary>
	/// 地砖
	/// </summary>
	public virtual Tile Tile
	{
		get
		{
			return _buildingTile;
		}
	}

	/// <summary>
	/// 地砖是否销毁
	/// </summary>
	/// <returns></returns>
	public virtual bool IsDestroyed()
	{
		return false;
	}

	public virtual NavPoly GetBuildPoly()
	{
		return null;
	}

	/// <summary>
	/// 建筑的阻挡资源的名字，可以是任意形状的资源，但是比较好的方法就是和建筑一样的形状，这样可以快速掌握这个资源的大小
	/// </summary>
	protected virtual string BlockFlagName
	{
		get
		{
			return "block";
		}
	}

	/// <summary>
	/// 这个跟这个资源的大小和height有关系
	/// </summary>
	/// <returns></returns>
	public Vector3 GetTopOffset()
	{
		if (animatedSprite == null)
		{
			return Vector3.zero;
		}
		Vector4 uv;
		Vector3 dir;

		// 如果有合并建筑
		if (isCombine)
		{
			// 获得附加建筑的上方位置点作为目标位置
			uv = attachedAnimatedSprite.GetPositionCorner();
			// 该位置只依赖与建筑的大小，而和位置无关
			// 返回增量位置
			dir = attachedAnimatedSprite.transform.up * uv.z - Camera.mainCamera.transform.forward * 10f;
		}
		// 否则返回自身的位置增量
		else
		{
			// The z of the corner vector is used as a height along the sprite's up axis, and the
			// result is pulled 10 units toward the camera. Example: z = 3, up (0,1,0), camera
			// forward (0,0,1) gives (0,3,-10).
			uv = animatedSprite.GetPositionCorner();
			dir = animatedSprite.transform.up * uv.z - Camera.mainCamera.transform.forward * 10f;
		}
		return dir;
	}

	protected virtual void CreateUI()
	{
		// Hints start at TopPosition and stack along the camera's up axis; the Position setter
		// keeps startPosition current.
		_topHintManager = new TopHintManager();
		_topHintManager.startPosition = TopPosition;
		_topHintManager.dir = Camera.mainCamera.transform.up;
	}

	public void CreateEditorBuildMenu()
	{
		// Works only in Editor mode and only once per actor; the copy is kept and reused.
		if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Editor && _editorMenuBuild == null)
		{
			GameObject go = Level.Instance.menuBuild.gameObject;
			go = GameObject.Instantiate(go) as GameObject;
			if (go != null)
			{
				go.name = "_editorMenuBuild";
				_editorMenuBuild = go.GetComponent<MenuBuild>();
			}
			if (_editorMenuBuild != null)
			{
				Level.Instance.AttachGameUI(_editorMenuBuild.transform);
				Vector3 pos = this.TopPosition;
				// Takes x and y from the actor's top but keeps the menu's own z, so the menu stays
				// on its UI layer.
				_editorMenuBuild.transform.position = new Vector3(pos.x, pos.y, _editorMenuBuild.transform.position.z);
				_editorMenuBuild.DeActive();
			}
		}
	}

	public void ShowEditorBuildMenu()
	{
		if (_editorMenuBuild != null)
		{
			_editorMenuBuild.SetBuilding(this, false);
		}
	}

	public void HideEditorBuildMenu()
	{
		if (_editorMenuBuild != null)
		{
			_editorMenuBuild.DeActive();
		}
	}

	public void ToggleEditorBuildMenu()
	{
		if (_editorMenuBuild == null)
		{
			return;
		}

		if (_editorMenuBuild.IsActive())
		{
			_editorMenuBuild.DeActive();
		}
		else
		{
			// SetBuilding is what shows the menu for this actor.
			_editorMenuBuild.SetBuilding(this, false);
		}
	}

	protected void ShowName()
	{
		if (_topHintManager == null)
		{
			return;
		}
		if (_buildingUILableName == null)
		{
			// The label is taken from the pool on first use only; every call still shows it,
			// repositions the hints and resets the scale to one.
			GameObject go = ObjectPoolManager.Instance.CreateObject("ui/BuildingName");
			_buildingUILableName = go.GetComponentInChildren<ItemLabel>();
			Level.Instance.AttachGameUI(_buildingUILableName.transform);
			_topHintManager.Add(_buildingUILableName.gameObject, TopHintType.BuildingName, 4f);
			_topHintManager.Sort();
		}
		_topHintManager.Show(TopHintType.BuildingName);
		_topHintManager.RePosition();
		_buildingUILableName.transform.localScale = Vector3.one;
	}
	protected void HideName()
	{
		if (_topHintManager == null)
		{
			return;
		}
		if (_buildingUILableName == null)
		{
			return;
		}
		// Returns the label to the pool and clears the field so the next ShowName fetches a new
		// one.
		_topHintManager.Remove(_buildingUILableName.gameObject);
		ObjectPoolManager.Instance.RemoveObject("ui/BuildingName", _buildingUILableName.gameObject);
		_buildingUILableName = null;
	}

	/// <summary>
	/// 读取资源文件创建Unity对象
	/// </summary>
	protected virtual void CreateSpriteAnimation()
	{
		//获得地图格子大小
		float mapCellSize = Level.Instance.gameScene.sceneMap.buildCellSize;
		//建筑物的阻挡地块
		//显示阻挡块的gameObject
		Transform p = _blockTile.Root;

		// The prefab path is the concatenation of the subclass's path and name; the instance is
		// created facing the camera.
		_obj = Resources.Load(BuildingResourcePath + BuildingResourceName) as GameObject;
		_obj = GameObject.Instantiate(_obj, Vector3.zero, Camera.mainCamera.transform.rotation) as GameObject;
		if (_obj != null)
		{
			//将sprite的原点挂载到建筑下
			_obj.transform.parent = p.transform;
			//获得建筑物的animationsprite
			animatedSprite = _obj.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
		}

		if (animatedSprite != null)
		{
			//建筑的大小固定
			//放大倍数和缩放系数
			animatedSprite.scale = new Vector3(5 * mapCellSize, 5 * mapCellSize);

			animatedSprite.RefreshGeometry();

			animatedSprite.color = ConfigManager.Instance.NowSceneColor;
		}


		if (_obj != null)
		{
			// Centred on the block tile's polygon, under that tile's root.
			_obj.transform.position = _blockTile.GetPoly().Center;
		}
		if (animatedSprite != null)
		{
			//建筑物的初始化颜色
			_initColor = animatedSprite.color;
		}
	}
	public virtual void Dismantle()
	{

	}
	/// <summary>
	/// 设置颜色显示
	/// </summary>
	/// <param name="c"></param>
	public void SetColor(UnityEngine.Color c)
	{
		animatedSprite.color = c;
		//将附加建筑也设置
		if (isCombine)
		{
			// With isCombine set, attachedAnimatedSprite must exist or this line fails.
			attachedAnimatedSprite.color = c;
		}
	}
	/// <summary>
	/// 设置闪光效果
	/// </summary>
	/// <param name="flash"></param>
	/// <param name="time"></param>
	/// <param name="bForce"></param>
	public void SetFlash(bool flash, float time = 1.5f, bool bForce = false)
	{
		if (flash)
		{
			// A repeat start during a flash is ignored unless bForce is set; bForce restarts the
			// cycle from the current colour.
			if (bForce || _isFlash == false)
			{
				_isFlash = true;
				_bakColor = animatedSprite.color;
				_nowColor = _bakColor;
				_deltaTime = 0f;
				_flashTime = time;
			}
		}

		if (!flash)
		{
			// Stopping restores _initColor, not the colour the flash started from.
			if (bForce || _isFlash == true)
			{
				_isFlash = false;
				SetColor(_initColor);
			}
		}
	}

	/// <summary>
	/// 建筑选中后的动态效果
	/// </summary>
	/// <param name="scale"></param>
	/// <param name="time"></param>
	public void SetBump(float scale, float time = 0.5f)
	{
		// A new bump is ignored while one is running, and there is no force option. OnSelect's
		// SetBump(20, 0.08) grows the height by about 20 × 0.08 = 1.6 while rising.
		if (_isBump == false)
		{
			_bumpScale = scale;
			_bumpTime = time;
			_bumpDeltaTime = 0f;
			_isBump = true;
		}
	}

	/// <summary>
	/// 保存当前选中的位置
	/// </summary>
	/// <param name="bForce"></param>
	public virtual void SaveCurSelOriginalPos(bool bForce = true)
	{
		// With bForce false the position is recorded only where the tile can be put down, so an
		// invalid spot never replaces the last valid one.
		if (bForce || CanPutDown())
		{
			_curSelOriginalPos = Position;
		}
	}

	public Vector3 curSelOriginalPos
	{
		get
		{
			return _curSelOriginalPos;
		}
	}

	public virtual void OnSelect()
	{
		//标记原位置
		SaveCurSelOriginalPos(false);
		// In Attack mode the sound, flash, bump and tile selection are skipped, but the name label
		// and the Select message still happen.
		if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Attack)
		{
			//按键按下效果
			AudioManager.Instance.PlayClip("sfx_Obstacles_select", AudioManager.AudioType.sfx, false, false);
			SetFlash(true);
			SetBump(20, 0.08f);
			if (_buildingTile != null)
			{
                //选取待移动的障碍物或者建筑的logic
				_buildingTile.OnSelect();
			}
		}
		// ShowName returns early when CreateUI has not run, which leaves _buildingUILableName null
		// and skips the FillData below.
		ShowName();
		//buildingname的label中填充该建筑的名字
		if (_buildingUILableName != null)
		{
			_buildingUILableName.FillData(BuildingName);
		}
		MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Select, this));
	}

	public virtual bool CanPutDown()
	{
		// Needs _buildingTile; there is no null check here.
		return _buildingTile.CanPutDown();
	}

    public virtual bool IsMoved()
    {
        return _buildingTile.IsMoved;
    }

    public virtual void OnPullDown(bool onlyRelease)
	{
		// When onlyRelease is set, the flash and the name label are left as they are.
		if (!onlyRelease)
		{
			if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Attack)
			{
				SetFlash(false);
			}
			// Uses _topHintManager unchecked, so this needs CreateUI to have run.
			_topHintManager.Hide(TopHintType.BuildingName);
		}
        // Attack模式下只有操作的建筑的障碍物和建筑是CanPutDown，其他建筑的障碍物和建筑都退格显示
		if (CanPutDown())
		{
			SaveCurSelOriginalPos(true);
			//如果只是释放
			if (onlyRelease)
			{
				_buildingTile.OnRelease(true);
			}
			else
			{
                //改变建筑障碍物的位置
				_buildingTile.OnPullDown(true);
                MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.PutingDown, this));
			}
		}
	}

	//控制器3D模型的子弹出口的位置
	public virtual Vector3 GetTrigerrPos()
	{
		// triggerPos is a fraction of the sprite's corner extents. Unflipped example: corners
		// (-1,1,-2,2) and triggerPos (0.5,0.25) give 1 unit along up and 1 unit along right. A
		// flipped sprite swaps which extents feed each axis.
		Vector4 uv = animatedSprite.GetPositionCorner();
		Vector2 triggerPos = animatedSprite.triggerPos;
		if (animatedSprite.flipped)//反转坐标轴
		{
			return Position + (uv.x - uv.y) * triggerPos.y * animatedSprite.transform.up
				+ (uv.z - uv.w) * triggerPos.x * animatedSprite.transform.right;
		}
		else
		{
			return Position + (uv.w - uv.z) * triggerPos.y * animatedSprite.transform.up
				+ (uv.y - uv.x) * triggerPos.x * animatedSprite.transform.right;
		}
	}

	public virtual void OnRelease()
	{
	}

	/// <summary>
	/// 设置和获取逻辑地块的位置
	/// </summary>
	/// <returns></returns>
	public virtual Vector3 Position
	{
		get
		{
			// Without a building tile this returns the origin. The setter has no such guard and
			// also needs the hint manager.
			if (_buildingTile != null)
			{
				return _buildingTile.Position;
			}
			return Vector3.zero;
		}
		set
		{
			_buildingTile.Position = value;
			_topHintManager.startPosition = TopPosition;
			_topHintManager.RePosition();
		}
	}

	public virtual Vector3 TopPosition
	{
		get
		{
			if (animatedSprite == null)
			{
				// Without a sprite the block tile's top is used; combined actors measure from the
				// attached sprite.
				return _blockTile.TopPositoin;
			}
			else if (isCombine)
			{
				return attachedAnimatedSprite.transform.position + this.GetTopOffset();
			}
			return animatedSprite.transform.position + this.GetTopOffset();
		}
	}
	/// <summary>
	/// 投影
	/// </summary>
	/// <returns></returns>
	protected virtual string ActorShadowPathName
	{
		get
		{
			return "Plat/tkData/Sprite/buildingShadow";
		}
	}

	public virtual void Run()
	{
		// Each flash cycle lasts _flashTime and blends linearly to FlashColor and back. With 1.5
		// and a delta of 0.375, halfTime is 0.75 and the colour is half base, half flash.
		if (_isFlash)
		{
			if (_deltaTime > _flashTime)
			{
				// At the end of a cycle the base colour is reapplied and re-read and the timer is
				// reset, so flashing repeats until SetFlash(false).
				SetColor(_bakColor);
				_bakColor = animatedSprite.color;
				_nowColor = _bakColor;
				_deltaTime = 0f;
			}
			else
			{
				float halfTime = _flashTime / 2;
				if (_deltaTime <= _flashTime / 2)
				{
					_nowColor = _bakColor * ((halfTime - _deltaTime) / halfTime) + FlashColor * (_deltaTime / halfTime);
				}
				else
				{
					_nowColor = FlashColor * ((_flashTime - _deltaTime) / halfTime) + _bakColor * ((_deltaTime - halfTime) / halfTime);
				}
				SetColor(_nowColor);
			}

			_deltaTime += Time.deltaTime;
		}

		//模拟选中的建筑放大效果
		if (_isBump)
		{
			// 前半段时间为逐步放大阶段
			if (_bumpDeltaTime < _bumpTime)
			{
				animatedSprite.scale = new Vector3(animatedSprite.scale.x + 0.3f * _bumpScale * Time.deltaTime, animatedSprite.scale.y + _bumpScale * Time.deltaTime);
				animatedSprite.transform.localPosition = new Vector3(animatedSprite.transform.localPosition.x, animatedSprite.transform.localPosition.y + 0.3f * _bumpScale * Time.deltaTime, animatedSprite.transform.localPosition.z);
				if (isCombine)
				{
					attachedAnimatedSprite.scale = new Vector3(attachedAnimatedSprite.scale.x + 0.3f * _bumpScale * Time.deltaTime, attachedAnimatedSprite.scale.y + _bumpScale * Time.deltaTime);
				}
				if (_lightAnimatedSprite != null)
				{
					// The light scales at the same rates multiplied by LightScale, and is restored
					// to the resting sprite scale times LightScale.
					_lightAnimatedSprite.scale = new Vector3(_lightAnimatedSprite.scale.x + 0.3f * _bumpScale * Time.deltaTime * ConfigManager.Instance.LightScale, _lightAnimatedSprite.scale.y + _bumpScale * Time.deltaTime * ConfigManager.Instance.LightScale);
				}
			}
			// 后半段时间为逐步缩小阶段
			else if (_bumpDeltaTime > _bumpTime && _bumpDeltaTime < 2 * _bumpTime)
			{
				animatedSprite.scale = new Vector3(animatedSprite.scale.x + 0.3f * _bumpScale * Time.deltaTime, animatedSprite.scale.y - _bumpScale * Time.deltaTime);
				animatedSprite.transform.localPosition = new Vector3(animatedSprite.transform.localPosition.x, animatedSprite.transform.localPosition.y - 0.3f * _bumpScale * Time.deltaTime, animatedSprite.transform.localPosition.z);
				if (isCombine)
				{
					attachedAnimatedSprite.scale = new Vector3(attachedAnimatedSprite.scale.x + 0.3f * _bumpScale * Time.deltaTime, attachedAnimatedSprite.scale.y - _bumpScale * Time.deltaTime);
				}
				if (_lightAnimatedSprite != null)
				{
					_lightAnimatedSprite.scale = new Vector3(_lightAnimatedSprite.scale.x + 0.3f * _bumpScale * Time.deltaTime * ConfigManager.Instance.LightScale, _lightAnimatedSprite.scale.y - _bumpScale * Time.deltaTime * ConfigManager.Instance.LightScale);
				}
			}
			// 结束后恢复原状
			else
			{
				animatedSprite.scale = _bumpBakScale;
				animatedSprite.transform.localPosition = new Vector3(animatedSprite.transform.localPosition.x, _dropbakY, animatedSprite.transform.localPosition.z);
				_isBump = false;
				if (isCombine)
				{
					attachedAnimatedSprite.scale = _bumpAttachedBakScale;
				}
				if (_lightAnimatedSprite != null)
				{
					_lightAnimatedSprite.scale = _bumpBakScale * ConfigManager.Instance.LightScale;
				}
            }

            _bumpDeltaTime += Time.deltaTime;
		}
	}
}
