/// <summary>
/// The official build: the App Store game with its own accounts and no channel SDK to tell about
/// pauses.
/// </summary>
static class PlatformImplementation
{
    public const PlatformManager.PlatformTypeDefine office = PlatformManager.PlatformTypeDefine.Apple;
}
