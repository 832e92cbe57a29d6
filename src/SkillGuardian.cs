/*
 * Runs a priest skill that makes the priest and nearby dropped soldiers immune to damage for a
 * fixed time. Duration and radius come from the hero-level config plus the first equipment item
 * that targets Guardian. Update keeps the priest's flag set and refreshes each soldier in range
 * for 0.1 s every frame. Once the time runs out it clears the flag and removes itself.
 * OnDeactiveEffect and OnReAectiveEffect hide and replay the effect for the time that remains.
 */
using System.Collections.Generic;
using Navigation;
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Data;
using AutoGenerate.Type;

class SkillGuardian : SkillBase
{
    public SkillGuardian(HeroBase source)
        : base(source)
    {
        sourceHero.PlayPreLoadFx(FxPool.PreLoadFxName.Gaurdian_start, 0, null);

        sourceHero.getRangeViewer2nd().Show();
        sourceHero.getRangeViewer2nd().SetNearRange(0);
        // The range ring shows the base radius here; Update widens it to the equipment-boosted
        // radius on its first call.
        sourceHero.getRangeViewer2nd().SetFarRange(CuringRadius);

        // The end effect follows the hero's sprite, lasts the total duration and is sized at three
        // times the total range.
        sourceHero.PlayPreLoadFx(FxPool.PreLoadFxName.Gaurdian_end, 3, sourceHero.animatedSprite.transform,
                                 getTotalLastTime(), getTotalRange() * 3);
    }

    float aliveTime = 0;
    public bool IsEnd;

    public float GetAliveTime()
    {
        return aliveTime;
    }

    public void OnReAectiveEffect()
    {
        // Nothing is shown again once the full duration has passed.
        if (getTotalLastTime() - aliveTime <= 0)
            return;

        sourceHero.getRangeViewer2nd().Show();
        sourceHero.getRangeViewer2nd().SetNearRange(0);
        sourceHero.getRangeViewer2nd().SetFarRange(CuringRadius);

        sourceHero.PlayPreLoadFx(FxPool.PreLoadFxName.Gaurdian_end,3, sourceHero.animatedSprite.transform,
                                 getTotalLastTime() -  aliveTime, getTotalRange() * 3);
    }

    public void OnDeactiveEffect()
    {
        sourceHero.ClearPreLoadFx(FxPool.PreLoadFxName.Gaurdian_end);
    }
    
    float getTotalLastTime()
    {
        // Only the first equipment item aimed at Guardian counts, because of the break; with
        // LastTime 8 and Duration 2 the skill lasts 10 seconds.
        float LastTimePriest = LastTime;
        foreach (var info in sourceHero.EquipmentPackage.GetInfoList())
        {
            if (info.EquipAffectHeroSkill == (int)HeroSkill.Guardian)
            {
                LastTimePriest += info.Duration;
                break;
            }
        }
        return LastTimePriest;
    }

    float getTotalRange()
    {
        float 
        totalRange = CuringRadius;
        foreach (var info in sourceHero.EquipmentPackage.GetInfoList())
        {
            if (info.EquipAffectHeroSkill == (int)HeroSkill.Guardian)
            {
                totalRange += info.CastDistance;
                break;
            }
        }
        return totalRange;
    }
    public override void Update(float dt)
    {
        aliveTime += dt;        
        var totalRange = getTotalRange();
        var LastTimePriest = getTotalLastTime();

        // Uses a strict greater-than, so a frame where aliveTime exactly equals the duration still
        // protects the priest.
        if (aliveTime > LastTimePriest)
        {
            sourceHero.getRangeViewer2nd().Hide();
            Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);

            // The priest's flag is cleared here and set every other frame. The casts assume the
            // hero is a HeroPriest and throw InvalidCastException otherwise.
            if ((HeroPriest)sourceHero != null)
            {
                ((HeroPriest)sourceHero).notTakeDamage = false;
            }

            IsEnd = true;
        }
        else
        {
            ((HeroPriest)sourceHero).notTakeDamage = true;
        }



        if (Level.Instance == null || Level.Instance.AttackRole == null || Level.Instance.AttackRole.Troops == null)
        {
            return;
        }
        List<Soldier> list = Level.Instance.AttackRole.Troops.dropedSoldiers;

        sourceHero.getRangeViewer2nd().SetFarRange(totalRange);
        foreach (var soldier in list)
        {
            Vector3 spos = soldier.Position;
            if (NavGeometry.NearEnoughWith2D(sourceHero.screenPos, spos, totalRange))
            {
                // Each refresh lasts only 0.1 s, so a soldier who leaves the radius loses
                // protection within that time.
                soldier.soldierController.RefeshNotTakeDamageTime(0.1f);
            }
        }
    }

    /// <summary>
    /// Performs the same teardown as the expiry branch of Update.
    /// </summary>
    private void Destory()
    {
        sourceHero.getRangeViewer2nd().Hide();
        Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);

        if((HeroPriest)sourceHero!=null)
        {
            ((HeroPriest)sourceHero).notTakeDamage = false;
        }

        IsEnd = true;
    }

    public int CuringRadius
    { get { return CharacterDefineData.Instance.Manager.PriestSkillGuardianPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).GuardianRadius; } }
    public int LastTime
    { get { return CharacterDefineData.Instance.Manager.PriestSkillGuardianPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).LastTime; } }
}
