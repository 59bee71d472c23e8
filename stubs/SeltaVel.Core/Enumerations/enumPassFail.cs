// Replacement for the framework's enumPassFail (whether a condition passes, fails or is undecided), written from its callers.
namespace SeltaVel.Core.Enumerations
{
	public enum enumPassFail
	{
		Pass,
		Fail,
		// The game's code writes both spellings for the same outcome.
		pass = Pass,
		fail = Fail,
		pending
	}
}
