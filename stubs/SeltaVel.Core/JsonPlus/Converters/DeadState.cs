// Replacement for the framework's DeadState (whether a construct is alive, dead or being cleaned up), written from its callers.
namespace SeltaVel.Core.JsonPlus.Converters
{
	public enum DeadState
	{
		Alive,
		Dead,
		Debris,
		Ok,
		A,
		MarkedForCleanup,
		DeadStart,
		PermanentlyDead
	}
}
