/*
 * Holds the placed tiles and answers placement queries over them: which tile holds a point,
 * whether a tile overlaps others, and whether a point lies in a tile with a destroyed owner. It
 * also runs a protect-area overlay. InitRangeMap creates the overlay object and a 160x160 texture.
 * ShowHideProtectTiles builds the corner mesh once, paints the tiles' polygon mask into the
 * texture, sets the colors and can start a fade that Update advances each frame. ClearTiles
 * destroys tile meshes and all overlay objects, so InitRangeMap must run again before the overlay
 * is shown.
 */
using System;
using System.Collections.Generic;
using Navigation;
using UnityEngine;

class TileMap
{
    private readonly List<Tile> _tileList = new List<Tile>();
    private readonly List<Vector3> _vertices = new List<Vector3>();
    private readonly List<int> _triangles = new List<int>();
    private readonly List<Vector2> _uv = new List<Vector2>();
    private readonly List<NavPoly> _polyList = new List<NavPoly>();
    /// <summary>
    /// Side length in pixels of the square mask texture. The same size goes to GetPolysMaskColor so
    /// the color buffer fills the texture exactly.
    /// </summary>
    private const int _proTexSize = 160;

    /// <summary>
    /// Kept between calls and passed by ref, so the nav mesh can fill, allocate or replace it.
    /// </summary>
    Color[] _colorBuffer = null;

    /// <summary>
    /// Alphas saved when the overlay is shown; the fade starts from these and ends at 0.
    /// </summary>
    float _bakProtectAlpha=0;
    float _bakProtectSideAlpha=0;
    bool _isFadingProtectPlat=false;
    float _fadingTimeProtectPlat = 0;
    float _totalFadingTimeProtectPlat = 0;

    Mesh _protectMesh=null;
    GameObject _protectPlat=null;
    Texture2D _proTex;

    public void InitRangeMap()
    {
        _protectPlat = new GameObject("ProtectPlat");
        _protectPlat.AddComponent("MeshFilter");
        _protectPlat.AddComponent("MeshRenderer");
        _protectPlat.renderer.sharedMaterial = Resources.Load("Plat/tkData/Collection/ProtectPlat")as Material;
        _protectPlat.layer = LayerMask.NameToLayer("Game");
        // Placed 50 units along the main camera's forward direction, then hidden until
        // ShowHideProtectTiles turns it on.
        _protectPlat.transform.position = Camera.mainCamera.transform.forward * 50;
        _protectPlat.SetActiveRecursively(false);

        _proTex = new Texture2D(_proTexSize, _proTexSize, TextureFormat.RGBA32,false);
        // Bound once; later mask updates write into this same texture object.
        _protectPlat.renderer.sharedMaterial.SetTexture("_MainTex", _proTex);
    }
    public void AddTile(Tile tile)
    {
        _tileList.Add(tile);
    }

    public void RemoveTile(Tile tile)
    {
        _tileList.Remove(tile);
        tile.DestroyMesh();
    }
    public void RemoveTileByOwner(ITileOwner owner)
    {
        // Only the first tile with this owner is removed.
        Tile tempTile = _tileList.Find(tmp => tmp.Owner == owner);
        if (tempTile != null)
        {
            _tileList.Remove(tempTile);
            tempTile.DestroyMesh();
        }
    }

    public Tile SelTile(Vector3 pos)
    {
        // Returns the first tile, in insertion order, whose range holds the point, or null.
        foreach (var tile in _tileList)
        {
            if (tile.IsInRange(pos))
            {
                return tile;
            }
        }
        return null;
    }

    public void GetPolyList(List<NavPoly> polyList, bool bClear = true)
    {
        // With bClear false, polygons are appended to the caller's list. Tiles without a polygon
        // are skipped.
        if (bClear)
            polyList.Clear();

        foreach (var tile in _tileList)
        {
            if (tile.GetPoly() == null)
                continue;
            polyList.Add(tile.GetPoly());
        }
    }

    public List<Tile> tileList { get { return _tileList; } }

