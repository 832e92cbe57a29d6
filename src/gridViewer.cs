/*
 * Edit-mode component whose gizmo pass calls a screen-grid drawer and an isometric-grid drawer,
 * each switched on by its own flag and configured by the public colour, cell size and offset
 * fields.
 */
using UnityEngine;
[ExecuteInEditMode]
public class gridViewer : MonoBehaviour
{
	public bool	showScreenGrid = false;
	public float cellSize = 1f;
	public Color ScreenLinecolor = Color.blue;
	public Color ScreenLabelColor = Color.red;
	public Color ISOLineColor = Color.black;
	public Color ISOLabelColor = new Color(1f, 0.2f, 0.8f);
	public Vector3 drawOffset = Vector3.zero;
	public bool showISOGrid = true;
	
	void OnDrawGizmos()
	{
		if(showScreenGrid)
		{
			DrawAreaInScene();
		}
		if(showISOGrid)
		{
			DrawAreaISO();
		}
	}
	
	public void DrawAreaInScene()
	{
	}
	public void DrawAreaISO()
	{
	}
}
