/*
 * Four difficulties, valued 0 to 3; Easy is the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum DesignDifficulty
	{
		Easy,
		Regular,
		Expert,
		Godly
	}
}
