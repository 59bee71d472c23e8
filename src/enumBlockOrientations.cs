/// <summary>
/// Twelve orientation values, with unknown at 0 and error at 7 sitting between down and leftroll.
/// </summary>
public enum enumBlockOrientations
{
	unknown,
	forwards,
	left,
	right,
	backwards,
	up,
	down,
	error,
	leftroll,
	rightroll,
	stimulus,
	all
}
