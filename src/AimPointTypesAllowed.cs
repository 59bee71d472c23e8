/// <summary>
/// Pair of aim-point flags; All() returns both IR and Cluster set true.
/// </summary>
public struct AimPointTypesAllowed
{
	public bool IR { get; set; }

	public bool Cluster { get; set; }

	public static AimPointTypesAllowed All()
	{
		return new AimPointTypesAllowed
		{
			IR = true,
			Cluster = true
		};
	}
}
