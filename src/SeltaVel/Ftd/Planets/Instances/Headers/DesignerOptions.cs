/*
 * Four designer options, valued 0 to 3; Off is default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum DesignerOptions
	{
		Off,
		Limited,
		MultiplayerDesigner,
		FullDesigner
	}
}
