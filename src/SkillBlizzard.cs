/*
 * Runs a mage's area-of-effect skill that hits every defending building near a chosen screen point
 * once per wave until the wave count is reached. The constructor loads the interval for the hero's
 * level, places the effects and tints the buildings in range. Update, driven each frame by the
 * skill update manager, counts time up to that interval and then fires a wave. Each wave reapplies
 * equipment bonuses to the damage and the wave count. When the count is reached, the skill takes
 * itself out of the update manager and clears the building tints.
 */
using System.Collections.Generic;
using Navigation;
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Data;
using AutoGenerate.Type;

class SkillBlizzard : SkillBase
{
    /// <summary>
    /// Seconds between waves; the 1.26 default is replaced in the constructor by TimeInterval for
    /// the hero's level.
    /// </summary>
    float attackTimeDiffer = 1.26f;
    float aliveTime = 0;
    Vector3 myPos;
    Vector3 destPoint;
    int currentWave = 0;
    /// <summary>
    /// Extra waves from equipment, saved as the difference from the base wave count so frames that
    /// fire no wave can still use it.
    /// </summary>
    int bonusWave = 0;
    HeroBase sourceHero;
    /// <summary>
    /// Reused scratch list filled by GetAllBuilding; Update clears it before each wave's refill.
    /// </summary>
    List<BuildingBase> buildingList = new List<BuildingBase>();
    public SkillBlizzard(HeroBase source,Vector3 destScreenPoint):base(source)
    {
        sourceHero = source;
		// Config rows are looked up by hero level, so a level change between casts changes timing,
		// radius, damage and wave count.
		attackTimeDiffer = CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).TimeInterval;
        myPos = sourceHero.screenPos;
        destPoint = destScreenPoint;
        // The hero's position assigned just above is overwritten, so the storm is centred on the
        // target screen point.
        myPos = destScreenPoint;
        DebugLog.Log("use blz at " + myPos);
        // Effects are placed at myPos, so this call must come after myPos is set.
        addFx();
        sourceHero.getRangeBlizzard().Hide();
        Level.Instance.DefendRole.GetAllBuilding(buildingList);
        foreach (var building in buildingList)
        {
            if (building.IsDestroyedOrLevel0())
            {
                continue;
            }
            // Building radius is half the width of the footprint's bottom edge; for example,
            // BottomLeft.x 2 and BottomRight.x 6 give a radius of 2.
            float buildingRadius = Mathf.Abs(building.GetBuildPoly().BottomLeft.x - building.GetBuildPoly().BottomRight.x) / 2;
            // A building counts as in range when its centre is within buildingRadius +
            // AttackRadius in 2D; with radius 2 and AttackRadius 3 that is 5 units. Update uses
            // the same test, so the tint matches the buildings that take damage.
            if (NavGeometry.NearEnoughWith2D(myPos, building.Position, buildingRadius + AttackRadius))
            {
                building.PlayShaderEffect(BuildingBase.ShaderEffect.Blizzard);
            }
            else
            {
                building.PlayShaderEffectEnd(BuildingBase.ShaderEffect.Blizzard);
            }
        }
        // Starting the timer at the interval lets the first wave fire on the first Update that has
        // a positive dt, rather than one interval after the cast.
        aliveTime = attackTimeDiffer;
    }

    void addFx()
    {
        // Two effects come from the pool: the falling storm one unit above the point, and a ground
        // layer pushed ten units along the camera's forward axis.
        FxPair temp;
        FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.Blizzard, out temp);
        GameObject go = temp.effect;
        go.transform.position = myPos + new Vector3(0, 1, 0);

        FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.Blizzard_ground, out temp);
        go = temp.effect;
        go.transform.position = myPos + new Vector3(0, 1, 0) + Camera.mainCamera.transform.forward * 10;
    }

    /// <summary>
    /// Each of these properties does a fresh config lookup on every read, keyed by the hero's
    /// current level.
    /// </summary>
    public float AttackRadius
    { get { return CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).AttackRadius; } }

    public float CastDistance
    { get { return CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).CastDistance; } }

    public int DamagePerWave
    { get { return CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).DamagePerWave; } }

    public int Wave
    { get { return CharacterDefineData.Instance.Manager.MageSkillBlizzardPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).WaveNumber; } }

    public override void Update(float dt)
    {
        aliveTime += dt;
        // Read every frame, but equipment bonuses are added only on frames where a wave fires. On
        // the other frames the end check reuses the bonus found on the last firing frame.
        int waveNum = Wave + bonusWave;       
        if (aliveTime > attackTimeDiffer)
        {
            // The counter rises before the end check below, so the final wave's damage lands on
            // the same frame the skill ends.
            currentWave++;
            AudioManager.Instance.PlayClip("sfx_mage_skill_2_fall", AudioManager.AudioType.sfx);
            CameraShakeManager.Instance.playShake(CameraShakeManager.ShakeLevel.weak, 0.2f, 5);
            buildingList.Clear();
            Level.Instance.DefendRole.GetAllBuilding(buildingList);

            float singleDamage = DamagePerWave;
            waveNum = Wave;
            // Each equipment item contributes through at most one matching skill-plus entry,
            // because of the break. With DamagePerWave 100 and two Blizzard items at Damage 0.2,
            // the damage is 100 × 1.2 × 1.2 = 144; entries with Amount 1 and 2 add three waves.
            foreach (EquipmentInfo info in sourceHero.EquipmentPackage.GetInfoList())
            {
                if (info.SkillPlusList != null)
                {
                    foreach (EquipSkillPlus skillPlus in info.SkillPlusList)
                    {
                        if (skillPlus.EquipAffectHeroSkill == HeroSkill.Blizzard)
                        {
                            singleDamage *= (1 + info.Damage);
                            waveNum += skillPlus.Amount;
                            break;
                        }
                    }
                }
            }
            bonusWave = waveNum - Wave;

            foreach (var building in buildingList)
            {
                Vector3 bPos = building.Position;
                float buildingRadius = Mathf.Abs(building.GetBuildPoly().BottomLeft.x - building.GetBuildPoly().BottomRight.x) / 2;
                if (NavGeometry.NearEnoughWith2D(myPos, building.Position, buildingRadius + AttackRadius))
                {
                    building.TakeDamage(singleDamage, sourceHero);
                }
            }
            
            aliveTime = 0;
        }
        // The end test is an exact equality, so the skill ends on the frame whose wave makes
        // currentWave reach Wave plus the equipment bonus.
        if (currentWave == waveNum)
        {
            Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);
            // GetAllBuilding is called here without a Clear first, so the list holds this wave's
            // buildings plus whatever this call adds; ending the tint on a building more than once
            // goes through the same call again.
            Level.Instance.DefendRole.GetAllBuilding(buildingList);
            foreach (var building in buildingList)
            {
                if (building.IsDestroyedOrLevel0())
                {
                    continue;
                }
                // Destroyed or level-0 buildings are skipped for the damage-range flag but still
                // get the tint ended in the loop below.
                building.ProcessInDamageRange(false);
            }
            foreach (var building in buildingList)
                building.PlayShaderEffectEnd(BuildingBase.ShaderEffect.Blizzard);
        }
        
    }

}
