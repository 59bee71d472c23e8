/// <summary>
/// Six commander activities, from off at 0, which is the default, to fleetmove at 5.
/// </summary>
public enum enumCommanderActivity
{
	off,
	on,
	combat,
	follow,
	patrol,
	fleetmove
}
