/// <summary>
/// Kinds of target: vehicle, structure, fortress, person or monster.
/// </summary>
public enum enumTargetType
{
	vehicle,
	structure,
	fortress,
	person,
	monster
}
