using UnityEngine;

/// <summary>
/// Turns a decoration of an item (for example the glow behind an icon) around its z axis at a
/// steady speed. Reset starts the turn again from the upright position.
/// </summary>
[AddComponentMenu("UI/Items/ItemSpinBase")]
public class ItemSpinBase : MonoBehaviour
{
    /// <summary>
    /// The object that turns; this object when left empty.
    /// </summary>
    public Transform spinTarget;

    /// <summary>
    /// Degrees per second; a negative value turns clockwise.
    /// </summary>
    public float degreesPerSecond = -90f;

    private Transform Target
    {
        get { return spinTarget != null ? spinTarget : transform; }
    }

    public void Reset()
    {
        Target.localRotation = Quaternion.identity;
    }

    private void Update()
    {
        Target.Rotate(0f, 0f, degreesPerSecond * Time.deltaTime);
    }
}
