namespace Message
{
    /// <summary>
    /// The kind of attack a CgReportBattle reports, sent as its byte BattleType: a battle against a
    /// searched base, or a revenge on a player who attacked first.
    /// </summary>
    public enum MessageBattleType : byte
    {
        SEARCH = 1,
        REVENGE = 2,
    }
}
