using UnityEngine;

/// <summary>
/// Component on the plain parent object of a unit. Its transform is the unit's logic position;
/// the sprite is a child of it. UnitManager steps every unit through UpdateObj and LateUpdateObj;
/// the controller (the AI) and its path searches run only while the component is enabled.
/// </summary>
class UnitObj : MonoBehaviour
{
    public Unit unit;
    public ControllerBase controller;

    public Vector3 Position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public void EnableAI(bool enable)
    {
        enabled = enable;
    }

    public void EndBattle()
    {
        if (controller != null)
        {
            controller.EndBattle();
        }
    }

    public void UpdateObj(float dt)
    {
        if (unit == null)
            return;
        if (enabled && controller != null)
        {
            controller.Update(dt);
        }
        unit.Update(dt);
        if (enabled && unit.isVisiable)
        {
            unit.UpdateTopHintPosition();
        }
    }

    /// <summary>
    /// Runs the path search the unit's behaviours asked for this frame (NavAgent.FindPathSafely),
    /// once every unit has moved.
    /// </summary>
    public void LateUpdateObj(float dt)
    {
        if (unit == null)
            return;
        unit.LateUpdate(dt);
        if (enabled && unit.NavAgent != null)
        {
            unit.NavAgent.ProcessFindPathRequest();
        }
    }
}
