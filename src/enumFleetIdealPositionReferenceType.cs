/// <summary>
/// Whether a fleet's ideal position is referenced to a point or to a fleet.
/// </summary>
public enum enumFleetIdealPositionReferenceType
{
	point,
	fleet
}
