/*
 * Lazily created singleton that registers a "gm" console command. Its handler maps the second
 * argument, ignoring case, to a MsgDebugDefine value and sends a MsgDebug carrying all arguments
 * through MsgCenter.DebugCenter.
 */
using UnityEngine;
using System.Text;
using System;

public class GMCommands
{
    private static GMCommands s_Instance = null;
    public static bool IsDebugEquipment = false;

    public static GMCommands instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new GMCommands();
            }
            return s_Instance;
        }
    }

    public void RegisterCommands()
    {
        DebugConsole.RegisterCommand("gm", new DebugConsole.DebugCommand(instance.OnGMCommand));
    }

    //GM 命令  
    public object OnGMCommand(params string[] args)
    {
        // args[0] is not checked; at least one non-blank argument after it is required, otherwise
        // an empty string is returned and nothing is sent.
        if (args == null || args.Length < 2 || args[1].Trim().Equals(string.Empty))
        {
            return string.Empty;
        }
        StringBuilder result = new StringBuilder();
        for (int i = 1; i < args.Length; i++)
        {
            result.Append(args[i] + " ");
        }
        int unitType = -1;
        try
        {
            // Enum.Parse also accepts numeric text, so "3" maps to value 3 even if no member has
            // that value.
            unitType = (int)System.Enum.Parse(typeof(MsgDebugDefine), args[1], true);
        }
        catch (Exception)
        {
            unitType = -1;
            return "wrong msg type!" + args[1] + "!";
        }
        MsgDebug msg = new MsgDebug((MsgDebugDefine)unitType, args);
        MsgCenter.DebugCenter.SendMsg(msg);
        // The reply echoes arguments from index 1 on, each followed by a space: args
        // {"gm","kill","5"} gives "kill 5  success".
        return result.ToString() + " success";
    }
}
