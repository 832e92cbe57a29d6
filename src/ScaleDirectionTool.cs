/*
 * Tweens a widget's scale like TweenScale while sliding its local position, and asks a parent
 * UITable, if one exists, to reposition on each step.
 */
using UnityEngine;
using AutoGenerate.Type;

[AddComponentMenu("NGUI/Tween/Scale")]
public class ScaleDirectionTool : TweenScale {
	UITable mTable;
	Vector3 obj_pos =Vector3.zero;
	Vector3 nowPos = Vector3.zero;

	protected override void OnUpdate (float factor, bool isFinished) 
	{
		cachedTransform.localScale 	  = from * (1f - factor) + to * factor;
		// Position moves from nowPos minus half of obj_pos to nowPos; with obj_pos (100,0,0),
		// factor 0 gives an x offset of -50 and factor 1 gives nowPos.
		cachedTransform.localPosition = nowPos - obj_pos *(1f-factor) / 2;

		if (updateTable)
		{
			if (mTable == null)
			{
				mTable = NGUITools.FindInParents<UITable>(gameObject);
				if (mTable == null) { updateTable = false; return; }
			}
			
			mTable.repositionNow = true;
		}
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public ScaleDirectionTool Begin (GameObject go, float duration, Vector3 scale,Vector3 pos)
	{
		ScaleDirectionTool comp = UITweener.Begin<ScaleDirectionTool>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		comp.obj_pos = pos;
		comp.nowPos = go.transform.localPosition;
		
		// A zero or negative duration applies the end state at once.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}	
}
