/*
 * Two assessment types; ActiveInstance is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	public enum AssessmentType
	{
		ActiveInstance,
		LobbyInstance
	}
}
