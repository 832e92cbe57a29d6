/*
 * Runs a trap through three states: watching for enemies, a delay, and the explosion. The
 * constructor enters Ide, where a watch behavior is given the trap's range and the attacking
 * side's live, active dropped soldiers and hero. When that behavior stops, Update calls
 * DoNextBehavior, which moves to Wait and records the level time. Once the trap's delay has
 * passed, the trap records a TrapExplode replay operation (outside replays) and explodes. The
 * explosion damages nearby enemies, knocks back those with a knockback distance, plays effects and
 * sound, and destroys the trap building; in a replay the Wait state never explodes on its own.
 */
using UnityEngine;
using System.Collections.Generic;

class ControllerTrap : ControllerBase
{
    public enum CommandTrapType
    {
        /// <summary>
        /// These values also serve as states: GotoState stores the one it entered in _state.
        /// </summary>
        Ide = 1,
        Wait,
        Explode,
    }

    CommandTrapType _state;
    private BuildingTrapUnit _trap;
    private float _tempTime;
    private float _waitTime;

    public ControllerTrap(UnitObj unitObj): base(unitObj)
    {
        this.lr = unitObj;
        this._trap = unitObj.unit as BuildingTrapUnit;
        AddBehavior(new BehaviorWatch(this.lr));
        // The trap starts watching at once; the Ide command reads the game mode to decide whether
        // the trap sprite is shown.
        Command((int)CommandTrapType.Ide);
    }

    public override void Command(int type)
    {
        CommandTrapType command = (CommandTrapType)type;
        switch (command)
        {
            case CommandTrapType.Ide:
                GotoState(CommandTrapType.Ide);
                // In attack mode the trap sprite is hidden while it watches; in other modes it is
                // shown and given a bump.
                if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
                {
                    this._trap.animatedSprite.gameObject.SetActiveRecursively(false);
                }
                else
                {
                    this._trap.animatedSprite.gameObject.SetActiveRecursively(true);
                    this._trap._trapBuilding.SetBump(20, 0.08f);
                }
                break;
            case CommandTrapType.Wait:
                GotoState(CommandTrapType.Wait);
                break;
            case CommandTrapType.Explode:
                GotoState(CommandTrapType.Explode);
                break;
        }
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        if (_runBehavior!=null)
        {
            _runBehavior.Run(dt);
            if (!_runBehavior.IsRun())
            {
                DoNextBehavior();
            }
        }
        else
        {
            // With no behavior running, only Wait does anything, checking the delay every frame.
            switch (_state)
            {
                case CommandTrapType.Wait:
                    if (TimeCounting())
                    {
                        DoNextBehavior();
                    }
                    break;
            }
        }
    }

    private void GotoState(CommandTrapType st)
    {
        switch (st)
        {
            case CommandTrapType.Ide:
                BehaviorWatch behavior = GetBehavior(typeof(BehaviorWatch)) as BehaviorWatch;
                _runBehavior = behavior;
                // The watch behavior gets the trap's range, its building, and GetAllTarget as the
                // source of candidates.
                behavior.SetTargetListRange(_trap.Range, _trap.GetBuildingTrap, this.GetAllTarget);
                break;
            case CommandTrapType.Wait:
                _runBehavior = null;
                // Wait has no behavior. It takes its start time from the level time and reveals
                // the trap sprite.
                _tempTime = Level.Instance.levelTime;
                this._trap.animatedSprite.gameObject.SetActiveRecursively(true);
                break;
            case CommandTrapType.Explode:
                // The explosion happens immediately inside GotoState: damage, then effects, then
                // the building is destroyed. _runBehavior is left unchanged.
                this.TrapExplode(_trap.SeekSurroundEnemyTrap());
                this.PlayExplodeAimation();
                _trap.GetBuildingTrap.Destroy();
                break;
        }

        if (_runBehavior!=null)
        {
            _runBehavior.ExecuteBegin();
        }
        _state = st;
    }

