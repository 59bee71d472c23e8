/// <summary>
/// Three aim kinds: none at 0 as the default, then point and direction.
/// </summary>
public enum enumAimType
{
	none,
	point,
	direction
}
