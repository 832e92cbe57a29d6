// The start: plays Unity's part (builds the scenes the game asks for, runs the player loop). Written in issue 10.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
