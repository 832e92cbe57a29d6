/*
 * Runs a swordsman skill that aims all dropped troops and the hero at one target building and
 * gives each soldier a health buff. Only one command is live at a time: the constructor removes
 * any other instance from the skill update manager. DoExec sends a flying bullet to the building.
 * ForceAttack then retargets the living soldiers (or one soldier) and the hero, and ends the skill
 * when the target is gone or no soldier is left alive. Every end path goes through OnExecuteEnd
 * and End, which remove buffs and clear the in-command flags. Update only watches for the hero's
 * death.
 */
using System.Collections.Generic;
using Navigation;
using UnityEngine;
using AutoGenerate;
using System;
using AutoGenerate.Data;
using AutoGenerate.Type;

class SkillCommand : SkillBase
{
    Bullet _command_bullet;
    BuildingBase _destBuild;
    /// <summary>
    /// _bRun is true between DoExec and End; _nowControlHero decides whether ForceAttack may also
    /// give orders to the hero.
    /// </summary>
    bool _bRun; bool _nowControlHero = true;

    float restTime = 0.5f;
    public SkillCommand(HeroBase source, BuildingBase destBuilding)
        : base(source)
    {
        // Other SkillCommand instances are removed before this one is added, so soldiers never
        // receive conflicting orders from two commands.
        foreach (SkillBase skill in Level.Instance.unitManager.skillUpdateManager.GetList())
        {
            if (skill is SkillCommand && skill != this)
            {
                Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(skill);
            }
        }

        // Flags the buildings this skill may target, so the player can pick a target again.
        sourceHero.markCanBeSelectedBuildings((int)SkillSelType.Skill_sword_command);
        setDestBuild(destBuilding);
    }

    public bool NowControlHero
    {
        get { return _nowControlHero; }
        // Setting this to false also drops the hero's IsInCommand flag, so the hero's own
        // controller takes back control; setting it to true does not set the flag.
        set
        {
            _nowControlHero = value;
            if (!_nowControlHero)
            {
                sourceHero.IsInCommand = false;
            }
        }
    }

    /// <summary>
    /// Starts the command: plays the cast effect and sound, then fires the command bullet from
    /// above the hero to above the target's root.
    /// </summary>
    public void DoExec()
    {
        _bRun = true;
        NowControlHero = true;
        sourceHero.PlayPreLoadFx(FxPool.PreLoadFxName.Command_start, 2, null);

		AudioManager.Instance.PlayClip("vfx_swordman_cast_command", AudioManager.AudioType.vfx);

        // If a Command_fly bullet already exists for the role it is reused, otherwise one is
        // created; either way its endpoints are set again on the next line.
        _command_bullet = sourceHero.Role.GetExistBullet((int)AutoGenerate.Type.BulletName.Command_fly) ??
                          sourceHero.Role.CreateBullet(sourceHero.Position + sourceHero.GetTopOffset2(), _destBuild.RootPostion + sourceHero.GetTopOffset2(),
                                                       (int)AutoGenerate.Type.BulletName.Command_fly);

        _command_bullet.SetStartEndPos(sourceHero.Position + sourceHero.GetTopOffset2(), _destBuild.RootPostion + sourceHero.GetTopOffset2());
        // CommandEnd is called when the bullet arrives.
        _command_bullet.FireTarget(CommandEnd);
    }

    /// <summary>
    /// Clears the command flags on the hero and on every dropped soldier, living or dead; buffs are
    /// removed separately in OnExecuteEnd.
    /// </summary>
    public void End()
    {
        _bRun = false;

        List<Soldier> list = Level.Instance.AttackRole.Troops.dropedSoldiers;
        foreach (var soldier in list)
        {
            soldier.IsInCommand = false;
        }

        sourceHero.IsInCommand = false;
    }

    public bool IsRun() { return _bRun; }

    void CommandEnd(BuildingBase target, Vector3 pos)
    {
        // The arrival effect plays only if the target is still standing when the bullet lands.
        if (_destBuild != null && !_destBuild.IsDestroyedOrLevel0())
        {
            
            _destBuild.PlayFx(BuildingBase.BuildingFxState.Command_end, 0);
        }
    }

    void setDestBuild(BuildingBase building)
    {
        _destBuild = building;

        if (_destBuild != null)
        {
            // Hides the attack-target hint on the chosen building.
            _destBuild.ShowAttackTargetHint(false);
        }
    }

