namespace Common
{
    /// <summary>
    /// Result codes of the game server's replies: 0 is success (an attack that may start), any
    /// other value an error, MARCH_NO_GOLD the attacker lacking the gold for the search.
    /// </summary>
    public enum ErrorCode
    {
        SERVER_OK = 0,
        MARCH_NO_GOLD = 1,
    }
}