    public override void DoNextBehavior()
    {
        switch (_state)
        {
            case CommandTrapType.Ide:
                GotoState(CommandTrapType.Wait);
                break;
            case CommandTrapType.Wait:
                // In a replay, the explosion waits for the recorded TrapExplode operation, which
                // reaches this controller through Command.
                if (Level.Instance.IsReplay())
                {
                    return;
                }
                if (!Level.Instance.IsReplay() && Level.Instance.gameScene.replay != null)
                {
                    // Records the trap's position, the current level time and its unit id;
                    // ReplayOp_TrapExplode later looks up that id.
                    Level.Instance.gameScene.replay.AddOp(new Replays.ReplayOp(Replays.OpType.TrapExplode, _unit.Position, Level.Instance.levelTime, _unit.id));
                }
                GotoState(CommandTrapType.Explode);
                break;
            case CommandTrapType.Explode:
                break;
        }
    }

    private bool TimeCounting()
    {
        // For example, a wait started at 10.0 with a delay of 1.5 fires on the first Update at
        // level time 11.5 or later.
        if (Level.Instance.levelTime - _tempTime >= _trap.GetDelayTime)
        {
            return true;
        }
        return false;
    }

    private List<Unit> GetAllTarget()
    {
        List<Unit> target = new List<Unit>();
        // Returns an empty list when there is no attacking role or no troops.
        if (Level.Instance.AttackRole == null || Level.Instance.AttackRole.Troops == null)
        {
            return target;
        }
        HeroBase hero = Level.Instance.AttackRole.Troops.dropedHero;
        List<Soldier> soldierList = Level.Instance.AttackRole.Troops.dropedSoldiers;
        target.Clear();
        for (int i = 0; i < soldierList.Count; i++)
        {
            if (!soldierList[i].IsDead() && soldierList[i].GetIsActive())
            {
                target.Add(soldierList[i]);
            }
        }
        if (hero != null && !hero.IsDead() && hero.GetIsActive())
        {
            target.Add(hero);
        }        
        return target;
    }

    private void TrapExplode(List<Unit> explodeTarget)
    {
        // damage
        for (var i = 0; i < explodeTarget.Count; i++)
        {
            float realDamage = explodeTarget[i].TakeDamage(_trap.damagePerAttack);
            // Targets that took no damage get no knockback.
            if(realDamage <= 0)
            {
                continue;
            }
            if (explodeTarget[i].GetUnitType == Unit.UnitType.Soldier)
            {
                var s = explodeTarget[i] as Soldier;
                if (s.BeatBackRemove > 0)
                {
                    // Knockback is centred on the trap's position and uses the unit's own
                    // distance; heroes go through their hero controller in the same way.
                    s.soldierController.SetBeatBackUnit(_trap.Position, _trap.Position, s.BeatBackRemove, -0.1f);
                }
            }
            else if (explodeTarget[i].GetUnitType == Unit.UnitType.Hero)
            {
                var h = explodeTarget[i] as HeroBase;
                if (h.BeatBackRemove > 0)
                {
                    h.controllerHero.SetBeatBackUnit(_trap.Position, _trap.Position, h.BeatBackRemove, -0.1f);
                }
            }
        }
    }

    private string BuildingFxPath
    {
        get { return "Building/Fx/"; }
    }

    private string ExplodePath
    {
        get { return "Destroyed"; }
    }

    private void PlayExplodeAimation()
    {
        CameraShakeManager.Instance.playShake(CameraShakeManager.ShakeLevel.strong, 1, 2);
        FxPair fp ;
        // A heavy trap uses its own destroyed effect, and every other trap type uses the common
        // one.
        if (_trap.GetTrapType == AutoGenerate.Type.BuildingType.HeavyTrap)
        {
            FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.destroyed_heavytrap, out fp,null);
        }
        else
        {
            FxPool.Instance.RequestAPreloadFx(FxPool.PreLoadFxName.destroyed_trap, out fp, null);
        }
        // The effect may come back empty; when it exists, it is placed at the root of the trap's
        // tile.
        if (fp.effect != null)
        {
            fp.effect.transform.position = _trap.GetBuildingTrap.Tile.Root.transform.position;
        }
        AudioManager.Instance.PlayClip("sfx_trap_explode",AudioManager.AudioType.sfx, false, false);
    }
}
