/// <summary>
/// Fleet kinds: stationary or moving, with unknown as 0.
/// </summary>
public enum enumFleetType
{
	unknown,
	stationary,
	moving
}
