/*
 * Four overlay positions valued 0 to 3; Top is default.
 */
namespace SeltaVel.PlayerProfiles.BuildingBarStuff
{
	public enum OverlayPosition
	{
		Top,
		Left,
		Right,
		Bottom
	}
}
