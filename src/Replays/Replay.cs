/*
 * Plays back a recorded battle. A load or a reset copies the ops, troops and time bounds out of a
 * ReplaySaveLoad, and Play sets the timer to beginTime. Run is fed each frame's delta and carries
 * out every queued op whose time has been reached. Ops are dequeued as they run, so the local
 * queue is used up; Reset rebuilds it from the save/load copy and reseeds randomness. Once the
 * queue is empty and the timer has reached endTime, playback stops and the battle is ended.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Replays
{
  internal class Replay
  {
    public float beginTime;
    public float endTime;
    private bool _bPlay;
    /// <summary>
    /// Holds an op that has already been dequeued but is not yet due, so it is not lost between
    /// frames.
    /// </summary>
    private ReplayOp _curOp;
    private Queue<ReplayOp> _opQueue = new Queue<ReplayOp>();
    /// <summary>
    /// Playback clock, compared against op.time and endTime; Play and LoadReplayOpDatas start it at
    /// beginTime.
    /// </summary>
    private float _timer;
    private readonly ReplaySaveLoad _replaySaveLoad;
    private Troops _troops;

    public Replay(Role attackRole, Role defendRole)
    {
      _replaySaveLoad = new ReplaySaveLoad(attackRole, defendRole);
    }

    public void Load(SceneReplay sceneReplay)
    {
      _replaySaveLoad.Load(sceneReplay);
      // Copying into a new queue keeps the save/load queue intact while Run dequeues from this
      // one.
      _opQueue = new Queue<ReplayOp>();
      foreach (ReplayOp decoder in _replaySaveLoad.opQueue)
        _opQueue.Enqueue(decoder);
      _troops = _replaySaveLoad.troops;
      beginTime = _replaySaveLoad.beginTime;
      endTime = _replaySaveLoad.endTime;
    }

    public float LeftTime
    {
      get
      {
        // For example, endTime 120 and _timer 45 give 75.
        return endTime - _timer;
      }
    }

    public byte[] GetReplayOpDatas(BattleReport battleReport, HeroInfo heroInfo, EquipmentInfo equipmentInfo)
    {
      // Hands the live queue (filled through AddOp) to the saver along with the time bounds and
      // troop data, then serializes everything to zipped bytes.
      _replaySaveLoad.SaveRoleInfo(_opQueue, beginTime, endTime, battleReport, heroInfo, equipmentInfo);
      return _replaySaveLoad.GetOpDatas();
    }

    public void LoadReplayOpDatas(SceneReplay sceneReplay, byte[] datas)
    {
      _replaySaveLoad.Load(sceneReplay, datas);
      _opQueue = new Queue<ReplayOp>();
      foreach (ReplayOp decoder in _replaySaveLoad.opQueue)
        _opQueue.Enqueue(decoder);
      _troops = _replaySaveLoad.troops;
      _troops.PreLoad();
      beginTime = _replaySaveLoad.beginTime;
      endTime = _replaySaveLoad.endTime;
      // Setting the timer here makes LeftTime meaningful before Play is called.
      _timer = beginTime;
    }

    public void Reset()
    {
      _replaySaveLoad.ResetReplay();
      _opQueue = new Queue<ReplayOp>();
      foreach (ReplayOp decoder in _replaySaveLoad.opQueue)
        _opQueue.Enqueue(decoder);
      _troops = _replaySaveLoad.troops;
      beginTime = _replaySaveLoad.beginTime;
      endTime = _replaySaveLoad.endTime;
      // Run also requires unitManager.IsStart(), so calling Play alone does not make ops execute.
      Level.Instance.unitManager.StartWork();
      Play();
    }

    public void AddOp(ReplayOp op)
    {
      _opQueue.Enqueue(op);
    }

    public void Play()
    {
      if (_opQueue == null)
        return;
      _bPlay = true;
      // Clearing _curOp makes the first Run take the head of the queue fresh.
      _curOp = null;
      _timer = beginTime;
    }

    public void SetSpeed(float speed)
    {
      Time.timeScale = speed;
    }

    public bool IsPlay()
    {
      return _bPlay;
    }

    public void Run(float dt)
    {
      // Frames that are paused or come before the start do not advance the timer, so op times
      // count only running time.
      if (!_bPlay || !Level.Instance.unitManager.IsStart())
        return;
      _timer += dt;
      if (_curOp == null)
        _curOp = NextOp;
      // Carries out every due op in one frame: with _timer 3.0 and ops at 2.5, 2.9 and 3.2, the
      // first two run and 3.2 waits in _curOp.
      for (; _curOp != null && (_timer >= _curOp.time); _curOp = NextOp)
        DoOp(_curOp);
    }

    private ReplayOp NextOp
    {
      get
      {
        // When the queue is empty but the timer is short of endTime, this returns null without
        // stopping, so later frames keep checking until endTime is reached.
        if (_opQueue.Count > 0)
          return _opQueue.Dequeue();
        if (_timer >= endTime)
        {
          _bPlay = false;
          AudioManager.Instance.StopClip("bg_fight");
          Level.Instance.unitManager.EndBattle();
        }
        return null;
      }
    }

    private void DoOp(ReplayOp op)
    {
      // Each drop or hero case first sets the unit manager's selection type with op.subType, then
      // replays the action; what subType means depends on the case.
      switch (op.op)
      {
        case OpType.Empty:
          break;
        case OpType.DropSoldier:
          Level.Instance.unitManager.SetSelType(UnitManager.SelType.Troop, op.subType);
          Soldier soldier = _troops.DropASoldier(op.subType, op.pos);
          if (soldier != null)
          {
            soldier.AttackTarget();
            break;
          }
          break;
        case OpType.DropClanTroop:
          Level.Instance.unitManager.SetSelType(UnitManager.SelType.Troop, op.subType);
          _troops.DropClan(op.pos);
          break;
        case OpType.DropHero:
          Level.Instance.unitManager.SetSelType(UnitManager.SelType.Hero, op.subType);
          // The dropped hero is kept in dropedHero; MoveHero and SelBuilding use it, so they rely
          // on an earlier DropHero having succeeded.
          _troops.dropedHero = _troops.DropHero(op.subType, op.pos);
          if (_troops.dropedHero != null)
          {
            _troops.dropedHero.controller.Command(21);
            break;
          }
          break;
        case OpType.DropSkill:
          Level.Instance.unitManager.SetSelType(UnitManager.SelType.HeroSkill, op.subType);
          _troops.DropSkill(op.subType, op.pos);
          _troops.GetSkillInfo(op.subType);
          SkillInfo skillInfo = Level.Instance.PlayerRole.Troops.GetSkillInfo(op.subType);
          string _;
          Level.Instance.PlayerRole.Troops.dropedHero.OnSelectSkill(skillInfo, out _);
          break;
        case OpType.MoveHero:
          Level.Instance.unitManager.SetSelType(UnitManager.SelType.Hero, op.subType);
          // The destination is written into the hero's command parameters before Command is
          // issued.
          _troops.dropedHero.controllerHero.CurrentCommandParm.destPoint = op.pos;
          _troops.dropedHero.controller.Command(26);
          break;
        case OpType.SelBuilding:
          Level.Instance.unitManager.SetSelType(UnitManager.SelType.Hero, op.subType);
          _troops.dropedHero.controllerHero.CurrentCommandParm.destBuilding = Level.Instance.DefendRole.GetBuilding(op.subType);
          _troops.dropedHero.controller.Command(10);
          break;
        case OpType.KillUnit:
          Level.Instance.unitManager.KillUnit(op.subType);
          break;
        case OpType.DestroyBuilding:
          Level.Instance.unitManager.DestroyBuilding(op.subType);
          break;
        case OpType.MoveTo:
          Level.Instance.controllerManager.ReplayOp_MoveTo(op.pos, op.subType);
          break;
        case OpType.AttackTarget:
          Level.Instance.controllerManager.ReplayOp_AttackBuilding(op.subType, op.pos);
          break;
        case OpType.TrapExplode:
          Level.Instance.controllerManager.ReplayOp_TrapExplode(op.subType);
          break;
      }
    }
  }
}
