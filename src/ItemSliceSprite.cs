/*
 * Builds a nine-slice quad mesh for a MeshFilter from a texture whose pixel borders keep their
 * size while the middle stretches to mScale. OnStart turns the borders into inner and outer pixel
 * rects, converts them to UVs, creates the mesh and fills it. OnFill lays out a 3×3 grid of quads,
 * or a single quad when there are no borders. The mesh grows right and down from the origin, and
 * OnUpdate rebuilds it only when the scale has changed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ItemSliceSprite : MonoBehaviour
{
    /// <summary>
    /// Mesh size in local units: it spans x from 0 to mScale.x and y from 0 to -mScale.y.
    /// </summary>
    public Vector3 mScale = Vector3.one;
    /// <summary>
    /// Border sizes in pixels, taken from the start (borderTL) and end (borderBR) of each axis of
    /// the pixel rect.
    /// </summary>
    public Vector2 borderTL = Vector2.zero;
    public Vector2 borderBR = Vector2.zero;
    public bool fillCenter = true;//展现中间的图片（true）

    public Texture tex;
    public UIWidget.Pivot pivot;
    public Color color;
    public Material material;

    /// <summary>
    /// Starts true, so that the first UpdateGeometry builds the mesh.
    /// </summary>
    protected bool mChanged = true;

    protected Rect mInnerUV;
    protected Rect mOuterUV;

    protected BetterList<Vector3> _verts = new BetterList<Vector3>();
    protected BetterList<Vector2> _uvs = new BetterList<Vector2>();
    protected BetterList<Color> _cols = new BetterList<Color>();
    protected BetterList<int> _indices = new BetterList<int>();
    protected BetterList<Vector3> _normals = new BetterList<Vector3>();

    private Transform mTrans;
    private Mesh _mesh;

    /// <summary>
    /// Pixel rects of the whole texture and of the region inside the borders.
    /// </summary>
    private Rect _outer = new Rect(0f, 0f, 1f, 1f);
    private Rect _inner = new Rect(0f, 0f, 1f, 1f);
    private Matrix4x4 _worldToLocal = Matrix4x4.identity;

    /// <summary>
    /// UpdateUVs(false) changes nothing, so this returns the UVs from the last forced update.
    /// </summary>
    public Rect innerUV
    {
        get
        {
            UpdateUVs(false);
            return mInnerUV;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    /// <summary>
    /// Gives the border widths back in pixels, which works out to (borderTL.x, borderTL.y,
    /// borderBR.x, borderBR.y).
    /// </summary>
    public Vector4 border
    {
        get { return new Vector4(_inner.xMin - _outer.xMin, _inner.yMin - _outer.yMin, _outer.xMax - _inner.xMax, _outer.yMax - _inner.yMax); }
    }

    #region MonoBehaviour
    private void Start()
    {
        OnStart();
    }

    /// <summary>
    /// Requires tex and a MeshFilter. For a 64×32 texture with 8,4 borders on both sides, the outer
    /// rect is (0,0,64,32) and the inner rect is (8,4,48,24); the forced UV update then turns these
    /// into 0..1 texture coordinates.
    /// </summary>
    protected void OnStart()
    {
        _worldToLocal = cachedTransform.worldToLocalMatrix;

        Rect inner = new Rect(0, 0, 1, 1);

        inner = NGUIMath.ConvertToPixels(inner, tex.width, tex.height, true);

        _outer.Set(inner.x, inner.y, inner.width, inner.height);
        _inner.Set(inner.x + borderTL.x, inner.y + borderTL.y, inner.width - borderTL.x - borderBR.x, inner.height - borderTL.y - borderBR.y);

        Mesh mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;

        _mesh = GetComponent<MeshFilter>().sharedMesh;
        UpdateUVs(true);
        UpdateGeometry();
    }
    #endregion

    /// <summary>
    /// Returns true only when the mesh was rebuilt; nothing is built while material is unset.
    /// </summary>
    protected bool UpdateGeometry()
    {
        if (_mesh == null || material == null)
        {
            return false;
        }
        if (mChanged)
        {
            mChanged = false;
            Clear();

            OnFill(_verts, _uvs, _cols);

            _mesh.vertices = _verts.ToArray();
            _mesh.uv = _uvs.ToArray();
            _mesh.colors = _cols.ToArray();
            _mesh.triangles = _indices.ToArray();

            return true;
        }
        return false;
    }

    protected void Clear()
    {
        _verts.Clear();
        _uvs.Clear();
        _cols.Clear();
        _indices.Clear();
        _normals.Clear();
    }

    /// <summary>
    /// Marks the mesh dirty only when the scale differs, so calling this every frame costs little
    /// when nothing has changed.
    /// </summary>
    public void OnUpdate(Vector3 scale)
    {
        if (mScale != scale)
        {
            mScale = scale;
            mChanged = true;
        }

        UpdateUVs(false);
        UpdateGeometry();
    }

    public void UpdateUVs(bool force)
    {
        if (force && tex != null)
        {
            mInnerUV = _inner;
            mOuterUV = _outer;

            mOuterUV = NGUIMath.ConvertToTexCoords(mOuterUV, tex.width, tex.height);
            mInnerUV = NGUIMath.ConvertToTexCoords(mInnerUV, tex.width, tex.height);
        }
    }

    #region fill
    /// <summary>
    /// Used when there are no borders. Corners run right-top, right-bottom, left-bottom, left-top,
    /// and the index loop yields the triangles (0,1,2) and (2,3,0).
    /// </summary>
    protected void OnFillNormal(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
    {
        Vector2 tLeftUp = new Vector2(mOuterUV.xMin, mOuterUV.yMin);
        Vector2 tRightDown = new Vector2(mOuterUV.xMax, mOuterUV.yMax);

        verts.Add(new Vector3(1 * mScale.x, 0, 0));
        verts.Add(new Vector3(1 * mScale.x, -1 * mScale.y, 0));
        verts.Add(new Vector3(0, -1 * mScale.y, 0));
        verts.Add(new Vector3(0, 0, 0));
        for (int i = 0; i < _verts.size; i += 2)
        {
            _indices.Add(i);
            _indices.Add(i + 1);
            if (i + 2 == _verts.size)
            {
                _indices.Add(0);
            }
            else
            {
                _indices.Add(i + 2);
            }
        }

        uvs.Add(tRightDown);
        uvs.Add(new Vector2(tRightDown.x, tLeftUp.y));
        uvs.Add(tLeftUp);
        uvs.Add(new Vector2(tLeftUp.x, tRightDown.y));

        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);

        for (int i = 0; i < _verts.size; i++)
        {
            _normals.Add(_worldToLocal.MultiplyVector(Vector3.back).normalized);
        }
    }

    /// <summary>
    /// One quad when the inner and outer UVs match, which means all borders are zero; otherwise a
    /// grid of cells.
    /// </summary>
    protected void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
    {
        if (mOuterUV == mInnerUV)
        {
            OnFillNormal(verts, uvs, cols);
            return;
        }

        Vector2[] tVertexUV = new Vector2[4];   //顶点Vertex集合
        Vector2[] tTexUV = new Vector2[4];      //贴图Texture集合
        tVertexUV[0] = Vector2.zero;
        tVertexUV[1] = Vector2.zero;
        tVertexUV[2] = new Vector2(1 * mScale.x, -1 * mScale.y);
        tVertexUV[3] = new Vector2(1 * mScale.x, -1 * mScale.y);
        if (tex != null)
        {
            // tScale is always one, so the UV border widths multiplied by the texture size give
            // pixel widths, and pixels map one-to-one to local units. The top and bottom values
            // come out negative because the mesh grows downward.
            float tTextureWidth = 1;//贴图宽
            float xLeftScale = (mInnerUV.xMin - mOuterUV.xMin) * tTextureWidth;//左边缩放
            float xRightScale = (mOuterUV.xMax - mInnerUV.xMax) * tTextureWidth;//右边缩放
            float yUpScale = (mInnerUV.yMax - mOuterUV.yMax) * tTextureWidth;//上缩放
            float yDownScale = (mOuterUV.yMin - mInnerUV.yMin) * tTextureWidth;//下缩放

            Vector3 tScale = Vector3.one;
            tScale.x = Mathf.Max(0, tScale.x);
            tScale.y = Mathf.Max(0, tScale.y);
            Vector2 tPixpel = new Vector2(tScale.x / tex.width, tScale.y / tex.height);//像素密度
            Vector2 xLeftDensity = new Vector2(xLeftScale / tPixpel.x, yUpScale / tPixpel.y);//在贴图中的左上角坐标
            Vector2 xRightDensity = new Vector2(xRightScale / tPixpel.x, yDownScale / tPixpel.y);//在贴图中的右下角坐标

            UIWidget.Pivot tPivot = pivot;
            if (tPivot == UIWidget.Pivot.Right || tPivot == UIWidget.Pivot.TopRight || tPivot == UIWidget.Pivot.BottomRight)
            {
                // Right pivot keeps the right edge at mScale.x. With 8-pixel borders and mScale.x
                // = 10, the column lines are -6, 2, 2 and 10.
                tVertexUV[0].x = Mathf.Min(0, 1 * mScale.x - (xRightDensity.x + xLeftDensity.x));
                tVertexUV[1].x = tVertexUV[0].x + xLeftDensity.x;
                tVertexUV[2].x = tVertexUV[0].x + Mathf.Max(xLeftDensity.x, 1 * mScale.x - xRightDensity.x);
                tVertexUV[3].x = tVertexUV[0].x + Mathf.Max(xLeftDensity.x + xRightDensity.x, 1 * mScale.x);
            }
            else
            {
                // Other pivots keep the left edge at 0. With 8-pixel borders and mScale.x = 100
                // the column lines are 0, 8, 92 and 100; with mScale.x = 10 they are 0, 8, 8 and
                // 16, so the middle column collapses.
                tVertexUV[1].x = xLeftDensity.x;
                tVertexUV[2].x = Mathf.Max(xLeftDensity.x, 1 * mScale.x - xRightDensity.x);
                tVertexUV[3].x = Mathf.Max(xLeftDensity.x + xRightDensity.x, 1 * mScale.x);
            }

            //y轴方向处理
            if (tPivot == UIWidget.Pivot.Bottom || tPivot == UIWidget.Pivot.BottomLeft || tPivot == UIWidget.Pivot.BottomRight)
            {
                // Bottom pivot keeps the bottom edge at -mScale.y. With borders of 4 and mScale.y
                // = 5, the row lines are 3, -1, -1 and -5.
                tVertexUV[0].y = Mathf.Max(0, -1 * mScale.y - (xRightDensity.y + xLeftDensity.y));
                tVertexUV[1].y = tVertexUV[0].y + xLeftDensity.y;
                tVertexUV[2].y = tVertexUV[0].y + Mathf.Min(xLeftDensity.y, -1 * mScale.y - xRightDensity.y);
                tVertexUV[3].y = tVertexUV[0].y + Mathf.Min(xLeftDensity.y + xRightDensity.y, -1 * mScale.y);
            }
            else
            {
                // Row lines run from the top at 0 downward; for borders of 4 and mScale.y = 50
                // they are 0, -4, -46 and -50.
                tVertexUV[1].y = xLeftDensity.y;
                tVertexUV[2].y = Mathf.Min(xLeftDensity.y, -1 * mScale.y - xRightDensity.y);
                tVertexUV[3].y = Mathf.Min(xLeftDensity.y + xRightDensity.y, -1 * mScale.y);
            }

            tTexUV[0] = new Vector2(mOuterUV.xMin, mOuterUV.yMax); //顶点左上角
            tTexUV[1] = new Vector2(mInnerUV.xMin, mInnerUV.yMax);//贴图左上角
            tTexUV[2] = new Vector2(mInnerUV.xMax, mInnerUV.yMin);//贴图右下角
            tTexUV[3] = new Vector2(mOuterUV.xMax, mOuterUV.yMin); //顶点右下角
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                tTexUV[i] = Vector2.zero;
            }
        }

        // Without a texture, the UVs stay at zero and only the middle cell has any area.
        for (int offsetX = 0; offsetX < 3; offsetX++)
        {
            int index = offsetX + 1;
            for (int offsetY = 0; offsetY < 3; offsetY++)
            {
                //不显示中间
                if (!fillCenter && offsetX == 1 && offsetY == 1)
                {
                    continue;
                }

                int indexY = offsetY + 1;
                // Each cell adds its own four vertices, so 9 cells make 36 vertices, or 32 when
                // the center is skipped.
                int vertexIndex = verts.size;
                //取坐标x
                verts.Add(new Vector3(tVertexUV[index].x, tVertexUV[offsetY].y, 0));
                //取坐标y+1
                verts.Add(new Vector3(tVertexUV[index].x, tVertexUV[indexY].y, 0));
                //取坐标x+1
                verts.Add(new Vector3(tVertexUV[offsetX].x, tVertexUV[indexY].y, 0));
                //取坐标y
                verts.Add(new Vector3(tVertexUV[offsetX].x, tVertexUV[offsetY].y, 0));

                // The same two-triangle pattern as the single quad, offset to this cell's first
                // vertex.
                for (int i = vertexIndex; i < _verts.size; i += 2)
                {
                    _indices.Add(i);
                    _indices.Add(i + 1);
                    if (i + 2 == _verts.size)
                    {
                        _indices.Add(vertexIndex);
                    }
                    else
                    {
                        _indices.Add(i + 2);
                    }
                }

                // The UV grid lines use the same indices as the vertex lines, so each cell samples
                // its matching slice of the texture.
                uvs.Add(new Vector2(tTexUV[index].x, tTexUV[offsetY].y));
                uvs.Add(new Vector2(tTexUV[index].x, tTexUV[indexY].y));
                uvs.Add(new Vector2(tTexUV[offsetX].x, tTexUV[indexY].y));
                uvs.Add(new Vector2(tTexUV[offsetX].x, tTexUV[offsetY].y));

                cols.Add(color);
                cols.Add(color);
                cols.Add(color);
                cols.Add(color);
            }
        }

        for (int i = 0; i < _verts.size; i++)
        {
            _normals.Add(_worldToLocal.MultiplyVector(Vector3.back).normalized);
        }
    }
    #endregion
}
