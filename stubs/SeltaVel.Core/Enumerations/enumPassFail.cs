// Replacement for the framework's enumPassFail (whether a condition passes, fails or is undecided), written from its callers.
namespace SeltaVel.Core.Enumerations
{
	public enum enumPassFail
	{
		Pass,
		Fail,
		pass,
		fail,
		pending
	}
}
