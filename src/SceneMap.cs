/*
 * Component holding the grid size, cell sizes, camera drag controller, ground plane and field flag
 * definitions that scenes read; SceneEdit snaps tile moves to buildCellSize.
 */
using UnityEngine;
using System.Collections.Generic;
using Navigation;

/// <summary>
/// 读取场景数据，并创建场景对象
/// </summary>
class SceneMap : MonoBehaviour
{
    public int row;
    public int col;
    public int cellSize = 1;
    public int buildCellSize = 2;
    public ScreenDrag screenDrag;
    public GameObject ScenePlane;
    public List<FieldFlagInfo> flagDefines = new List<FieldFlagInfo>();

    public SceneMap()
    {
    }
}
