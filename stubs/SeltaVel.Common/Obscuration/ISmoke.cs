// Replacement for the framework's ISmoke, written from its callers.

namespace SeltaVel.Common.Obscuration
{
	/// <summary>
	/// A volume of smoke that hides what is behind it.
	/// </summary>
	public interface ISmoke
	{
	}
}
