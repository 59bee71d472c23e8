/*
 * Two instance statuses; Visible is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum InstanceStatus
	{
		Visible,
		Hidden
	}
}
