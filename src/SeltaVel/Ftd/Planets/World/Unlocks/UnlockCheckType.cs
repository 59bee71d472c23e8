/*
 * Three unlock checks valued 0 to 2; ExperienceLevel is default.
 */
namespace SeltaVel.Ftd.Planets.World.Unlocks
{
	public enum UnlockCheckType
	{
		ExperienceLevel,
		MissionCompletion,
		PermanentlyLocked
	}
}
