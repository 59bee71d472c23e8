// Replacement for the framework's World, written from its callers.
using SeltaVel.StrategicAi.AIWorld;
using SeltaVel.StrategicAi.AIWorld.Storage;
using SeltaVel.StrategicAi.Teams;

namespace SeltaVel.StrategicAi.Tiles
{
	/// <summary>
	/// The strategic map: its tiles and who owns them, its resource zones and dumps, the game time
	/// and the blockading range.
	/// </summary>
	public class World
	{
		public World(WorldTiles tiles)
		{
			Tiles = tiles;
		}

		public WorldTiles Tiles { get; set; }

		public ResourceZones ResourceZones { get; set; } = new ResourceZones();

		public ResourceDumps ResourceDumps { get; set; } = new ResourceDumps();

		public float Time { get; set; }

		public float BlockadingRange { get; set; }

		public int HorizontalTiles
		{
			get
			{
				return Tiles.HorizontalTiles;
			}
		}

		public int VerticalTiles
		{
			get
			{
				return Tiles.VerticalTiles;
			}
		}

		public Tile[,] TilesArray
		{
			get
			{
				return Tiles.TilesArray;
			}
		}

		public void SetTime(float time)
		{
			Time = time;
		}

		public Tile GetTile(int x, int y)
		{
			return Tiles.GetTile(x, y);
		}

		public void SetTileOwner(Tile tile, Team owner)
		{
			tile.Owner = owner;
		}
	}
}
