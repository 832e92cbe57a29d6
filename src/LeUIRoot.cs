using UnityEngine;

/// <summary>
/// Parent of the UI drawn in the game world (hit point and progress bars, labels over buildings).
/// Level.AttachGameUI puts such a widget under it with its position and scale.
/// </summary>
[AddComponentMenu("UI/LeUIRoot")]
public class LeUIRoot : MonoBehaviour
{
}
