/*
 * Drives a thrown bullet through two states. It stays idle until the FireTarget command switches
 * it to the throw behaviour, and once that behaviour stops running it moves to Explosion. Entering
 * Explosion ends the bullet and, for bullets fired by a tower, applies damage and tower-specific
 * effects to the bullet's targets. In the Explosion state each later Update hides the bullet once
 * it is no longer alive. Pauses and tints on targets go through SetPauseAITime and SetColorTime on
 * their controllers.
 */
using Navigation;
using System;
using UnityEngine;
using AutoGenerate;
using AutoGenerate.Data;
using Object = UnityEngine.Object;
using AutoGenerate.Type;

class ControllerBullet : ControllerBase
{
    private Bullet _bullet;
    private Vector3 _targetPos;
    /// <summary>
    /// Starts at the default 0, which is neither state, so the DoNextBehavior calls from Update do
    /// nothing until FireTarget arrives.
    /// </summary>
    private StateType _state;

    public enum CommandType
    {
        FireTarget = 1,
    }

    private enum StateType
    {
        Throw = 1,
        Explosion = 2
    }

    public ControllerBullet(UnitObj unitObj, Vector3 targetPos)
        : base(unitObj)
    {
        _bullet = unitObj.unit as Bullet;
        AddBehavior(new BehaviorThrow(lr));
        _targetPos = targetPos;
    }

    public override void Command(int type)
    {
        // Any value other than FireTarget throws. FireTarget only starts the throw if the
        // BehaviorThrow added in the constructor is found.
        CommandType commandType = (CommandType)type;
        switch (commandType)
        {
            case CommandType.FireTarget:
                var behaviorThrow = GetBehavior(typeof(BehaviorThrow)) as BehaviorThrow;
                if (behaviorThrow != null)
                {
                    GotoState(StateType.Throw);
                }
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }

    }

    public override void Update(float dt)
    {
        if (_runBehavior != null)
        {
            _runBehavior.Run(dt);
            // Once the running behaviour reports it has finished, the state advances. With no
            // behaviour, DoNextBehavior is tried every frame.
            if (!_runBehavior.IsRun())
            {
                DoNextBehavior();
            }
        }
        else
        {
            DoNextBehavior();
        }
    }

    public override void DoNextBehavior()
    {
        if (_state == StateType.Throw)
        {
            GotoState(StateType.Explosion);
        }
        else if (_state == StateType.Explosion)
        {
            if (!_bullet.IsAlive)
            {
                _bullet.SetVisiable(false,false);
            }

        }
    }

    private void GotoState(StateType st)
    {

        switch (st)
        {
            case StateType.Throw:
                var behaviorThrow = GetBehavior(typeof(BehaviorThrow)) as BehaviorThrow;
                _runBehavior = behaviorThrow;
                break;
            case StateType.Explosion:
                // Clearing the behaviour means Update keeps calling DoNextBehavior from now on,
                // which lets the Explosion branch hide the bullet after it dies.
                _runBehavior = null;
                _bullet.CallBulletEnd();
                TowerBullet();
                break;
            default:
                throw new ArgumentOutOfRangeException("st");
        }
        if (_runBehavior != null)
        {
            _runBehavior.ExecuteBegin();
        }
        // The state is set after the begin call, so the next DoNextBehavior sees the state just
        // entered.
        _state = st;
    }

    public Vector3 TargetPos
    {
        get { return _targetPos; }
        set { _targetPos = value; }
    }