    public bool IsIntersectOther(Tile other, int flag=-1)
    {
        foreach (var tile in _tileList)
        {
            if (tile == other)
                continue;
            // A flag of -1 counts every other tile; otherwise only tiles where IsFlag(flag) is
            // true count. The tile itself is skipped by reference.
            if (flag == -1 || tile.IsFlag(flag))
            {
                if (tile.IsIntersectOther(other))
                    return true;
            }
        }
        return false;
    }


    public bool IsContained(Vector3 pos, bool bExceptDestroy=false)
    {
        foreach (var tile in _tileList)
        {
            // With bExceptDestroy set, tiles whose owner is destroyed never count as containing
            // the point.
            if (bExceptDestroy && tile.Owner.IsDestroyed())
                continue;

            if (tile.IsInRange(pos))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsContainedInDestroyed(Vector3 pos)
    {
        foreach (var tile in _tileList)
        {
            if (!tile.Owner.IsDestroyed())
                continue;

            if (tile.IsInRange(pos))
            {
                return true;
            }
        }
        return false;
    }

    public void ClearTiles()
    {
        foreach (var tile in _tileList)
        {
            tile.DestroyMesh();
        }
        _tileList.Clear();

        // Stops any fade before the overlay is destroyed, because Update uses _protectPlat
        // whenever a fade is flagged.
        _isFadingProtectPlat = false;
        if (_protectPlat != null)
            _protectPlat.SetActiveRecursively(false);

        // Emptied along with nulling _protectMesh, so the next CreatProtectMesh refills them from
        // the nav mesh.
        _vertices.Clear();
        _triangles.Clear();
        _uv.Clear();
        _polyList.Clear();

        if (_protectPlat != null)
        {
            GameObject.Destroy(_protectPlat);
            _protectPlat = null;
        }
        if (_protectMesh != null)
        {
            GameObject.Destroy(_protectMesh);
            _protectMesh = null;
        }
        if (_proTex != null)
        {
            GameObject.Destroy(_proTex);
            _proTex = null;
        }
    }

    public void Update()
    {
        foreach (var tile in _tileList)
        {
            tile.Update();
        }

        if (_isFadingProtectPlat)
        {
            // The fade ends on the first frame after the remaining time drops below zero, and the
            // overlay is then hidden.
            if (_fadingTimeProtectPlat < 0)
            {
                _isFadingProtectPlat = false;
                _protectPlat.SetActiveRecursively(false);
            }
            else
            {
                Color ligthColor = _protectPlat.renderer.sharedMaterial.GetColor("_Color");
                // The elapsed fraction (total minus remaining) over total runs from 0 to 1. For
                // example, with a timer of 2, 0.5 left and alpha 0.8, the fraction is 0.75 and
                // alpha becomes 0.2.
                ligthColor.a = Mathf.Lerp(_bakProtectAlpha, 0, (_totalFadingTimeProtectPlat - _fadingTimeProtectPlat) / _totalFadingTimeProtectPlat);
                _protectPlat.renderer.sharedMaterial.SetColor("_Color", ligthColor);

                ligthColor = _protectPlat.renderer.sharedMaterial.GetColor("_SideColor");
                ligthColor.a = Mathf.Lerp(_bakProtectSideAlpha, 0, (_totalFadingTimeProtectPlat - _fadingTimeProtectPlat) / _totalFadingTimeProtectPlat);
                _protectPlat.renderer.sharedMaterial.SetColor("_SideColor", ligthColor);
                // Uses scaled frame time, so the fade follows timeScale.
                _fadingTimeProtectPlat -= Time.deltaTime;
            }
        }
    }


    public void GetMegedPolyVertices(List<Vector3> vertices, List<int> triangles)
    {
        vertices.Clear();
        triangles.Clear();
        if (_tileList.Count == 0)
        {
            return;
        }

        List<NavPoly> polyList = new List<NavPoly>();
        for (int i = 0; i < _tileList.Count; ++i)
        {
            if (_tileList[i].GetPoly() == null)
                continue;

            NavPoly poly = _tileList[i].GetPoly();
            polyList.Add(poly);
        }

        List<Vector3> megedVertices = new List<Vector3>();
        Level.Instance.gameScene.GetNavMesh().MegedPolysFast(polyList, megedVertices);

        // The merged output is read as quads of four corners, four at a time. Each quad becomes
        // triangles (1,2,3) and (1,3,4).
        for (int i = 0; i < megedVertices.Count; i += 4)
        {
            Vector3 p1 = megedVertices[i];
            Vector3 p2 = megedVertices[i + 1];
            Vector3 p3 = megedVertices[i + 2];
            Vector3 p4 = megedVertices[i + 3];

            // Corners are shared by exact Vector3 equality through a linear search. Equal points
            // from neighbouring quads get one index, at a cost that grows with the square of the
            // vertex count.
            int index1 = vertices.FindIndex(tmp => p1.Equals(tmp));
            if (index1 < 0)
            {
                vertices.Add(p1);
                index1 = vertices.Count - 1;
            }

            int index2 = vertices.FindIndex(tmp => p2.Equals(tmp));
            if (index2 < 0)
            {
                vertices.Add(p2);
                index2 = vertices.Count - 1;
            }

            int index3 = vertices.FindIndex(tmp => p3.Equals(tmp));
            if (index3 < 0)
            {
                vertices.Add(p3);
                index3 = vertices.Count - 1;
            }

            int index4 = vertices.FindIndex(tmp => p4.Equals(tmp));
            if (index4 < 0)
            {
                vertices.Add(p4);
                index4 = vertices.Count - 1;
            }

            triangles.Add(index1);
            triangles.Add(index2);
            triangles.Add(index3);

            triangles.Add(index1);
            triangles.Add(index3);
            triangles.Add(index4);
        }
    }

    public void ShowHideTiles(bool show)
    {
        foreach (Tile tile in _tileList)
        {
            tile.ShowHideTile(show);
        }
    }

    public void ShowHideProtectTiles(bool show, Color color, Color sideColor,float timer=0, bool bExceptDestroyed = true)
    {
        // The mask is rebuilt even when hiding, because this call comes before the show check.
        CreatProtectMesh(bExceptDestroyed);

        if (show == false)
        {
            _protectPlat.SetActiveRecursively(false);
        }
        else
        {
            _protectPlat.SetActiveRecursively(true);
            _bakProtectAlpha = color.a;
            _bakProtectSideAlpha = sideColor.a;

            // These colors go to the shared material, so every renderer using that material
            // changes too.
            _protectPlat.renderer.sharedMaterial.SetColor("_Color", color);
            _protectPlat.renderer.sharedMaterial.SetColor("_SideColor", sideColor);

            // A timer of 0 or less shows the overlay with no fade. A positive timer fades both
            // alphas to 0 and then hides it.
            if (timer > 0)
            {
                _isFadingProtectPlat = true;
                _fadingTimeProtectPlat = timer;
                _totalFadingTimeProtectPlat = timer;
            }
        }
    }

    private void CreatProtectMesh(bool bExceptDestroyed)
    {
        // The corner mesh is built from the nav mesh only once and kept until ClearTiles; after
        // that, only the mask texture changes on each call.
        if (_protectMesh == null)
        {
            _protectMesh = new Mesh();

            Level.Instance.gameScene.GetNavMesh().GetCornerVertices(_vertices, _triangles, _uv);
            _protectMesh.vertices = _vertices.ToArray();
            _protectMesh.triangles = _triangles.ToArray();
            _protectMesh.uv = _uv.ToArray();
            _protectPlat.GetComponent<MeshFilter>().sharedMesh = _protectMesh;
        }
        

        _polyList.Clear();
        for (int i = 0; i < _tileList.Count; ++i)
        {
            if (_tileList[i].GetPoly() == null)
                continue;

            if (bExceptDestroyed && _tileList[i].Owner.IsDestroyed())
                continue;

            NavPoly poly = _tileList[i].GetPoly();
            _polyList.Add(poly);
        }
        

        // Only polygons of the tiles that passed the filters above are turned into a 160x160 color
        // mask.
        Level.Instance.gameScene.GetNavMesh().GetPolysMaskColor(_polyList, _proTexSize, _proTexSize, ref _colorBuffer);

        // Apply uploads the new pixels; without it, the texture would keep showing the previous
        // mask.
        _proTex.SetPixels(0,0,_proTexSize, _proTexSize,_colorBuffer);
        _proTex.Apply();
    }
}
