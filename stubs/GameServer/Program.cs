// Stand-in for the game's server (not the real server).
// A plain loopback HTTP program that speaks the client's protocol with the game's own message classes
// and keeps each player's records as the client reports them. Usage:
//   GameServer <port> <data folder> [<Resources folder, by default the repo's>]
using System;
using System.IO;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: GameServer <port> <data folder> [<Resources folder>]");
            return 2;
        }
        string resources = args.Length > 2 ? args[2] : FindResources();
        using (var server = new StandInServer(port, args[1], resources))
        {
            server.Start();
            Console.WriteLine("game server stand-in on " + server.BaseUrl + " data " + Path.GetFullPath(args[1]));
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
        return 0;
    }

    /// <summary>
    /// The repo's Resources folder, looked for upward from the program's folder.
    /// </summary>
    static string FindResources()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string candidate = Path.Combine(dir.FullName, "Resources");
            if (Directory.Exists(Path.Combine(candidate, "DataBase")))
                return candidate;
        }
        return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
    }
}
