using AutoGenerate;
using Navigation;
using UnityEngine;

/// <summary>
/// Runs a ninja skill that exposes the refraction values for the hero's level through its
/// properties; Update removes the skill from the update manager on its first call, so it takes part
/// in a single frame only.
/// </summary>
class SkillRefaction : SkillBase
{
    private float curretnTime;

    public SkillRefaction(HeroBase source) : base(source)
    {
    }

    public override void Update(float dt)
    {
        Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);
    }

    public float AddDps
    {
        get { return CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).AddDps;
        }
    }

    public float LastTime
    {
        get { return CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).LastTime;}
    }

    public float ShieldNumber
    {
        get { return CharacterDefineData.Instance.Manager.NinjaSkillRefractionPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).ShieldNumber;}
    }
}
