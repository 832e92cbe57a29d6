using UnityEngine;

/// <summary>
/// Scales the object from originalScale to pressScale.
/// </summary>
public class LeAnimatorScale : LeIAnimator
{
	public Vector3 originalScale = Vector3.one;
	public Vector3 pressScale = Vector3.one;

	/// <summary>
	/// Stops the step and puts the object back to originalScale.
	/// </summary>
	public void Reset()
	{
		_bPlaying = false;
		transform.localScale = originalScale;
	}

	protected override void Apply(float factor)
	{
		transform.localScale = Vector3.Lerp(originalScale, pressScale, factor);
	}
}
