/*
 * Three distance change methods; SnapToTargetDistance is value 0 and the default.
 */
namespace SeltaVel.Ftd.Avatar.Movement
{
	public enum DistanceChangeMethod
	{
		SnapToTargetDistance,
		MaintainCurrentFocusDistance,
		DoingStrategicFocus
	}
}
