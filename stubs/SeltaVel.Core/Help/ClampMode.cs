// Replacement for the framework's ClampMode (how a value that leaves its range is brought back), written from its callers.
namespace SeltaVel.Core.Help
{
	public enum ClampMode
	{
		/// <summary>Held at the nearer end of the range.</summary>
		Clamp,

		/// <summary>Wrapped round to the other end of the range, as an angle is.</summary>
		Wrap
	}
}
