using UnityEngine;

/// <summary>
/// Fades a widget from backAlpha to forwardAlpha after delay seconds.
/// </summary>
public class LeAnimatorAlpha : LeIAnimator
{
	public float delay;
	public float forwardAlpha = 1.0f;
	public float backAlpha = 1.0f;

	UIWidget _widget;

	/// <summary>
	/// Sets the widget to fade and shows it at backAlpha.
	/// </summary>
	public void ResetUIWidget(UILabel widget)
	{
		_widget = widget;
		if (_widget != null)
		{
			SetAlpha(backAlpha);
		}
	}

	public override void OnActive()
	{
		base.OnActive();
		if (_bPlaying)
		{
			_elapsed = -delay;
		}
	}

	protected override void Apply(float factor)
	{
		if (_widget != null)
		{
			SetAlpha(Mathf.Lerp(backAlpha, forwardAlpha, factor));
		}
	}

	void SetAlpha(float alpha)
	{
		Color color = _widget.color;
		color.a = alpha;
		_widget.color = color;
	}
}
