/// <summary>
/// Single connection kind, Tank, equal to 0 and so the default value.
/// </summary>
public enum SteamTankConnectionTypes
{
	Tank
}
