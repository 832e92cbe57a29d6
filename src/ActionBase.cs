using UnityEngine;

/// <summary>
/// One step of a scripted event. EventManage builds the steps from the event tables, calls
/// SetActionMenu when a step becomes current and Run every frame until the step reports
/// GetRunFinish; then it moves on to StartNextActionID. A step whose IsPause is set holds the
/// battle's units while it waits for the player.
/// </summary>
public class ActionBase
{
    public int ActionID;
    public int StartNextActionID;
    public int SaveActionID;

    protected bool IsActionActivation;
    protected bool IsPause;

    private int _actionType;
    private string _tipTextID = string.Empty;
    private bool _isPauseSetting;
    private bool _runFinish;
    // The units a pausing step stopped, and that step; only those units are started again.
    private static UnitManager _heldUnits;
    private static ActionBase _heldBy;

    public int SetActionType
    {
        set { _actionType = value; }
    }

    public int GetActionType
    {
        get { return _actionType; }
    }

    public string SetTipTextID
    {
        set { _tipTextID = value ?? string.Empty; }
    }

    public bool SetIsPause
    {
        set
        {
            _isPauseSetting = value;
            IsPause = value;
        }
    }

    /// <summary>
    /// A finished step lets go of the units it held.
    /// </summary>
    public bool SetRunFinish
    {
        set
        {
            _runFinish = value;
            if (value && _heldBy == this)
            {
                IsPause = false;
                SetEventAIPause();
            }
        }
    }

    public bool GetRunFinish
    {
        get { return _runFinish; }
    }

    public virtual void Run()
    {
    }

    /// <summary>
    /// Shows the step's tip text and applies its pause.
    /// </summary>
    protected virtual void ActionActivation()
    {
        if (GameEventViewManage.Instance != null)
        {
            if (_tipTextID.Length > 0 && !EventState.Instance.GetHideTipText)
            {
                GameEventViewManage.Instance.SetTipText(Localization.instance.Get(_tipTextID));
            }
            else
            {
                GameEventViewManage.Instance.HideTipText();
            }
        }
        SetEventAIPause();
    }

    public virtual void SetActionMenu()
    {
    }

    public virtual void ReinstateActionMenu(int nextID)
    {
    }

    /// <summary>
    /// Makes the step runnable again from its start (an event restarted or stepped back).
    /// </summary>
    public virtual void RecoveryAction()
    {
        _runFinish = false;
        IsActionActivation = false;
        IsPause = _isPauseSetting;
    }

    /// <summary>
    /// Holds (IsPause) or releases the battle's units for the player's turn in the tutorial.
    /// Only units a step's pause stopped are started again, and only in the scene that stopped them.
    /// </summary>
    protected void SetEventAIPause()
    {
        EventState.Instance.SetEventAIPause = IsPause;
        if (Level.Instance == null || Level.Instance.unitManager == null)
        {
            return;
        }
        UnitManager units = Level.Instance.unitManager;
        if (IsPause)
        {
            EventState.Instance.SetEventAIPauseTime = Time.time;
            if (units.IsStart())
            {
                units.EndWork();
                _heldUnits = units;
                _heldBy = this;
            }
        }
        else if (_heldUnits != null)
        {
            if (_heldUnits == units)
            {
                units.StartWork();
            }
            _heldUnits = null;
            _heldBy = null;
        }
    }
}
