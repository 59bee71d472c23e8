/// <summary>
/// Six controller modes, from air at 0 as the default through thruster at 5.
/// </summary>
public enum enumConstructableControllerModes
{
	air,
	spinblock,
	fortress,
	complex,
	waterSimple,
	thruster
}
