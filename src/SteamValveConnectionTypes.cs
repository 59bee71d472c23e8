/// <summary>
/// Single connection kind, Valve, equal to 0 and so the default value.
/// </summary>
public enum SteamValveConnectionTypes
{
	Valve
}
