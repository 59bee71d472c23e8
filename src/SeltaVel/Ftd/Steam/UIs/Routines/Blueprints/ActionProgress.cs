/*
 * Four progress states valued 0 to 3; Idle is default.
 */
namespace SeltaVel.Ftd.Steam.UIs.Routines.Blueprints
{
	public enum ActionProgress
	{
		Idle,
		Working,
		Done,
		Failed
	}
}
