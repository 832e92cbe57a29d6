using UnityEngine;

/// <summary>
/// Empty component on GameCenterManager's hidden object, so the manager can run coroutines.
/// </summary>
public class GameCenterManagerMono : MonoBehaviour
{
}
