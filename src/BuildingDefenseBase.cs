/*
 * Abstract base for defensive buildings: subclasses supply damage per second, range and damage
 * type per level, plus a target type. Outside attack mode the base shows a range preview when the
 * building initializes and hides it after an immediate build. Before dismantling it detaches the
 * shared range viewer.
 */
using UnityEngine;
using AutoGenerate.Type;

/// <summary>
/// 防御性建筑
/// </summary>
abstract class BuildingDefenseBase : BuildingBase
{
    public abstract float Dps
    {
        get;
    }

    public abstract float GetDps(int level);

    public abstract float Range
    {
        get;
    }

    public abstract float GetRange(int level);

    public abstract DamageType DamageType
    {
        get;
    }

    public abstract DamageType GetDamageType(int level);

    public abstract TargetType TargetType
    {
        get;
    }

    public BuildingDefenseBase(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }

    public override void Init()
    {
        base.Init();
        if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Attack)
        {
            // Building types 19 and 20 get no range preview.
            if ((_buildingType != 19) && (_buildingType != 20))
            {
                Level.Instance.rangeViewer.SetFarRange(GetRange(BuildingLevel));
                Level.Instance.rangeViewer.SetNearRange(0);
                Level.Instance.rangeViewer.Show(Root, true);
            }
        }
    }

    /// <summary>
    /// 修建建筑，画面表示上没有任何变化
    /// </summary>
    /// <param name="record"></param>
    /// <param name="editor"></param>
    public override void BuildImmediate(Record.RecordBuildingInfo record, bool editor)
    {
        base.BuildImmediate(record, editor);
        if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Attack) 
        {
            Level.Instance.rangeViewer.Hide();
        }
    }

    public override void Dismantle()
    {
        // The shared range viewer's parent is cleared before the base teardown runs.
        Level.Instance.rangeViewer.transform.parent = null;
        base.Dismantle();
    }
}
