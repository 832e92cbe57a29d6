/*
 * Runs a mage skill that freezes one building. While active, it moves an internal position toward
 * the target at the Frost_fly bullet speed. FrostEnd plays the hit effects and, if the building
 * still stands, pauses a BuildingTower1's AI for the frost time plus equipment bonus. It then
 * removes the skill from the update manager.
 */
using Navigation;
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Type;
using AutoGenerate.Data;

class SkillFrost : SkillBase
{
    Vector3 myPos;

    BuildingBase destBuilding;

    public SkillFrost(HeroBase source, BuildingBase destBuilding)
        :base(source)
    {
        myPos = sourceHero.LogicPos;
        this.destBuilding = destBuilding;
    }

    public override void Update(float dt)
    {
        float speed = CharacterDefineData.Instance.Manager.BulletPropertyData.GetPropertyByKeyName(BulletName.Frost_fly).BulletSpeed;

        Vector3 dest = destBuilding.Position;
        // Z is held at its own value, so the position moves only in X and Y.
        dest.z = myPos.z;
        Vector3 delta = speed * dt * (dest - myPos).normalized;
        myPos = myPos + delta;
    }

    /// <summary>
    /// The hit effect, sound and frozen tint play even on a destroyed building; only the AI pause
    /// depends on it still standing.
    /// </summary>
    public void FrostEnd(BuildingBase target,Vector3 pos)
    {
	    destBuilding.PlayFx(BuildingBase.BuildingFxState.Frost_end, 0);

		AudioManager.Instance.PlayClip("sfx_mage_skill_1_hit", AudioManager.AudioType.sfx);

        destBuilding.PlayShaderEffect(BuildingBase.ShaderEffect.Frozen);

        if (!destBuilding.IsDestroyed())
        {
	        float frostTime = FrostTime;
	        // Each equipment item whose EquipAffectHeroSkill is Frost and that has a skill-plus
	        // list adds the Duration of its first entry; with FrostTime 3 and one entry of 2, the
	        // tower pauses for 5.
	        foreach (var info in sourceHero.EquipmentPackage.GetInfoList())
	        {
		        if (info.SkillPlusList != null)
		        {
			        foreach (EquipSkillPlus skillPlus in info.SkillPlusList)
			        {
				        if (info.EquipAffectHeroSkill == (int)HeroSkill.Frost)
				        {
					        frostTime += skillPlus.Duration;
					        break;
				        }
			        }
		        }
	        }

	        if (destBuilding is BuildingTower1)
	        {
		        ((BuildingTower1)destBuilding).PauseTowerAI(frostTime);
	        }
        }

        Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);
    }

    public int FrostTime
    { get { return CharacterDefineData.Instance.Manager.MageSkillFrostPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).FrostTime; } }
    public int CastDistance
    { get { return CharacterDefineData.Instance.Manager.MageSkillFrostPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).CastDistance; } }
}
