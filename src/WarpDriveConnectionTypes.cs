/// <summary>
/// Three warp drive connection kinds: Rods 0, Terminators 1 and Chargers 2.
/// </summary>
public enum WarpDriveConnectionTypes
{
	Rods,
	Terminators,
	Chargers
}
