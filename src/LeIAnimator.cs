using UnityEngine;

/// <summary>
/// One animation step of a LeTextAnimator: OnActive starts it, it runs for animTime seconds and
/// IsPlaying stays true until it has reached its end value.
/// </summary>
public abstract class LeIAnimator : MonoBehaviour
{
	public float animTime;

	protected float _elapsed;
	protected bool _bPlaying;

	public bool IsPlaying()
	{
		return _bPlaying;
	}

	/// <summary>
	/// Starts the step from its first value; a step with no time jumps to its end at once.
	/// </summary>
	public virtual void OnActive()
	{
		_elapsed = 0.0f;
		_bPlaying = true;
		Apply(0.0f);
		if (animTime <= 0.0f)
		{
			Apply(1.0f);
			_bPlaying = false;
		}
	}

	protected virtual void Update()
	{
		if (!_bPlaying)
		{
			return;
		}

		_elapsed += Time.deltaTime;
		// A negative elapsed time is a delay still running; it holds the first value.
		float factor = animTime > 0.0f ? Mathf.Clamp01(_elapsed / animTime) : 1.0f;
		Apply(factor);
		if (factor >= 1.0f)
		{
			_bPlaying = false;
		}
	}

	/// <summary>
	/// Sets the animated value at factor 0 (start) to 1 (end).
	/// </summary>
	protected abstract void Apply(float factor);
}
