/// <summary>
/// When the game asks the player to rate it (NativeBridges.SendRateAlert).
/// </summary>
public enum RateStage
{
    EnoughResource,
}
