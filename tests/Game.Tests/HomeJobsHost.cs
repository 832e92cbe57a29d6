using System;
using System.Linq;
using Message;
using UnityEngine;

/// <summary>
/// What the home jobs' tests (clans, heroes, inventory, quests) add to the battle jobs' bench: a returning
/// player's stored record (tutorial done, named) with the buildings or loot a job starts from, and a tap on a
/// building where the player sees it.
/// </summary>
public static class HomeJobsHost
{
    /// <summary>Logs the player in again as a returning player (tutorial done and named: no first-play prompts)
    /// whose stored record the setup has changed meanwhile; returns the stored player.</summary>
    public static PlayerData ComeBack(BattleJobsHost bench, Action<PlayerData> setup)
    {
        PlayerData player = bench.Player;
        bench.LogInAgain(() =>
        {
            player.Info.CurrentEvent.FinishEvent = -1;
            player.Info.CurrentEvent.RenameCount = 1;
            setup(player);
            bench.Server.Store.Save();
        });
        return player;
    }

    /// <summary>A building of that type and level in the player's stored base.</summary>
    public static void AddBuilding(PlayerData player, byte type, short level, float x, float z, int hp)
    {
        GcAllInfo info = player.Info;
        int uid = info.BuildingRecords.Max(b => b.Uid) + 1;
        info.BuildingRecords = info.BuildingRecords.Concat(new[] { new RecordBuildingInfoMacro(uid, type, level, x, z, hp, 0, 0) }).ToArray();
        info.BuildingMaxUid = uid;
    }

    /// <summary>A tap on the screen where the player's building of that type is seen.</summary>
    public static void TapBuilding(BattleJobsHost bench, int type)
    {
        TapActor(bench, Level.Instance.PlayerRole.BuildingList.First(b => b.BuildingType == type));
    }

    /// <summary>A tap on the screen where a building or obstacle is seen.</summary>
    internal static void TapActor(BattleJobsHost bench, ActorBase actor)
    {
        Vector3 point = Camera.mainCamera.WorldToScreenPoint(actor.Position);
        bench.Touch(point.x, point.y);
        bench.RunUntil(() => false, 1);
    }

    /// <summary>Waits for the notices a returning player is shown at home, and closes them.</summary>
    public static void CloseNotices(BattleJobsHost bench)
    {
        if (bench.RunUntil(() => GameHost.Show().Contains("[ViewNotice]"), 3))
        {
            bench.Click("ViewNotice/btnClose");
            bench.RunUntil(() => false, 1);
        }
    }
}
