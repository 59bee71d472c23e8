// Replacement for the framework's WorldTiles, written from its callers.
using System;
using Newtonsoft.Json;
using SeltaVel.Core.Types;
using SeltaVel.StrategicAi.Tiles;

namespace SeltaVel.StrategicAi.AIWorld.Storage
{
	/// <summary>
	/// The grid of board-section tiles of the strategic map, their size and offset, and the travel
	/// graph between them.
	/// </summary>
	public class WorldTiles
	{
		public WorldTiles(int horizontalTiles, int verticalTiles, float tileWidth, float tileHeight, Vector2i offset, int terrainsPerBoard)
		{
			HorizontalTiles = horizontalTiles;
			VerticalTiles = verticalTiles;
			TileWidth = tileWidth;
			TileHeight = tileHeight;
			Offset = offset;
			TerrainsPerBoard = terrainsPerBoard;
			TilesArray = new Tile[horizontalTiles, verticalTiles];
			for (int x = 0; x < horizontalTiles; x++)
			{
				for (int y = 0; y < verticalTiles; y++)
				{
					TilesArray[x, y] = new Tile(x, y);
				}
			}
		}

		public int HorizontalTiles { get; set; }

		public int VerticalTiles { get; set; }

		public float TileWidth { get; set; }

		public float TileHeight { get; set; }

		public Vector2i Offset { get; set; }

		public int TerrainsPerBoard { get; set; }

		public Tile[,] TilesArray { get; set; }

		/// <summary>The travel graph; built again from the world's specification rather than saved.</summary>
		[JsonIgnore]
		public StrategicPathfinder Pathfinder { get; set; }

		public void InitializePathfinder(Func<Vector3d, bool> isEngageableFromWater, Func<Vector3d, bool> isEngageableFromLand)
		{
			Pathfinder = new StrategicPathfinder(isEngageableFromWater, isEngageableFromLand);
		}

		public Tile GetTile(int x, int y)
		{
			return TilesArray[x, y];
		}
	}
}
