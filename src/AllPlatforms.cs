/// <summary>
/// Channel values beside PlatformManager.PlatformTypeDefine: None is a build without any channel,
/// which no real channel equals.
/// </summary>
static class AllPlatforms
{
    public const PlatformManager.PlatformTypeDefine None = (PlatformManager.PlatformTypeDefine)(-1);
}
