/// <summary>
/// Three emission states: smoke 0, flame 1, stopped 2.
/// </summary>
public enum EmissionType
{
	smoke,
	flame,
	stopped
}
