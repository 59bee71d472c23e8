// Replacement for the framework's UniMath (altitude and sea sums for a frame), written from its callers.
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;

namespace SeltaVel.Core.UniverseRepresentation
{
	public static class UniMath
	{
		/// <summary>Sums for whatever the main frame is at the time.</summary>
		public static FrameMath MainFrame { get; } = new FrameMath(() => PlanetList.MainFrame);

		public static FrameMath Frame(UniversalFrame frame)
		{
			return new FrameMath(() => frame);
		}
	}
}
