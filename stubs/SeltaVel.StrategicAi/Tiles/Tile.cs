// Replacement for the framework's Tile, written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.StrategicAi.Teams;

namespace SeltaVel.StrategicAi.Tiles
{
	/// <summary>
	/// One board section of the strategic map: its place in the grid, who holds it, who held it
	/// historically, and where its garrisons stand.
	/// </summary>
	public class Tile
	{
		public Tile(int indexX, int indexY)
		{
			IndexX = indexX;
			IndexY = indexY;
		}

		public int IndexX { get; set; }

		public int IndexY { get; set; }

		public Team Owner { get; set; }

		public Team HistoricOwner { get; set; }

		public Vector3d GarrisonLocation { get; set; }

		/// <summary>Where a land garrison stands, or null when the section has none.</summary>
		public Vector3d? LandGarrisonLocation { get; set; }

		public void SetHistoricOwner(Team owner)
		{
			HistoricOwner = owner;
		}

		public void SetGarrisonLocations(Vector3d garrisonLocation, Vector3d? landGarrisonLocation)
		{
			GarrisonLocation = garrisonLocation;
			LandGarrisonLocation = landGarrisonLocation;
		}
	}
}
