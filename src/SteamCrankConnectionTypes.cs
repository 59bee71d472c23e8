/// <summary>
/// Three steam crank connection kinds: Crank 0, Piston 1 and Generator 2.
/// </summary>
public enum SteamCrankConnectionTypes
{
	Crank,
	Piston,
	Generator
}
