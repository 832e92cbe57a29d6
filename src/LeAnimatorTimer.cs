/// <summary>
/// A step that animates nothing: it only keeps the sequence waiting for animTime seconds.
/// </summary>
public class LeAnimatorTimer : LeIAnimator
{
	protected override void Apply(float factor)
	{
	}
}
