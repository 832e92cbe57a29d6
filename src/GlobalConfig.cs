/// <summary>
/// Holds one shared, writable static float, starting at -5, for any caller.
/// </summary>
class GlobalConfig {
	public static float tileClosestZ = -5f;
}
