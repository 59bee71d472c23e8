/// <summary>
/// Five camera states, from firstPerson at 0 as the default through unparented at 4.
/// </summary>
public enum enumCameraState
{
	firstPerson,
	detached,
	fixedOutside,
	positionOrbit,
	unparented
}
