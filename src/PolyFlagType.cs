/// <summary>
/// Nav-mesh flags set on a cut polygon. DontWalk is no flag at all: the area left by a removed or
/// moved building becomes plain ground again.
/// </summary>
enum PolyFlagType
{
    DontWalk = 0,
}
