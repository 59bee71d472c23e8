/*
 * Two reference frames; OriginPolar is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.SpawnPositionConstraints
{
	public enum SpawnConstraintReferenceFrame
	{
		OriginPolar,
		OriginCartesian
	}
}
