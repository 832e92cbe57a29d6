using UnityEngine;

/// <summary>
/// Moves the object between backPosition and forwardPosition (local positions). bIsOffPos tells
/// whether it stands at forwardPosition: each play goes to the other end and flips it.
/// </summary>
public class LeAnimatorTrans : LeIAnimator
{
	public Vector3 forwardPosition;
	public Vector3 backPosition;
	public bool bIsOffPos;

	Vector3 _from;
	Vector3 _to;

	public override void OnActive()
	{
		_from = bIsOffPos ? forwardPosition : backPosition;
		_to = bIsOffPos ? backPosition : forwardPosition;
		bIsOffPos = !bIsOffPos;
		base.OnActive();
	}

	protected override void Apply(float factor)
	{
		transform.localPosition = Vector3.Lerp(_from, _to, factor);
	}
}
