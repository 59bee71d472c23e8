using SeltaVel.Ftd.Planets.Instances.Headers;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Fow
{
	/// <summary>
	/// The fog of war over the map: a square grid of tiles over the map's local coordinates.
	/// Each friendly viewer lights the tiles within its view radius; a lit tile is visible and
	/// becomes explored for good. The instance's fog type decides the rest: None shows
	/// everything, VisibleOrDiscovered starts with everything explored.
	/// </summary>
	public class FoWEngine : IFowManager
	{
		/// <summary>Tiles along each side of the grid (chosen here; saved grids of another size are rescaled).</summary>
		public const int TilesAcross = 256;

		private readonly GameObjectBag _viewers = new GameObjectBag();

		/// <summary>How many friendly viewers see each tile.</summary>
		private readonly int[,] _seenBy = new int[TilesAcross, TilesAcross];

		private readonly bool[,] _explored = new bool[TilesAcross, TilesAcross];

		private readonly FoWTileInfo[,] _tiles = new FoWTileInfo[TilesAcross, TilesAcross];

		/// <summary>Answers positions off the map: never visible.</summary>
		private readonly FoWTileInfo _offMap = new FoWTileInfo();

		private FogOfWarType _type = FogOfWarType.None;

		/// <summary>Width of the map in map units, centred on the local origin.</summary>
		private float _mapSize = 1000f;

		private int _lastUpdateFrame = -1;

		public FoWEngine()
		{
			for (int x = 0; x < TilesAcross; x++)
			{
				for (int z = 0; z < TilesAcross; z++)
				{
					_tiles[x, z] = new FoWTileInfo();
				}
			}
			RefreshTiles();
		}

		public void AddViewer(I_FoWPlayerUnit viewer)
		{
			viewer.BagIndex = _viewers.Add(viewer);
			viewer.PreviousTileX = -1;
			viewer.PreviousTileZ = -1;
			_lastUpdateFrame = -1;
		}

		public void RemoveViewer(I_FoWPlayerUnit viewer)
		{
			if (viewer.BagIndex < 0 || viewer.BagIndex >= _viewers.Count || _viewers.GetAt(viewer.BagIndex) != viewer)
			{
				return;
			}
			RemoveAt(viewer.BagIndex);
		}

		public bool[,] GetExplored()
		{
			return (bool[,])_explored.Clone();
		}

		/// <summary>Takes back a saved grid, rescaled to this grid's size.</summary>
		public void SetExplored(bool[,] progressionFoWExplored)
		{
			if (progressionFoWExplored == null || progressionFoWExplored.GetLength(0) == 0 || progressionFoWExplored.GetLength(1) == 0)
			{
				return;
			}
			int sizeX = progressionFoWExplored.GetLength(0);
			int sizeZ = progressionFoWExplored.GetLength(1);
			for (int x = 0; x < TilesAcross; x++)
			{
				for (int z = 0; z < TilesAcross; z++)
				{
					_explored[x, z] |= progressionFoWExplored[x * sizeX / TilesAcross, z * sizeZ / TilesAcross];
				}
			}
			RefreshTiles();
		}

		/// <summary>
		/// A new game or mode: the fog type is read again, the grid starts unseen and unexplored,
		/// and every viewer is lit again at its next update.
		/// </summary>
		public void SetFowAfterGameChange()
		{
			_type = InstanceSpecification.i.Header.CommonSettings.IsFogOfWarActuallyActive();
			System.Array.Clear(_seenBy, 0, _seenBy.Length);
			System.Array.Clear(_explored, 0, _explored.Length);
			for (int i = 0; i < _viewers.Count; i++)
			{
				I_FoWPlayerUnit viewer = _viewers.GetAt(i);
				viewer.PreviousTileX = -1;
				viewer.PreviousTileZ = -1;
			}
			_lastUpdateFrame = -1;
			RefreshTiles();
		}

		public FoWTileInfo GetTileFromWorldPosition(Vector3 worldPOsition)
		{
			UpdateViewers();
			int x;
			int z;
			return TileOf(worldPOsition, out x, out z) ? _tiles[x, z] : _offMap;
		}

		public bool GetVisibleFromWorldPosition(Vector3 worldPosition)
		{
			return GetTileFromWorldPosition(worldPosition).IsVisible;
		}

		/// <summary>The map's centre and width; the tiles span the width around the local origin.</summary>
		public void UpdateMapPosition(Vector3 mapCentre, float i)
		{
			if (i > 0f)
			{
				_mapSize = i;
			}
		}

		private bool TileOf(Vector3 localOnMap, out int x, out int z)
		{
			x = Mathf.FloorToInt((localOnMap.x / _mapSize + 0.5f) * TilesAcross);
			z = Mathf.FloorToInt((localOnMap.z / _mapSize + 0.5f) * TilesAcross);
			return x >= 0 && z >= 0 && x < TilesAcross && z < TilesAcross;
		}

		/// <summary>
		/// Once a frame: viewers that are gone or no longer friendly are dropped, and viewers that
		/// moved to another tile or changed radius are lit afresh.
		/// </summary>
		private void UpdateViewers()
		{
			if (_lastUpdateFrame == Time.frameCount)
			{
				return;
			}
			_lastUpdateFrame = Time.frameCount;
			bool changed = false;
			for (int i = _viewers.Count - 1; i >= 0; i--)
			{
				I_FoWPlayerUnit viewer = _viewers.GetAt(i);
				if (viewer.Deleted || !viewer.IsFriendly)
				{
					RemoveAt(i);
					changed = true;
					continue;
				}
				int x;
				int z;
				TileOf(viewer.MapPosition, out x, out z);
				viewer.HasChanged = x != viewer.PreviousTileX || z != viewer.PreviousTileZ || viewer.ViewRadiusInTiles != viewer.PreviousRadiusInTiles;
				if (viewer.HasChanged)
				{
					Light(viewer, -1);
					viewer.PreviousTileX = (short)x;
					viewer.PreviousTileZ = (short)z;
					viewer.PreviousRadiusInTiles = viewer.ViewRadiusInTiles;
					Light(viewer, 1);
					changed = true;
				}
			}
			if (changed)
			{
				RefreshTiles();
			}
		}

		private void RemoveAt(int index)
		{
			I_FoWPlayerUnit viewer = _viewers.GetAt(index);
			Light(viewer, -1);
			_viewers.RemoveAt(index);
			// The last viewer fills the gap.
			if (index < _viewers.Count)
			{
				_viewers.GetAt(index).BagIndex = (short)index;
			}
			viewer.BagIndex = -1;
			viewer.PreviousTileX = -1;
			viewer.PreviousTileZ = -1;
			RefreshTiles();
		}

		/// <summary>Adds (1) or takes back (-1) a viewer's light on the tiles of its last position.</summary>
		private void Light(I_FoWPlayerUnit viewer, int change)
		{
			if (viewer.PreviousTileX < 0 || viewer.PreviousTileZ < 0)
			{
				return;
			}
			int radius = viewer.PreviousRadiusInTiles;
			for (int x = Mathf.Max(0, viewer.PreviousTileX - radius); x <= Mathf.Min(TilesAcross - 1, viewer.PreviousTileX + radius); x++)
			{
				for (int z = Mathf.Max(0, viewer.PreviousTileZ - radius); z <= Mathf.Min(TilesAcross - 1, viewer.PreviousTileZ + radius); z++)
				{
					int dx = x - viewer.PreviousTileX;
					int dz = z - viewer.PreviousTileZ;
					if (dx * dx + dz * dz > radius * radius)
					{
						continue;
					}
					_seenBy[x, z] = Mathf.Max(0, _seenBy[x, z] + change);
					if (change > 0)
					{
						_explored[x, z] = true;
					}
				}
			}
		}

		private void RefreshTiles()
		{
			bool allVisible = _type == FogOfWarType.None;
			bool allExplored = _type != FogOfWarType.Standard;
			_offMap.IsVisible = allVisible;
			_offMap.IsExplored = allExplored;
			for (int x = 0; x < TilesAcross; x++)
			{
				for (int z = 0; z < TilesAcross; z++)
				{
					FoWTileInfo tile = _tiles[x, z];
					tile.IsVisible = allVisible || _seenBy[x, z] > 0;
					tile.IsExplored = allExplored || _explored[x, z];
					tile.SeenLightValue = tile.IsVisible ? 1f : 0f;
				}
			}
		}
	}
}
