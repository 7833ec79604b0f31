/// <summary>
/// The two horizontal directions, left and right.
/// </summary>
public enum Movement
{
	Left,
	Right
}
