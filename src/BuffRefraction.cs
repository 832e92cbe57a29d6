/*
 * Sets up a refraction shield buff on a hero: the damage-per-attack multiplier and the shield
 * count come from the level-keyed refraction property table, and the shield count is raised by an
 * equipment bonus aimed at the Refraction skill. The constructor starts the hero's refraction with
 * that count. A refresh resets the duration and pushes a recomputed count. Removal hides the
 * effect object, plays the end effect and sound, and stops refraction after the base removal.
 */
using AutoGenerate;
using AutoGenerate.Data;
using AutoGenerate.Type;
using Navigation;
using UnityEngine;

class BuffRefraction : BuffBase
{
    GameObject effect;
    HeroBase hero;
    protected bool haveObjEffect = true;
    public BuffRefraction(HeroBase hero, float lastTime, GameObject o)
        : base(hero, lastTime)
    {
        this.DamagePerAttackMulti = (CharacterDefineData.Instance.Manager).NinjaSkillRefractionPropertyData.GetPropertyByKeyName(hero.HeroLevel).AddDps;
        int normalValue = 0;
        // All equipment is scanned, but the break only leaves the inner loop. When several items
        // carry a Refraction bonus, the value from the last such item is kept rather than their
        // sum.
        foreach (var outMember in hero.EquipmentPackage.GetInfoList())
        {
            if (outMember.SkillPlusList != null)
            {
                foreach (var outMember2 in outMember.SkillPlusList)
                {
                    if (outMember2.EquipAffectHeroSkill == HeroSkill.Refraction)
                    {
                        normalValue = outMember2.Amount;
                        break;
                    }
                }
            }
        }
        this.ShieldNumber = (CharacterDefineData.Instance.Manager).NinjaSkillRefractionPropertyData.GetPropertyByKeyName(hero.HeroLevel).ShieldNumber + normalValue;
        this.effect = o;
        this.hero = hero;
        hero.StartRefraction(ShieldNumber);
    }

    public override void onRemove()
    {
        if (effect != null)
        {
            effect.SetActiveRecursively(false);
        }
        hero.PlayPreLoadFx(FxPool.PreLoadFxName.Refraction_end);
        AudioManager.Instance.PlayClip("sfx_ninja_skill_2_end");
        base.onRemove();
        father.StopRefraction();
    }

    public override void OnRefesh()
    {
        // Restarts the timer at the full duration and recomputes the count from current equipment
        // before sending it to the hero.
        this.refeshLastTime(this.totalLastTime);
        int normalValue = 0;
        foreach (var outMember in hero.EquipmentPackage.GetInfoList())
        {
            if (outMember.SkillPlusList != null)
            {
                foreach (var outMember2 in outMember.SkillPlusList)
                {
                    if (outMember2.EquipAffectHeroSkill == HeroSkill.Refraction)
                    {
                        normalValue = outMember2.Amount;
                        break;
                    }
                }
            }
        }
        this.ShieldNumber = (CharacterDefineData.Instance.Manager).NinjaSkillRefractionPropertyData.GetPropertyByKeyName(hero.HeroLevel).ShieldNumber + normalValue;
        hero.SetRefractionNumber(ShieldNumber);
    }
}
