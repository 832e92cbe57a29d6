/*
 * Worker shack building whose stats all come from the worker-shack property and size tables, keyed
 * by level. Getters about the next upgrade read row BuildingLevel + 1. Hit points, EXP, scale,
 * shadow and position read the current row through BuildingLevelNoneZero. A sleeping particle
 * effect is switched on after resources load and off when the Ruin animation state plays. Each
 * level-up spawns one hidden worker bound to this shack and hands it to WorkerManage.
 */
using System;
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.Type;
using Navigation;
class BuildingWorkerShack:
	BuildingBase
{
    //针对属性表的处理
    public override int UpgradeRequireMainLevel
    {
        get
        {
            // Example: at BuildingLevel 2 this reads the MainBuildingLv of row 3.
            return CharacterDefineData.Instance.Manager.WorkerShackPropertyData.GetPropertyByKeyName(
                BuildingLevel + 1).MainBuildingLv;
        }
    }

    public override int LevelMax
    {
        get
        {
            // The highest level equals the number of rows in the property list, so a table with 10
            // rows gives LevelMax 10.
            return CharacterDefineData.Instance.Manager.WorkerShackPropertyData.WorkerShackPropertyList.Count;
        }
    }
    
    protected override int GetHpMax
    {
        get
        {
            return CharacterDefineData.Instance.Manager.WorkerShackPropertyData.GetPropertyByKeyName(
                BuildingLevelNoneZero).Hitpoints;
        }
    }

    public override int UpgradingCostGold
    {
        get
        {
            return CharacterDefineData.Instance.Manager.WorkerShackPropertyData.GetPropertyByKeyName(
                BuildingLevel + 1).UpgradingCostCrystal;
        }
    }

    public override int UpgradingCostMana
    {
        // Upgrading this building never costs mana.
        get { return 0;}
    }

    public override int EXP
    {
        get
        {
            return CharacterDefineData.Instance.Manager.WorkerShackPropertyData.GetPropertyByKeyName(
                BuildingLevelNoneZero).Exp;
        }
    }

    public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.WorkerShackPropertyData.GetPropertyByKeyName(
                BuildingLevel + 1).UpgradingTime;
        }
    }

    /// <summary>
    /// Looks up any level's row directly; the size getters below all pass the current level to
    /// GetSizePropertyData.
    /// </summary>
    public WorkerShackProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.WorkerShackPropertyData.GetPropertyByKeyName(
            level);
    }
    

    public WorkerShackSizeProperty GetSizePropertyData(int level)
    {
        return  CharacterDefineData.Instance.Manager.WorkerShackSizePropertyData.GetPropertyByKeyName(
            level);
    }

    public override float ScaleX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleX; }
    }
    public override float ScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleY; }
    }
    public override float ShadowScaleX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleX; }
    }
    public override float ShadowScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleY; }
    }
    public override float ShadowPosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosX; }
    }
    public override float ShadowPosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosY; }
    }
    public override float ShadowPosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosZ; }
    }
    
    public override float PosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosX; }
    }
    public override float PosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosY; }
    }



    Worker _worker;
    
    /// <summary>
    /// Created the first time the effect is switched on and reused afterwards; switching off only
    /// stops and hides it.
    /// </summary>
    UnityEngine.ParticleSystem sleep = null;
    public override void PlayClip()
    {
        base.PlayClip();
        // 睡觉特效
        if (_animationState == BuidingAnimationState.Ruin)
            playSleeping(false);
    }
    /// <summary>
    /// Switching on loads the effect prefab from Resources once and parents it under the tile root
    /// so it moves with the building. It then plays the effect and places it at the top offset,
    /// shifted 2 units along the main camera's view direction. If the prefab fails to load, sleep
    /// stays null and the next call tries again. Switching off before anything was created does
    /// nothing.
    /// </summary>
    public void playSleeping(bool isOn)
    {
        if (isOn)
        {
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
                return; // 攻城不显示 睡觉特效
            if (sleep == null)
            {
                GameObject fxPrefab = Resources.Load("Building/Fx/sleeping") as GameObject;
                if (fxPrefab != null)
                {
                    fxPrefab = UnityEngine.Object.Instantiate(fxPrefab) as GameObject;
                    fxPrefab.transform.parent = _buildingTile.Root.transform;
                    sleep = fxPrefab.GetComponent<ParticleSystem>();
                }
            }
            if (sleep != null)
            {
                sleep.gameObject.SetActive(true);
                sleep.Play();
                sleep.transform.position = _buildingTile.Root.transform.position + GetTopOffset() + Camera.mainCamera.transform.forward * 2;
            }
        }
        else
        {
            if (sleep != null)
            {
                sleep.Stop();
                sleep.gameObject.SetActive(false);
            }
        }
    }

    public override float PosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosZ; }
    }
    protected override void UpgradeLevel(int nextLevel)
    {
        base.UpgradeLevel(nextLevel);
        
        // Each call adds one worker at RootPostion, bound to this shack, created hidden and
        // registered with WorkerManage.
        Worker tmp = SoldierFactory.CreateTroop(_role, RootPostion, 9) as Worker;
        tmp.SetWorkerShack(this);
        tmp.SetVisiable(false, false);
        WorkerManage.Instance.AddWorker(tmp);
    }
    public override Vector3 DoorPosition
    {
        get
        {
            // Half the building size to the right of the sprite: a size of 4 puts the door 2 units
            // along X.
            return animatedSprite.transform.position + new Vector3(_buildingSize / 2f, 0, 0);
        }
    }
    public BuildingWorkerShack(Role role,
                               TileMap tilemap,
                               Vector3 pos, 
                               int buildingType,
                               int buildSize,
                               int blockSize):
        base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }

    public override void LoadResource()
    {
        base.LoadResource ();
        // Turns the effect on each time resources load; in Attack mode playSleeping returns before
        // creating anything.
        playSleeping(true);
    }
}