    private void TowerBullet()
    {
        // Only bullets fired by a tower do anything here; a null firer or any other firer type is
        // skipped.
        if (_bullet.FirerUnit != null)
        {
            switch (_bullet.FirerUnit.GetUnitType)
            {
                case Unit.UnitType.Tower:
                    BuildingTowerUnit building = _bullet.FirerUnit as BuildingTowerUnit;
                    // Tower6 shakes the camera once per explosion, before any target is checked,
                    // even when there are no targets.
                    if (building.GetTowerType == BuildingType.Tower6)
                    {
                        Level.Instance.CameraShake.Shake();
                    }
                    // Each target that is still active and alive takes the bullet's damage.
                    // Effects follow only when TakeDamage returns more than zero, so a hit that
                    // deals nothing applies no knockback or pause.
                    if (_bullet.UnitTargets != null && _bullet.UnitTargets.Count > 0)
                    {
                        foreach (var unit in _bullet.UnitTargets)
                        {
                            //判断一下这个单位现在的状态
                            if (!unit.GetIsActive() || unit.IsDead())
                            {
                                continue;
                            }


                            float injure = unit.TakeDamage(_bullet.BulletDamagePerAttack);
                            if (injure > 0)
                            {
                                switch (building.GetTowerType)
                                {
                                    // Tower2 uses each target's own knockback distance and pause
                                    // time, and skips either one when it is zero.
                                    case BuildingType.Tower2:
                                        //击退
                                        if (unit.GetUnitType == Unit.UnitType.Hero)
                                        {
                                            HeroBase hero = unit as HeroBase;
                                            if (hero.BeatBackRemove != 0)
                                            {
                                                // The landing position is passed, but
                                                // SetBeatBackUnit takes its direction from the
                                                // firer's position, so the push is away from the
                                                // tower.
                                                hero.controllerHero.SetBeatBackUnit(_bullet.LandingPos,
                                                    _bullet.FirerUnit.Position, hero.BeatBackRemove, -0.1f);
                                            }
                                            if (hero.BeatBackPauseTime != 0f)
                                            {
                                                hero.controllerHero.SetPauseAITime(hero.BeatBackPauseTime);
                                            }
                                        }
                                        else if (unit.GetUnitType == Unit.UnitType.Soldier)
                                        {
                                            Soldier soldier = unit as Soldier;
                                            if (soldier.BeatBackRemove != 0)
                                            {
                                                soldier.soldierController.SetBeatBackUnit(_bullet.LandingPos,
                                                    _bullet.FirerUnit.Position, soldier.BeatBackRemove, -0.1f);
                                            }
                                            if (soldier.BeatBackPauseTime != 0f)
                                            {
                                                soldier.soldierController.SetPauseAITime(soldier.BeatBackPauseTime);
                                            }
                                        }
                                        break;
                                    // Tower6 pushes each damaged hero or soldier back a distance
                                    // of 1 from the firer and pauses its AI for one second.
                                    case BuildingType.Tower6:
                                        //晕眩1秒
                                        if (unit.GetUnitType == Unit.UnitType.Hero)
                                        {
                                            HeroBase hero = unit as HeroBase;
                                            hero.controllerHero.SetBeatBackUnit(_bullet.LandingPos,
                                                   _bullet.FirerUnit.Position, 1f, 1f);
                                            hero.controllerHero.SetPauseAITime(1f);
                                        }
                                        else if (unit.GetUnitType == Unit.UnitType.Soldier)
                                        {
                                            Soldier soldier = unit as Soldier;
                                            soldier.soldierController.SetBeatBackUnit(_bullet.LandingPos,
                                                            _bullet.FirerUnit.Position, 1f, 1f);
                                            soldier.soldierController.SetPauseAITime(1f);
                                        }
                                        break;
                                    // Tower7 pauses the target for the tower's freeze time. Heroes
                                    // show the freeze visual, which ControllerBase.Update hides
                                    // when the pause ends. Soldiers are instead tinted blue for
                                    // the same time and reset to the scene's soldier colour
                                    // afterwards.
                                    case BuildingType.Tower7:
                                        //显示一个不动的效果layer0
                                        if (unit.GetUnitType == Unit.UnitType.Hero)
                                        {
                                            HeroBase hero = unit as HeroBase;
                                            hero.controllerHero.SetPauseAITime(building.GetTower7PauseTime);
                                            hero.ShowHideFreeze(true);
                                        }
                                        else if (unit.GetUnitType == Unit.UnitType.Soldier)
                                        {
                                            Soldier soldier = unit as Soldier;
                                            soldier.soldierController.SetPauseAITime(building.GetTower7PauseTime);
                                            soldier.soldierController.SetColorTime(Color.blue, building.GetTower7PauseTime);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }
}
