// What the map shows: the buildings and obstacles of the base on screen (the player's at home, the defender's in an
// attack, the replayed or the visited one), each with the screen point (`touch x y`) that taps it.
using System.Globalization;
using System.Text;
using UnityEngine;

public static class MapView
{
    /// <summary>One line per building (type, level, state, hit points once damaged) and per obstacle, at its screen
    /// point; empty without a map. The base is the defending role's (the player's own at home).</summary>
    public static string Show()
    {
        Role role = Level.Instance == null ? null : Level.Instance.DefendRole ?? Level.Instance.PlayerRole;
        if (role == null || Camera.mainCamera == null)
        {
            return string.Empty;
        }
        var text = new StringBuilder();
        foreach (BuildingBase building in role.BuildingList)
        {
            string state = building.IsDestroyed() ? " (destroyed)" : !building.IsCreated() ? " (not built)"
                : building.IsUpgrading() ? " (upgrading)" : building.Hp < building.HpMax ? " (hp " + building.Hp + "/" + building.HpMax + ")" : string.Empty;
            text.Append("  ").Append((AutoGenerate.Type.BuildingType)building.BuildingType).Append(" level ")
                .Append(building.BuildingLevel).Append(state).Append(At(building.RootPostion)).Append("\n");
        }
        foreach (SundryBase sundry in role.SundriesManager.SundryList)
        {
            text.Append("  obstacle ").Append((AutoGenerate.Type.ObstacleType)sundry.SundryType).Append(At(sundry.Position)).Append("\n");
        }
        return text.Length == 0 ? string.Empty : "[map]\n" + text;
    }

    static string At(Vector3 world)
    {
        Vector3 screen = Camera.mainCamera.WorldToScreenPoint(world);
        return string.Format(CultureInfo.InvariantCulture, " at {0:0} {1:0}", screen.x, screen.y);
    }
}
