// Replacement for the framework's planet information of a frame (which planet the frame is on), written from its callers.
namespace SeltaVel.Core.UniverseRepresentation.Positioning.Frames
{
	public class FramePlanetInfo
	{
		/// <summary>The frame's planet: the one set, or else the first planet in play.</summary>
		public IPlanetConstants Planet
		{
			get => _planet ?? (PlanetList.All.Count > 0 ? PlanetList.All[0] : null);
			set => _planet = value;
		}

		IPlanetConstants _planet;
	}
}
