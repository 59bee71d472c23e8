// Replacement for the framework's EveryFrameChecker_FixedUpdate, written from its callers.
namespace SeltaVel.Core.Timing
{
	/// <summary>A check made once each physics step. Its one caller only keeps an instance, so it has no members yet.</summary>
	public class EveryFrameChecker_FixedUpdate
	{
	}
}
