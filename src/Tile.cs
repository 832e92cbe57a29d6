/*
 * Represents one placeable map tile: a navigation polygon that holds its footprint and flag, plus
 * a scene root that may hold a plat sprite. Building tiles share one static placement grid and one
 * set of four direction arrows, which a tile reparents under its own root to show them, so only
 * one tile can display them at a time. Placement runs OnSelect, then OnMove, which lifts the root
 * toward the camera and colours the grid red or green through CheckIntersect, then OnRelease or
 * OnPullDown, which drop the root back onto its polygon centre. Tiles added with AddChild have
 * their polygons moved along, while their roots follow through parenting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class Tile
{
	public readonly TileType tileType;
	protected readonly TileMap _tileMap;
	protected readonly ITileOwner _tileOwner;
	/// <summary>
	/// Footprint used for hit tests, intersection checks and as the root's position; moving the
	/// tile moves this polygon first.
	/// </summary>
	protected readonly Navigation.NavPoly _navPoly;
	private bool _bSel;
	protected GameObject _root;
	protected GameObject _plat;

	/// <summary>
	/// Shared by all tiles and created by the first Building tile that has a plat.
	/// </summary>
	protected static GameObject _grid;
	protected static GameObject _arrow;
	protected static GameObject _arrow1;
	protected static GameObject _arrow2;
	protected static GameObject _arrow3;
	public readonly string name;
	public readonly int row;
	public readonly int col;
	protected bool _hasGrid = false;
	protected bool _hasArrow = false;
	private readonly string _tileResourceName;
	private Renderer _platRender;
	private bool _bIntersectOtherBuilding;
	private tk2dSprite _sprite;
	private float _protectShowTimer;
	private float _alphaShowTime;
	private bool _changeColor;
	public bool isShow = true;
	public bool showArrow = true;

	private bool _bMoved = false;

    public Tile(string name, TileMap map, ITileOwner tileOwner, TileType tileType, Vector3 pos, int row, int col, string flagName, string tileResourceName)
    {
        this.row = row;
        this.col = col;
        this.name = name;
        _tileMap = map;
        _tileOwner = tileOwner;
        this.tileType = tileType;

        if (_tileMap != null)
        {
            _tileMap.AddTile(this);
        }

        _navPoly = Navigation.NavPoly.CreateNavPoly();
        float cellSize = Level.Instance.gameScene.sceneMap.cellSize;

        // The polygon is set up from pos, row, col and the scene cell size, and its flag is taken
        // from flagName before CreateMesh runs, because CreateMesh places the root at the polygon
        // centre.
        _navPoly.InitWithStartPos(pos, row, col, cellSize);

        int flag = Level.Instance.gameScene.GetFlagByName(flagName);
        _navPoly.SetFlag(flag, false);

        _tileResourceName = tileResourceName;
        CreateMesh();
    }

	private void CreateMesh()
	{
		_root = new GameObject(name);

		_hasGrid = false;
		_hasArrow = false;

		// Only Building and Sundry tiles get a plat; any other type ends with an empty root at the
		// polygon centre.
		if (tileType == TileType.Building || tileType == TileType.Sundry)
		{
			float cellSize = Level.Instance.gameScene.sceneMap.cellSize;

			if (_tileResourceName.CompareTo("grassPlat") != 0 && _tileResourceName.CompareTo("sundryPlat") != 0)
			{
				_plat = Resources.Load(TileResourcePath + _tileResourceName) as GameObject;
			}
			else
			{
				// grassPlat and sundryPlat load a size variant named by row / buildCellSize, so
				// row 12 with buildCellSize 4 loads "grassPlat3".
				_plat = Resources.Load(TileResourcePath + _tileResourceName + (row / Level.Instance.gameScene.sceneMap.buildCellSize).ToString()) as GameObject;
			}


			if (_plat != null)
			{
				_plat = (GameObject.Instantiate(_plat) as GameObject);
				_plat.transform.parent = _root.transform;
				_plat.transform.rotation = Camera.mainCamera.transform.rotation;

				Vector3 pos = _root.transform.position;

				_sprite = _plat.GetComponent("tk2dSprite") as tk2dSprite;

				_platRender = _plat.GetComponentInChildren<Renderer>();

				// 选中小方块进行摆放的时候，把mask的尺寸变为土地块的大小
				if (_tileResourceName.CompareTo("grassPlat") != 0)
				{
					// The sprite spans buildCellSize times row by buildCellSize times col;
					// grassPlat instead uses a fixed 7.5 on both sides.
					_sprite.scale = new Vector3(Level.Instance.gameScene.sceneMap.buildCellSize * row,
						                  Level.Instance.gameScene.sceneMap.buildCellSize * col);
				}
				else
				{
					_sprite.scale = new Vector3(Level.Instance.gameScene.sceneMap.buildCellSize * 7.5f,
						                  Level.Instance.gameScene.sceneMap.buildCellSize * 7.5f);
				}
                _sprite.color = ConfigManager.Instance.NowSceneColor;
				_sprite.RefreshGeometry();

				if (tileType == TileType.Building)
				{
					_hasGrid = true;
					_hasArrow = true;

					if (_grid == null)
					{
						_grid = Resources.Load(TileResourcePath + "Grid") as GameObject;
						_grid = (GameObject.Instantiate(_grid) as GameObject);
						_grid.transform.parent = _root.transform;
						_grid.SetActive(false);
					}
					if (_arrow == null && !EventState.Instance.GetIsNotShowArrow)
					{
						_arrow = Resources.Load(TileResourcePath + "arrowPlat") as GameObject;
						_arrow = (GameObject.Instantiate(_arrow) as GameObject);
						_arrow.transform.parent = _root.transform;

						// Three copies are parented under the base arrow and rotated by PI, PI/2
						// and 3PI/2 about the up axis, so the four arrows face four directions.
						_arrow1 = (GameObject.Instantiate(_arrow) as GameObject);
						_arrow2 = (GameObject.Instantiate(_arrow) as GameObject);
						_arrow3 = (GameObject.Instantiate(_arrow) as GameObject);
						_arrow1.transform.parent = _arrow.transform;
						_arrow2.transform.parent = _arrow.transform;
						_arrow3.transform.parent = _arrow.transform;
						_arrow1.transform.RotateAround(Vector3.up, Mathf.PI);
						_arrow2.transform.RotateAround(Vector3.up, Mathf.PI / 2);
						_arrow3.transform.RotateAround(Vector3.up, Mathf.PI / 2 * 3);
						_arrow.SetActive(false);
					}

				}
			}
		}

		_root.transform.position = _navPoly.Center;
		if (_plat != null)
		{
			_plat.transform.position = _navPoly.Center;
			// The plat is pushed 100 units along the camera's forward from the polygon centre.
			_plat.transform.localPosition += Camera.mainCamera.transform.forward * 100;
		}
	}

	private void ResetGrid(float r, float c, Vector3 center)
	{
		if (!_hasGrid)
			return;

		_grid.transform.parent = _root.transform;

		// The grid is scaled to cellSize times c times 5 by cellSize times r times 5, so cellSize
		// 1, r 4, c 6 gives 30 by 20.
		_grid.transform.localScale = new Vector3(Level.Instance.gameScene.sceneMap.cellSize * c * 5,
			Level.Instance.gameScene.sceneMap.cellSize * r * 5);

		_grid.transform.localPosition = center - _navPoly.Center + Camera.mainCamera.transform.forward * 100;
	}

	private void ResetArrow(int r, int c, Vector3 center)
	{
		if (!_hasArrow || _arrow == null || EventState.Instance.GetIsNotShowArrow)
			return;

		_arrow.transform.parent = _root.transform;


		// Integer division: r 6 and c 10 give r1 7 and c1 9. The base arrow then sits at x - 9,
		// arrow1 at x + 9, and arrow2 and arrow3 at x with z + 7 and z - 7 around the centre.
		int r1 = r / 2 + 4;
		int c1 = c / 2 + 4;

		_arrow.transform.localPosition = center - _navPoly.Center + Camera.mainCamera.transform.forward * 30;

		_arrow.transform.position = new Vector3(_arrow.transform.position.x - c1,
			_arrow.transform.position.y,
			_arrow.transform.position.z);

		_arrow1.transform.position = new Vector3(_arrow.transform.position.x + 2 * c1,
			_arrow.transform.position.y,
			_arrow.transform.position.z);

		_arrow2.transform.position = new Vector3(_arrow.transform.position.x + c1,
			_arrow.transform.position.y,
			_arrow.transform.position.z + r1);

		_arrow3.transform.position = new Vector3(_arrow.transform.position.x + c1,
			_arrow.transform.position.y,
			_arrow.transform.position.z - r1);
	}

	public ITileOwner Owner
	{
		get { return _tileOwner; }
	}

	public Transform Root
	{
		get { return _root.transform; }
	}

    public Vector3 TopPositoin
    {
        // Raised above the root along the camera's up by cellSize times row.
        get { return _root.transform.position + Camera.mainCamera.transform.up * (float)Level.Instance.gameScene.sceneMap.cellSize * (float)row; }
    }

    private readonly System.Collections.Generic.List<Tile> _childList = new System.Collections.Generic.List<Tile>();
    
    private void Attached(Transform node)
    {
        _root.transform.parent = node;
    }

    public void AddChild(Tile tile)
    {
        // Adding the same tile twice does nothing.
        if (_childList.Contains(tile))
            return;

        tile.Attached(Root);
        _childList.Add(tile);
    }

    public void DestroyMesh()
    {
        if (_hasGrid)
        {
            // The shared grid and arrow are detached before the root is destroyed, because
            // destroying the root would also destroy them for every other tile; the grid is hidden
            // without restoring the plat.
            if (_grid.transform.parent == _root.transform)
            {
                _grid.transform.parent = null;
                ShowGrid(false, row, col, _navPoly.Center, false);
            }
        }

        if (_hasArrow && _arrow != null)
        {
            if (_arrow.transform.parent == _root.transform)
            {
                _arrow.transform.parent = null;
                _arrow.SetActive(false);
            }
        }

        GameObject.Destroy(_root);
        // With the root null, Trans and TransNotCheck return early.
        _root = null;
    }

    public Navigation.NavPoly GetPoly()
    {
        return _navPoly;
    }

	// pos is global position
	public bool IsInRange(Vector3 pos)
	{
		return _navPoly.IsInPoly(pos);
	}

	public bool IsIntersectOther(Tile other)
	{
		return _navPoly.IsIntersectPoly(other._navPoly);
	}

	public bool IsFlag(int flag)
	{
		return _navPoly.IsFlag(flag);
	}

	public void ShowGrid(bool bShow, int r, int c, Vector3 center, bool showGrass = true)
	{
		if (bShow)
		{
			if (_plat != null)
				_plat.SetActive(false);

			// Texture tiling is c / scale by r / scale, so c 6 with BulidSizeScale 2 repeats the
			// texture 3 times across.
			int scale = Level.Instance.gameScene.BulidSizeScale;

			if (_hasGrid)
			{
				ResetGrid(r, c, center);

				_grid.SetActive(true);
				_grid.gameObject.renderer.material.SetColor("_Color", new Color(0, 1f, 0, 0));
				_grid.gameObject.renderer.material.SetTextureScale("_MainTex", new Vector2((float)c / scale, (float)r / scale));

				// This adds to ResetGrid's offset, leaving the grid 200 units along the camera's
				// forward from the centre.
				_grid.transform.localPosition += Camera.mainCamera.transform.forward * 100;
			}

			if (_hasArrow)
			{
				ResetArrow(r, c, center);
			}
		}
		else
		{
			if (_plat != null && showGrass)
				_plat.SetActive(true);

			// Hiding the grid shows the arrows when they are allowed, so OnRelease ends with the
			// arrows visible.
			if (showArrow && _hasArrow && _arrow != null && !EventState.Instance.GetIsNotShowArrow)
			{
				ResetArrow(r, c, center);
				_arrow.SetActive(true);
			}

			if (_hasGrid)
				_grid.SetActive(false);
		}
	}

	public void OnSelect()
	{
		if (_hasArrow && _arrow != null && showArrow && !EventState.Instance.GetIsNotShowArrow)
		{
			ResetArrow(row, col, _navPoly.Center);
			_arrow.SetActive(true);
		}

		_bSel = true;
		// Clearing the moved flag lets the first OnMove show the grid.
		_bMoved = false;
	}

	public Vector3 Position
	{
		get { return _navPoly.Center; }
		// Translates by the difference from the current centre with no lift, so assigning the
		// current centre moves nothing but lowers the root back onto the polygon and rechecks
		// intersection.
		set { Trans(value - _navPoly.Center, false); }
	}
    
	public bool IsMoved
	{
		get { return _bMoved; }
	}

    public void SetMoved()
    {
        _bMoved = true;
    }

	public void OnPullDown(bool grassShow = true)
	{
        _bSel = false;

        // The two trap buildings keep their plat hidden on pull-down.
        if (_plat != null && grassShow && !name.Equals("Building_Trap") && !name.Equals("Building_HeavyTrap"))
            _plat.SetActive(true);

        if (_hasGrid)
        {
            _grid.SetActive(false);
		}

		if (_hasArrow && _arrow != null)
			_arrow.SetActive(false);

		
		// Drops the lifted root back onto the polygon and recolours the grid.
		Position = _navPoly.Center;

		if(_bMoved)
		{
			// After a drag, protect-range tiles are shown again and the moved flag is cleared.
			Level.Instance.ProtectRangeTileMap.ShowHideProtectTiles(true,new Color(1,1,1,0.114f),new Color(1,1,1,0.288f));
			_bMoved = false;
		}
	}

	public void OnRelease(bool showGrass = true)
	{
		_bSel = false;
		Position = _navPoly.Center;

		if (_bMoved)
		{
			Level.Instance.ProtectRangeTileMap.ShowHideProtectTiles(true, new Color(1, 1, 1, 0.114f), new Color(1, 1, 1, 0.288f));
			_bMoved = false;
		}

		ShowGrid(false, row, col, _navPoly.Center, showGrass);
	}

	public void OnMove(Vector3 trans)
	{
		if (!_bMoved)
		{
			// Only the first move of a drag turns the grid on.
			ShowGrid(true, row, col, _navPoly.Center);
		}

		_bMoved = true;

		Trans(trans, true);
	}

	protected virtual void Trans(Vector3 trans, bool bMove)
	{
        if (_root == null)
            return;

        TransPoly(trans);

		Vector3 pos = _navPoly.Center;

		if (bMove)
            pos += -Camera.mainCamera.transform.forward * 500;
		_root.transform.position = pos;

		CheckIntersect();

        foreach (Tile tile in _childList)
        {
        	// Only the children's polygons are moved here; their roots follow because AddChild
        	// parented them under this root.
        	tile.TransPoly(trans);
        }
		
	}

    /// <summary>
    /// Same move as Trans without the intersection check or grid recolouring; bSel chooses whether
    /// the root is lifted.
    /// </summary>
    public void TransNotCheck(Vector3 trans, bool bSel = false)
    {
        if (_root == null)
            return;
        
        TransPoly(trans);

        Vector3 pos = _navPoly.Center;

        if (bSel) 
            pos += -Camera.mainCamera.transform.forward * 500;
        
        _root.transform.position = pos;
        
        foreach (Tile tile in _childList)
        {
            tile.TransPoly(trans);
        }
    }

	protected void TransPoly(Vector3 trans)
	{
		Vector3 pos = trans;
		// The new centre is the old centre plus trans.
		pos += _navPoly.Center;
		_navPoly.UpdatePos(pos);
	}


	protected virtual string TileResourcePath
	{
		get
		{
			return @"Plat/tkData/Sprite/";
		}
	}

	public virtual bool CanPutDown()
	{
		// Blocked when the map reports an overlap for this polygon's flag or the polygon lies
		// outside the scene's nav mesh range.
		_bIntersectOtherBuilding = _tileMap.IsIntersectOther(this, _navPoly.Flag) || !Level.Instance.gameScene.InNavMeshRange(_navPoly);
		return !_bIntersectOtherBuilding;
	}

    public TileMap tileMap
    {
        get { return _tileMap; }
    }

    public virtual bool CheckIntersect()
    {
        // 判定本次单元新＋旧坐标，是否与地图中其它单元有交集
        _bIntersectOtherBuilding = _tileMap.IsIntersectOther(this, _navPoly.Flag) || !Level.Instance.gameScene.InNavMeshRange(_navPoly);

        if (_hasGrid)
        {
            if (_bIntersectOtherBuilding)
            {
                // Shows the grid when an overlap is found before any drag has begun.
                if (!_bMoved)
                    ShowGrid(true, row, col, _navPoly.Center);

                _grid.gameObject.renderer.material.SetColor("_Color", new Color(1f, 0, 0, 0));
            }
            else
            {
                _grid.gameObject.renderer.material.SetColor("_Color", new Color(0, 1f, 0, 0));
            }
        }

        return _bIntersectOtherBuilding;
    }

    /// <summary>
    /// Colours the grid red for true and green for false without running the overlap test.
    /// </summary>
    public void SetGridIntersect(bool bIntersect)
    {
        if (bIntersect)
        {
            _grid.gameObject.renderer.material.SetColor("_Color", new Color(1f, 0, 0, 0));
        }
        else
        {
            _grid.gameObject.renderer.material.SetColor("_Color", new Color(0, 1f, 0, 0));
        }
    }

	// 过圈圈的时候是否显示土地
	public void ShowHideTile(bool show)
	{
		// A repeated call with the current state does nothing.
		if (show == isShow)
			return;

		isShow = show;

		// Only tiles with a grid toggle their plat; showing reclaims the shared grid under this
		// root, but leaves it inactive.
		if (_hasGrid)
		{
			if (isShow)
			{
				ResetGrid(row, col, _navPoly.Center);
			}
			_plat.SetActive(show);
		}
	}

	public void Update()
	{
	}

	public GameObject GetPlat
	{
		get { return _plat; }
	}
}