    public int CastDistance
    { get { return CharacterDefineData.Instance.Manager.SwordmanSkillCommandPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).CastDistance; } }

    public float AddTroopHP
    { get { return CharacterDefineData.Instance.Manager.SwordmanSkillCommandPropertyData.GetPropertyByKeyName(sourceHero.HeroLevel).AddTroopHP; } }

    public override void Update(float dt)
    {
        // The hero's death is the only thing Update checks; every other end comes through
        // ForceAttack.
        if (sourceHero != null && sourceHero.IsDead())
        {
            Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);
            this.OnExecuteEnd();
            return;
        }
    }

    /// <summary>
    /// Shared teardown: removes skill buffs from all dropped soldiers, stops the swordsman's
    /// target-building effect, clears cached attack targets for all units and then calls End. The
    /// cast requires sourceHero to be a HeroSwordman.
    /// </summary>
    private void OnExecuteEnd()
    {
        List<Soldier> list = Level.Instance.AttackRole.Troops.dropedSoldiers;
        foreach (Soldier soldier in list)
        {            
            soldier.RemoveBuffBySkill();            
        }
        (sourceHero as HeroSwordman).StopDestBuildingPs();
        Unit.ClearAttackTargetCatches(true);
        this.End();
    }

    /// <summary>
    /// With no argument, orders every dropped soldier and the hero. With one soldier, orders only
    /// that soldier and never ends the skill.
    /// </summary>
    public void ForceAttack(Soldier forceSoldier = null)
    {
        if (forceSoldier == null)
        {
            List<Soldier> list = Level.Instance.AttackRole.Troops.dropedSoldiers;
            // The skill ends at once if it has no target, the target is destroyed or level 0, or
            // no soldiers have been dropped.
            if (_destBuild == null || _destBuild.IsDestroyedOrLevel0() || list.Count == 0)
            {
                Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);
                OnExecuteEnd();
                return;
            }

            int liveC = 0;      // 活着的兵的数量
            foreach (Soldier soldier in list)
            {
                if (soldier.IsDead())
                {
                    continue;
                }

                liveC++;                

                // Soldiers already attacking the target keep their order and only get the buff.
                if (soldier.soldierController.IsAttackingTarget(_destBuild))
                {
                    soldier.AddBuffBySkill(AddTroopHP);
                    continue;
                }
                BuildingBase newTarget;
                // CanAttack passes back the building the soldier should actually attack for this
                // target within its range; the order is reissued only if the soldier is not
                // already attacking that building, which avoids restarting an attack in progress.
                soldier.CanAttack(_destBuild, soldier.Range, out newTarget);

                if (!soldier.soldierController.IsAttackingTarget(newTarget))
                {
                    soldier.soldierController.SetAttackBuildingTarget(newTarget);
                    soldier.IsInCommand = true;
                    soldier.controller.Command((int)Command_Type.ATTACK);
                }
                soldier.AddBuffBySkill(AddTroopHP);

            }

            //sourceHero强制让目标脚下重生 否则HeroControl的攻击逻辑会自己去摸别的目标脚下
            if (NowControlHero && !sourceHero.controllerHero.IsAttackingTarget(_destBuild))
            {
                BuildingBase newTarget;
                sourceHero.CanAttack(_destBuild, sourceHero.AttackRange, out newTarget);
                if (!sourceHero.controllerHero.IsAttackingTarget(newTarget))
                {
                    sourceHero.IsInCommand = true;
                    sourceHero.controllerHero.CurrentCommandParm.destBuilding = newTarget;
                    sourceHero.controllerHero.Command((int)Command_Type.HERO_ATTACK_SKILL_COMMAND);
                }
            }


            // If every dropped soldier is dead, the skill ends. Target selection is marked again
            // when the command selection mode is still on and the hero has charges left.
            if (liveC == 0)
            {
                Level.Instance.unitManager.skillUpdateManager.removeInupdateManager(this);
                OnExecuteEnd();

                if (Level.Instance.unitManager.skillUpdateManager.IsSelectOn(UnitManager.SelType.HeroSkill, (int)SkillSelType.Skill_sword_command) && sourceHero.GetSkillAvailableCount((int)HeroSkill.Command) > 0)
                {
                    sourceHero.markCanBeSelectedBuildings((int)SkillSelType.Skill_sword_command);
                }
            }
        }
        else//如果指定了部队 就只效果兵
        {
            if (forceSoldier.IsDead())
            {
                return;
            }

            // Same targeting steps as the loop above, but for one soldier and without the end
            // checks.
            if (forceSoldier.soldierController.IsAttackingTarget(_destBuild))
            {
                forceSoldier.AddBuffBySkill(AddTroopHP);
                return;
            }
            BuildingBase newTarget;
            forceSoldier.CanAttack(_destBuild, forceSoldier.Range, out newTarget);

            if (!forceSoldier.soldierController.IsAttackingTarget(newTarget))
            {
                forceSoldier.soldierController.SetAttackBuildingTarget(newTarget);
                forceSoldier.IsInCommand = true;
                forceSoldier.controller.Command((int)Command_Type.ATTACK);
            }
            forceSoldier.AddBuffBySkill(AddTroopHP);
        }
    }

    /// <summary>
    /// Before ordering the attack, a destroyed target while selection is active and charges remain
    /// re-marks the selectable buildings. If none can be marked, selection falls back to hero mode.
    /// </summary>
    void execute()
    {
        if (_destBuild != null && _destBuild.IsDestroyedOrLevel0() && Level.Instance.unitManager.skillUpdateManager.IsSelectOn(UnitManager.SelType.HeroSkill, (int)SkillSelType.Skill_sword_command) && sourceHero.GetSkillAvailableCount((int)HeroSkill.Command) > 0)
        {
            if (!sourceHero.markCanBeSelectedBuildings((int)SkillSelType.Skill_sword_command))
            {
                Level.Instance.unitManager.SetSelType(UnitManager.SelType.Hero, 0);
            }
        }

        ForceAttack();
    }
}
