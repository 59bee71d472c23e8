/// <summary>
/// Single connection kind, Turbine, equal to 0 and so the default value.
/// </summary>
public enum SteamTurbineConnectionTypes
{
	Turbine
}
