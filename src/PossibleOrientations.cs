/// <summary>
/// Four orientations in declaration order: Up 0, Down 1, Left 2 and Right 3.
/// </summary>
public enum PossibleOrientations
{
	Up,
	Down,
	Left,
	Right
}
