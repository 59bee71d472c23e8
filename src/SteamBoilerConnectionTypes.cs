/// <summary>
/// Single connection kind, Boiler, at 0 and so the default value.
/// </summary>
public enum SteamBoilerConnectionTypes
{
	Boiler
}
