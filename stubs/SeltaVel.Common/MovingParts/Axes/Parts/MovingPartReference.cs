// Replacement for the framework's MovingPartReference, written from its callers.

namespace SeltaVel.Common.MovingParts.Axes.Parts
{
	/// <summary>
	/// What a moving part's angle is measured from.
	/// </summary>
	public enum MovingPartReference
	{
		Construct,
		Specified,
		SteamEnginePart
	}
}
