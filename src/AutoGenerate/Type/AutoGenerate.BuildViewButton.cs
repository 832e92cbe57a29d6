/*
 * Four build-view buttons, numbered 1 to 4; 0 matches none.
 */
namespace AutoGenerate.Type
{
	public enum BuildViewButton
	{
		OK = 1,
		Cancle = 2,
		Speed = 3,
		PopFameButton = 4,
	}
}
