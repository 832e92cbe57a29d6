/*
 * Builds an NGUI grid of buttons instantiated from btnPrefabs and centres the grid on the panel.
 * Awake creates the grid container through Init and RebuidGrid and fills it with ten placeholder
 * entries. RefreshItemsByData hides every pooled button, grows the pool to the data length, sets
 * labels and sprites and activates them. RePosition then can size cells from the first child's
 * bounds, shifts the grid so the block is centred, and asks UIGrid to lay it out. Buttons are kept
 * in _buttons and reused, only hidden when not needed.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelToolBar")]
class PanelToolBar : PanelBase
{
    /// <summary>
    /// Also used as the gap between cells in the centring maths of RePosition.
    /// </summary>
    public float blankSize = 4f; //头尾与两侧的间隔
    public float cellWidth;
    public float cellHeight;
    /// <summary>
    /// When true, RePosition overwrites cellWidth and cellHeight with the first child's measured
    /// size.
    /// </summary>
    public bool autoCalcCellSize = true;
    public UIGrid.Arrangement arrangement;

    public GameObject btnPrefabs;

    protected UIGrid gridScript;
    protected Transform gridTrans;

    readonly List<ItemButton> _buttons = new List<ItemButton>();

    void Awake()
    {
        Init();
        // Placeholder entries labelled "1" to "10", all with the same sprite.
        var datas = new ItemDataBase[10];
        for (var i = 0; i < datas.Length; i++)
        {
            datas[i] = new ItemDataBase();
            datas[i].lableText = string.Empty + (i+1);
            datas[i].spriteName = "Highlight - Thin";
        }
        RefreshItemsByData(datas);
    }

    protected override void Init()
    {
        RebuidGrid();
    }

    public void RebuidGrid()
    {
        // The container is created once; later calls only reapply arrangement and cell size.
        if (gridScript == null)
        {
            var container = new GameObject();
            container.transform.parent = transform;
            container.transform.localPosition = Vector3.zero;
            container.transform.localScale = Vector3.one;
            gridScript = container.AddComponent<UIGrid>();
            gridTrans = gridScript.transform;
        }
        gridScript.arrangement = arrangement;
        gridScript.cellWidth = cellWidth;
        gridScript.cellHeight = cellHeight;
    }

    public void RefreshItemsByData(ItemDataBase[] data)
    {
        // Hiding everything first keeps pooled buttons beyond the new count hidden;
        // FillDataByItemData reactivates the first data.Length.
        for (var i = 0; i < _buttons.Count; i++)
        {
            NGUITools.SetActive(_buttons[i].gameObject, false);
        }
        // Must run before filling, which indexes _buttons[i] for every entry.
        EnsureCapacity(data.Length);
        FillDataByItemData(data);
        RePosition();
    }

    private void FillDataByItemData(ItemDataBase[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            _buttons[i].SetLabelText(data[i].lableText);
            _buttons[i].SetBackgoundSprite(data[i].spriteName);
            _buttons[i].Active();
        }
    }

    void RePosition()
    {
        if (gridScript.transform.GetChildCount() <= 0)
        {
            return;
        }
        if (autoCalcCellSize)
        {
            // The first child's bounds size every cell.
            Bounds bouds = NGUIMath.CalculateRelativeWidgetBounds(gridScript.transform.GetChild(0));
            cellWidth = (float)bouds.size.x;
            cellHeight = (float)bouds.size.y;
            // The grid step adds blankSize while cellWidth keeps the raw size used below.
            gridScript.cellWidth = cellWidth + blankSize;
            gridScript.cellHeight = cellHeight + blankSize;
        }

        if (arrangement == UIGrid.Arrangement.Horizontal)
        {
            // Per-line count uses the whole pool, hidden buttons included, capped by maxPerLine
            // when it is positive; 10 buttons with maxPerLine 4 give 3 lines.
            int maxNumInLine = _buttons.Count;

            if (gridScript.maxPerLine > 0)
            {
                maxNumInLine = Mathf.Min(maxNumInLine, gridScript.maxPerLine);
            }
            int lineCount = _buttons.Count / maxNumInLine;
            if (_buttons.Count % maxNumInLine > 0)
            {
                lineCount++;
            }

            // With cellWidth 100, blankSize 4 and 4 per line, wholeWidth is 412 and x is -206 + 50
            // = -156, the first cell's centre at the left of a centred block.
            float wholeWidth = cellWidth * maxNumInLine + blankSize * (maxNumInLine - 1);
            float wholeHeight = cellHeight * lineCount + blankSize * (lineCount - 1);

            gridTrans.localPosition = new Vector3(-wholeWidth * .5f + cellWidth * .5f, -wholeHeight * .5f + cellHeight * .5f, 0);
        }
        else
        {
            // Vertical layout: maxPerLine counts cells per column, so width and height swap roles.
            int maxNumInLine = _buttons.Count;

            if (gridScript.maxPerLine > 0)
            {
                maxNumInLine = Mathf.Min(maxNumInLine, gridScript.maxPerLine);
            }
            int lineCount = _buttons.Count / maxNumInLine;
            if (_buttons.Count % maxNumInLine > 0)
            {
                lineCount++;
            }

            float wholeWidth = cellWidth * lineCount + blankSize * (lineCount - 1);
            float wholeHeight = cellHeight * maxNumInLine + blankSize * (maxNumInLine - 1);

            gridTrans.localPosition = new Vector3(-wholeWidth * .5f + cellWidth * .5f, -wholeHeight * .5f + cellHeight * .5f, 0);
        }
        // Asks UIGrid to lay out its children.
        gridScript.repositionNow = true;
    }

    private void EnsureCapacity(int count)
    {
        // A count below 1 leaves the pool as is, already hidden by the caller.
        if (count < 1)
        {
            return;
        }

        int needAdd = count - _buttons.Count;

        // When growing, needAdd ends at 0; when shrinking it stays negative and extras from index
        // count are deactivated.
        for (; needAdd > 0; needAdd--)
        {
            CreateNewButton();
        }
        if (needAdd < 0)
        {
            for (int i = count; i < _buttons.Count; i++)
            {
                _buttons[i].DeActive();
            }
        }
    }

    ItemButton CreateNewButton()
    {
        // Each new button is parented to the grid with unit scale and registered only if it
        // carries an ItemButton, which is asserted.
        GameObject obj = Instantiate(btnPrefabs) as GameObject;
        Transform trans = obj.transform;
        trans.parent = gridTrans;

        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;
        ItemButton itemBtn = obj.GetComponent<ItemButton>();
        DebugLog.Assert(itemBtn != null);
        _buttons.Add(itemBtn);
        return itemBtn;
    }
}
