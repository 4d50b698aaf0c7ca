/// <summary>
/// Lists four directions: left, right, bottom and top, numbered from zero in that order.
/// </summary>
public enum BringDirection
{
	LEFT,
	RIGHT,
	BOTTOM,
	TOP
}
