// Stand-in for the game's server (not the real server). Written in issue 9.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
