// Replacement for the framework's IProfile, written from its callers.
namespace SeltaVel.Profiling
{
	/// <summary>
	/// A named timer. Start gives the time it started at (in seconds); Finish adds the time since
	/// that start (or since the last Start when none is given) and counts one more run.
	/// </summary>
	public interface IProfile
	{
		float Start();

		void Finish(float start = -1f);
	}
}
