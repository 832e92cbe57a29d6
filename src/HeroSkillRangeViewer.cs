/*
 * Draws a wire sphere of radius range at center in the scene view, restoring the previous gizmo
 * color afterwards.
 */
using UnityEngine;

public class HeroSkillRangeViewer : MonoBehaviour
{
    public float range = 1;
    public Vector3 center = Vector3.zero;
    public Color color = Color.red;

    public HeroSkillRangeViewer()
    { }
	
    void OnDrawGizmos()
    {
        Color preColor = Gizmos.color;
        Gizmos.color = color;
        Gizmos.DrawWireSphere(center, range);
        Gizmos.color = preColor;
    }
}
