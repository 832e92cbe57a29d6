/*
 * Runs one free-play tutorial step that is polled through Run. While the step is not activated, it
 * waits for the required game mode; then ActionActivation records the used house space, unlocks
 * the buttons and applies the prohibitions. Later calls test the finish condition and, once it is
 * met, lift the prohibitions and mark the step finished.
 */
using System;
using AutoGenerate.Type;

/// <summary>
/// Lets the player play freely for a while: the menus are unlocked except for the prohibited
/// actions, until the finish condition is met (troops made in the barracks, or every attacking
/// soldier killed). The step waits for the scene its GameRuningState names.
/// </summary>
public class LoosenAction : ActionBase
{
    private GameRuningStateType _gameRuningState;
    private FinishConditionType _finishCondition;
    private string[] _prohibitAction = new string[0];
    private int _startHouseSpace;

    public GameRuningStateType SetGameRuningState
    {
        set { _gameRuningState = value; }
    }

    public FinishConditionType SetFinishCondition
    {
        set { _finishCondition = value; }
    }

    public string[] SetProhibitAction
    {
        // A null list becomes empty, so Prohibit can loop without a null check.
        set { _prohibitAction = value ?? new string[0]; }
    }

    public override void Run()
    {
        if (!IsActionActivation)
        {
            // Activation and the finish test never happen in the same call, so the first finish
            // check comes on the next Run.
            if (IsInRuningState())
            {
                ActionActivation();
            }
            return;
        }

        bool finish = false;
        switch (_finishCondition)
        {
            case FinishConditionType.MakeTroops:
                // Example: 20 housing is used at activation, and one trained soldier taking 1
                // makes 21 > 20, which ends the step.
                finish = Level.Instance.PlayerRole.CampManager.GetUsedHouseSpace() > _startHouseSpace;
                break;
            case FinishConditionType.TroopsKill:
                Troops troops = Level.Instance.AttackRole == null ? null : Level.Instance.AttackRole.Troops;
                // A missing attack role or troop list ends the step at once; otherwise at least
                // one dropped soldier is needed, so the step cannot end before troops are placed.
                finish = troops == null || (troops.dropedSoldiers.Count > 0 && troops.AllSoldierDead());
                break;
        }
        // A finish condition with no case above leaves finish false, so the step stays active.
        if (finish)
        {
            Prohibit(false);
            IsActionActivation = false;
            SetRunFinish = true;
        }
    }

    protected override void ActionActivation()
    {
        base.ActionActivation();
        IsActionActivation = true;
        // The baseline is taken at activation, so troops trained before the step do not count
        // toward MakeTroops.
        _startHouseSpace = Level.Instance.PlayerRole.CampManager.GetUsedHouseSpace();
        if (GameEventViewManage.Instance != null)
        {
            GameEventViewManage.Instance.HideDialogBox();
        }
        EventButtonManage.Instance.AllLock(false, true);
        // Prohibit comes after AllLock, so its per-button settings are the last ones applied.
        Prohibit(true);
    }

    private bool IsInRuningState()
    {
        switch (_gameRuningState)
        {
            case GameRuningStateType.GameBuildState:
                return Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Building;
            case GameRuningStateType.GameAttackState:
                return Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack;
            default:
                // Any other state needs no particular game mode and activates on the first Run.
                return true;
        }
    }

    private void Prohibit(bool prohibit)
    {
        foreach (string name in _prohibitAction)
        {
            ProhibitActionType action;
            // Names are matched ignoring case; a name that is no ProhibitActionType value is
            // skipped.
            if (!Enum.TryParse(name, true, out action))
            {
                continue;
            }
            switch (action)
            {
                case ProhibitActionType.ProhibitAttack:
                    // Each case passes !prohibit, so Prohibit(false) at the finish reverses what
                    // activation set.
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnAtk, !prohibit);
                    break;
                case ProhibitActionType.ProhibitBuild:
                    EventButtonManage.Instance.LuckOtherButton(TipButtonType.BtnShop, !prohibit);
                    break;
                case ProhibitActionType.ProhibitOperation:
                    Level.Instance.gameScene.sceneMap.screenDrag.EnableEvent(!prohibit);
                    break;
            }
        }
    }
}
