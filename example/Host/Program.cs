// The start: plays Unity's part (builds the scenes the game asks for, runs the player loop).
// Usage: Host [--server 127.0.0.1:8081] [--data dir] [--resources dir] [--scene start|editor]; then input lines
// `click <path>`, `type <path> <text>`, `submit <path>`, `touch <x> <y>`, `gm <command>`, `frames <n>`, `show`, `quit` on standard input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        var host = new GameHost(HostOptions.Parse(args));
        host.Start();
        host.Run(Console.In, Console.Out);
        return 0;
    }
}
