/*
 * Runs a swordsman skill that sends a straight energy wave from the hero toward a screen point.
 * DoExec, called from an animation frame callback, fixes the start and direction and starts the
 * particle effect. Each Update then moves a wave front forward. The swept rectangle behind that
 * front is tested against building footprints, and the nearest standing building it touches takes
 * damage, with a small splash around the front. The wave hits at most once. It keeps travelling
 * without effect until it has gone AttackDistance, when the skill removes itself and resets the
 * buildings' damage-range state.
 */
using System.Collections.Generic;
using Navigation;
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Data;
using AutoGenerate.Type;

class SkillEnergyWave : SkillBase
{
    readonly Vector3 _destPos;//screen
    protected  bool _bStart;

    Vector3 StartPos;
    Vector3 StartPosL;
    Vector3 StartPosR;
    Vector3 Direction;
    /// <summary>
    /// The initializer gives a width of two build cells, but the constructor always replaces it
    /// with Width from the hero-level config.
    /// </summary>
    readonly float HeadCheckWidthHalf = 2 * Level.Instance.gameScene.sceneMap.buildCellSize;

    Vector3 currentHeadPos;
    Vector3 headLPos;
    Vector3 headRPos;
    /// <summary>
    /// Set to true after the single hit; from then on the wave only keeps counting distance.
    /// </summary>
    BuildingBase initedCrossedBuilding = null;
    GameObject waveObj;
    ParticleSystem waveParticle;
    bool causedDamage = false;
    float currentLen = 0;

    bool hasStoped = false;
    readonly List<BuildingBase> buildingList = new List<BuildingBase>();

