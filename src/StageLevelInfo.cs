/// <summary>
/// The player's progress in one stage (PvE level): finished, stars won, whether the stage's
/// equipment event has been given (above 0), and the gold and mana left in its storages after the
/// last fight (once IsPlay).
/// </summary>
public class StageLevelInfo
{
    public int LevelID;
    public bool IsFinish;
    public int StarNumber;
    public int LevelEventIsGetEquip;
    public bool IsPlay;
    public float Gold;
    public float Mana;
}
