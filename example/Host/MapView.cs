// What the map shows: the buildings and obstacles of the scene, each with the screen point (`touch x y`) that taps it.
using System.Globalization;
using System.Text;
using UnityEngine;

public static class MapView
{
    /// <summary>One line per building (type, level, state) and per obstacle, at its screen point; empty without a map.</summary>
    public static string Show()
    {
        if (Level.Instance == null || Level.Instance.PlayerRole == null || Camera.mainCamera == null)
        {
            return string.Empty;
        }
        var text = new StringBuilder();
        foreach (BuildingBase building in Level.Instance.PlayerRole.BuildingList)
        {
            string state = !building.IsCreated() ? " (not built)" : building.IsUpgrading() ? " (upgrading)" : string.Empty;
            text.Append("  ").Append((AutoGenerate.Type.BuildingType)building.BuildingType).Append(" level ")
                .Append(building.BuildingLevel).Append(state).Append(At(building.RootPostion)).Append("\n");
        }
        foreach (SundryBase sundry in Level.Instance.PlayerRole.SundriesManager.SundryList)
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
