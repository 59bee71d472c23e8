/// <summary>
/// Result of asking to pull a force from play: OK, or the reason it is refused.
/// </summary>
public enum enumForcePullPermission
{
	OK,
	notInPlay,
	wrongGameMode,
	retreat,
	currentlyScrapping,
	withdraw,
	suppressed,
    ItsADrone,
    Deleted
}
