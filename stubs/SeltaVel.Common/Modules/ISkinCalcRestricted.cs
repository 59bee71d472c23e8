// Replacement for the framework's ISkinCalcRestricted, written from its callers.

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// A construct's skin calculation, as blocks see it.
	/// </summary>
	public interface ISkinCalcRestricted
	{
		int ExposedFaceCount { get; }
	}
}
