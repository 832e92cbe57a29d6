/*
 * Nine anchor positions numbered 1 to 9; 0 matches none.
 */
namespace AutoGenerate.Type
{
	public enum AnchorPoint
	{
		Mid = 1,
		Top = 2,
		Bottom = 3,
		Left = 4,
		Right = 5,
		LeftTop = 6,
		RightTop = 7,
		LeftBottom = 8,
		RightBottom = 9,
	}
}
