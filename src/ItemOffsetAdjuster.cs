/*
 * Records the transform's starting local position on Init; its adjust step does nothing.
 */
using UnityEngine;

public class ItemOffsetAdjuster : ItemAdjusterBase
{
	private Vector3 _oldPosition;

	protected override void Init()
	{
		base.Init();
		this._oldPosition = this.transform.localPosition;
	}

	public override void StartAdjust()
	{
	}

}