    public SkillEnergyWave(HeroBase source, Vector3 destPos)
        : base(source)
    {
        _destPos = destPos;
        HeadCheckWidthHalf = CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).Width;
    }

    public override void DoExecCallback(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip,
                                        tk2dSpriteAnimationFrame frame, int frameNum)
    {
        // Frame callbacks arrive from the sprite animator; nothing starts if the hero has died by
        // then.
        if (this == null)
        {
            return;
        }

        if (sourceHero.IsDead())
        {
            return;
        }

        DoExec();
    }

    public void DoExec()
    {
        _bStart = true;

        StartPos = sourceHero.screenPos;
        // The wave moves in a straight line along this unit direction. The start is nudged a tenth
        // of a build cell forward so the hero's own spot is not tested.
        Direction = (_destPos - StartPos).normalized;
        StartPos += Direction * 0.1f * Level.Instance.gameScene.sceneMap.buildCellSize;

        currentHeadPos = StartPos;
        // The two front corners lie HeadCheckWidthHalf to each side, rotated ±90° about the Y
        // axis, so the front is 2 × HeadCheckWidthHalf wide and perpendicular to Direction.
        headLPos = currentHeadPos + Quaternion.Euler(0, 90, 0) * Direction * HeadCheckWidthHalf;
        headRPos = currentHeadPos + Quaternion.Euler(0, -90, 0) * Direction * HeadCheckWidthHalf;
        // The start corners stay fixed while the head corners move, and together they outline the
        // swept rectangle.
        StartPosL = headLPos;
        StartPosR = headRPos;

        FxPair pair;
        FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.Energywave, out pair);
        waveObj = pair.effect;
        waveParticle = pair.ps as ParticleSystem;
        // The effect sits one unit up and ten units back toward the camera, so it draws in front
        // of buildings.
        waveObj.transform.position = currentHeadPos + new Vector3(0, 1, 0) - Camera.mainCamera.transform.forward * 10;
        waveParticle.Clear(true);
        waveParticle.Play(true);

		AudioManager.Instance.PlayClip("vfx_swordman_cast_energywave", AudioManager.AudioType.vfx);
    }

    public int Damage
    { get { return CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).Damage; } }

    public int AttackDistance
    { get { return CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).AttackDistance; } }

    public int WaveSpeed
    { get { return CharacterDefineData.Instance.Manager.SwordmanSkillEnergyWavePropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).WaveSpeed; } }

    BuildingBase getCrossedBuilding()
    {
        // The nearest building is tracked by squared distance from StartPos; -1 marks that none
        // has been found yet.
        BuildingBase _minPointCatchb = null;
        float _minPointCatchD = -1;
        foreach (var building in buildingList)
        {
            // A building is crossed if the start lies inside its block footprint, or any side or
            // the front of the swept rectangle cuts it. Destroyed or level-0 buildings are skipped
            // even when crossed.
            if (building.GetBlockPoly().IsInPoly(StartPos) ||
                building.GetBlockPoly().IsIntersectWithSegment(StartPosL, headLPos) ||
                building.GetBlockPoly().IsIntersectWithSegment(StartPosR, headRPos) ||
                building.GetBlockPoly().IsIntersectWithSegment(headLPos, headRPos)
                )
            {
                if (building.IsDestroyedOrLevel0())
                {
                    continue;
                }
                float d = (building.Position - StartPos).sqrMagnitude;
                if (_minPointCatchD < 0 || _minPointCatchD > d)
                {
                    _minPointCatchD = d;
                    _minPointCatchb = building;
                }
            }
        }

        return _minPointCatchb;
    }

    public override void Update(float dt)
    {
        // Before DoExec, Update does nothing, so the wave cannot move or hit before the animation
        // frame fires.
        if (!_bStart)
            return;

        // Distance moved this frame; a WaveSpeed of 20 with dt 0.05 moves the front and both
        // corners 1 unit.
        float DeltaLen = WaveSpeed*dt;
        Vector3 delt = DeltaLen * Direction;
        currentHeadPos = currentHeadPos + delt;
        headLPos = headLPos + delt;
        headRPos = headRPos + delt;
        currentLen += DeltaLen;

        float singleDamage = Damage;
        // Damage is multiplied by (1 + Damage) for each equipment item with an EnergyWave
        // skill-plus entry, once per item; for example, 50 with one item at 0.5 gives 75.
        foreach (var info in sourceHero.EquipmentPackage.GetInfoList())
        {
            if (info.SkillPlusList != null)
            {
                foreach (EquipSkillPlus skillPlus in info.SkillPlusList)
                {
                    if (skillPlus.EquipAffectHeroSkill == HeroSkill.EnergyWave)
                    {
                        singleDamage *= (1 + info.Damage);
                        break;
                    }
                }
            }
        }

        if (!causedDamage)
        {
            waveObj.transform.position = currentHeadPos + new Vector3(0, 1, 0) - Camera.mainCamera.transform.forward * 10;
            buildingList.Clear();
            Level.Instance.DefendRole.GetAllBuilding(buildingList);

            BuildingBase crossb = null;
            {
                crossb = getCrossedBuilding();
            }


            if (crossb != null)
            {
                crossb.TakeDamage(singleDamage, sourceHero);
                AudioManager.Instance.PlayClip("sfx_swordman_skill_1_hit",AudioManager.AudioType.sfx);
                crossb.PlayFx(BuildingBase.BuildingFxState.Energywave_end, waveObj.transform.position);
                CameraShakeManager.Instance.playShake(CameraShakeManager.ShakeLevel.weak, 0.5f, 5);
                causedDamage = true;

                // The splash square reaches one unit from the head in X and Z; every other
                // building whose footprint meets it takes the same damage.
                Vector3 squareMinPos = currentHeadPos + new Vector3(-1, 0, 1);
                Vector3 squareMaxPos = currentHeadPos + new Vector3(1, 0, -1);
                foreach (var building in buildingList)
                {
                    if (building == crossb)
                    {
                        continue;
                    }
                    if (!building.GetBlockPoly().IsIntersectField(squareMinPos, squareMaxPos))
                    {
                        continue;
                    }
                    building.TakeDamage(singleDamage, sourceHero);
                }

                // Stopping the particles does not remove the skill; it stays in the update manager
                // until the distance check below.
                stop();
            }
        }

        // Removal is based only on distance travelled, so after a hit the skill stays live,
        // invisibly, until AttackDistance is reached.
        if (currentLen >= AttackDistance)
        {
            stop();
            Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);
            sourceHero.getRangeMagic().Hide();
            Level.Instance.DefendRole.GetAllBuilding(buildingList);
            foreach (var building in buildingList)
            {
                if (building.IsDestroyedOrLevel0())
                {
                    continue;
                }
                building.ProcessInDamageRange(false);
            }
        }
    }

    void stop()
    {
        // Can be called from both the hit path and the distance path; the flag stops the particles
        // from being stopped twice.
        if (hasStoped)
        {
            return;
        }

        hasStoped = true;

        waveParticle.Stop(true);
    }


    /// <summary>
    /// Draws the outline of the swept rectangle in the editor for debugging.
    /// </summary>
    public override void OnGizmos()
    {
        Gizmos.color = Color.red;

        Gizmos.DrawLine(StartPosL, headLPos);
        Gizmos.DrawLine(StartPosR, headRPos);
        Gizmos.DrawLine(headLPos, headRPos);
    }
}
