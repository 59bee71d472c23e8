/*
 * Stores one terrain tile's generation parameters: biome, Perlin seed, frequency and octaves, base
 * height, height scale and four edge heights, together with the tile's coordinates. Generator
 * builds the noise source lazily and rebuilds it when seed, frequency or octaves change. Each read
 * stamps an access time, so WipeTerrainIfUnused can drop an idle generator. ApplyEdgeEffect maps a
 * raw noise value into this tile's height range, pulling the base height toward the edge heights
 * near borders that have one. MergeEdges and SetEdgesBasedOnBiome derive those edge heights from
 * the neighbouring tiles.
 */
using System;
using System.Linq;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Planets.Instances.Fow;
using SeltaVel.Ftd.Terrain;
using SeltaVel.FromTheDepths.Planets.Map;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Layouts
{
	[Serializable]
	public class MapTerrainInfo
	{
		/// <summary>
		/// Cached noise source; null until Generator is read, and nulled again by
		/// WipeTerrainIfUnused.
		/// </summary>
		[JsonIgnore] private PerlinNoise _generator;

		/// <summary>
		/// Refreshed on every Generator read; WipeTerrainIfUnused checks it against 60.
		/// </summary>
		[JsonIgnore] private GameTime _terrainAccessTime = new GameTime();

		public enumBiome Biome { get; set; }

		public float HeightScale { get; set; }

		public int Seed { get; set; }

		public float BaseHeight { get; set; }

		public int PerlinFrequency { get; set; }

		public int PerlinOctaves { get; set; }

		/// <summary>
		/// Edge heights are in base-height units; a value of exactly 0 reads as unset in the
		/// EdgeSet* properties and in ApplyEdgeEffect.
		/// </summary>
		public float EdgeNorth { get; set; }

		public float EdgeSouth { get; set; }

		public float EdgeEast { get; set; }

		public float EdgeWest { get; set; }

		public BoardAndTerrainCoord BoardAndTerrainCoordinates { get; set; }

		/// <summary>
		/// Any change to Seed, PerlinOctaves or PerlinFrequency takes effect on the next read,
		/// because a mismatch rebuilds the generator.
		/// </summary>
		[JsonIgnore] public PerlinNoise Generator
		{
			get
			{
				_terrainAccessTime.Now();
				if (_generator == null || _generator.Seed != Seed || _generator.Octaves != PerlinOctaves ||
				    _generator.Frequency != PerlinFrequency)
				{
					_generator = new PerlinNoise(PerlinFrequency, 1f, PerlinOctaves, Seed);
				}

				return _generator;
			}
		}

		/// <summary>
		/// Reads the field rather than the property, so it neither builds a generator nor refreshes
		/// the access time; without a generator it reports 0.
		/// </summary>
		public ulong GeneratorMemorySize()
		{
			return _generator != null ? (ulong)_generator.MemorySize() : 0UL;
		}

		/// <summary>
		/// Only the generator is dropped; the parameters stay, so the next Generator read rebuilds
		/// it from them.
		/// </summary>
		public void WipeTerrainIfUnused()
		{
			if (_terrainAccessTime.Since > 60.0f)
			{
				_generator = null;
			}
		}
		
		[JsonIgnore] public GenericLatch<TerrainParent> TerrainParentLatch;


		/// <summary>
		/// Frequency defaults to 4 and octaves to 5; every other parameter keeps its default of 0,
		/// so no edge starts out set. Latching a TerrainParent points its MapInfoLatch at this
		/// entry, and unlatching clears it.
		/// </summary>
		public MapTerrainInfo(BoardAndTerrainCoord v4)
		{
			BoardAndTerrainCoordinates = v4;
			PerlinFrequency            = 4;
			PerlinOctaves              = 5;
			TerrainParentLatch = new GenericLatch<TerrainParent>(them => { them.MapInfoLatch.LatchToThis(this); },
			                                                     them => { them.MapInfoLatch.Unlatch(); });
		}

		[NonSerialized, JsonIgnore] private FoWTileInfo _fowTile;

		/// <summary>
		/// Resolved on first read by converting the tile's coordinates to a world terrain
		/// coordinate, then to the terrain parent's universal position, then to map-local space;
		/// the result is cached.
		/// </summary>
		[JsonIgnore] public FoWTileInfo FowTile
		{
			get
			{
				if (this._fowTile == null)
				{
					var universalPosition  = StaticCoordTransforms.WorldTerrainCoordToUniversalPositionOfTerrainParent(
						BoardAndTerrainCoordinates.ToWorldTerrainCoord());
					var localPosition = MapToWorld.UniversalPositionToLocalOnMap(universalPosition);
					this._fowTile = FoWManager.Instance.GetTileFromWorldPosition(localPosition);
				}

				return this._fowTile;
			}
			set
			{
				this._fowTile = value;
			}
		}

		[JsonIgnore] public bool Visible
		{
			get
			{
				return this.FowTile.IsVisible;
			}
		}

		/// <summary>
		/// Base height minus half the scale, converted: BaseHeight 0.2 and HeightScale 0.4 convert
		/// 0.0 here and 0.4 for the maximum.
		/// </summary>
		[JsonIgnore] public float MinimumHeightmapValue
		{
			get
			{
				return StaticWorld.BaseHeightToRelativeTerrainHeight(BaseHeight - HeightScale / 2f);
			}
		}

		[JsonIgnore] public float MaximumHeightmapValue
		{
			get
			{
				return StaticWorld.BaseHeightToRelativeTerrainHeight(BaseHeight + HeightScale / 2f);
			}
		}

		/// <summary>
		/// With incCoords false the target keeps its own coordinates; otherwise it gets a new
		/// coordinate object with the same four values.
		/// </summary>
		public void CopyVariablesTo(MapTerrainInfo T, bool incCoords = true)
		{
			T.Biome        = Biome;
			T.HeightScale  = HeightScale;
			T.Seed         = Seed;
			T.BaseHeight   = BaseHeight;
			T.PerlinFrequency = PerlinFrequency;
			T.PerlinOctaves   = PerlinOctaves;
			T.EdgeNorth      = EdgeNorth;
			T.EdgeSouth      = EdgeSouth;
			T.EdgeEast       = EdgeEast;
			T.EdgeWest       = EdgeWest;
			if (incCoords)
			{
				T.BoardAndTerrainCoordinates = new BoardAndTerrainCoord
				                               {
					                               BoardEast        = BoardAndTerrainCoordinates.BoardEast,
					                               BoardNorth       = BoardAndTerrainCoordinates.BoardNorth,
					                               TerrainArrayEast = BoardAndTerrainCoordinates.TerrainArrayEast,
					                               TerrainArrayNorth = BoardAndTerrainCoordinates.TerrainArrayNorth
				                               };
			}
		}

		/// <summary>
		/// Uses exact float equality and also requires identical coordinates.
		/// </summary>
		public bool CompareVariablesTo(MapTerrainInfo T)
		{
			return T.Biome == Biome && T.HeightScale == HeightScale && T.Seed == Seed && T.BaseHeight == BaseHeight &&
			       T.PerlinFrequency == PerlinFrequency && T.PerlinOctaves == PerlinOctaves &&
			       T.EdgeNorth == EdgeNorth && T.EdgeSouth == EdgeSouth && T.EdgeEast == EdgeEast &&
			       T.EdgeWest == EdgeWest &&
			       T.BoardAndTerrainCoordinates.BoardEast == BoardAndTerrainCoordinates.BoardEast &&
			       T.BoardAndTerrainCoordinates.BoardNorth == BoardAndTerrainCoordinates.BoardNorth &&
			       T.BoardAndTerrainCoordinates.TerrainArrayEast == BoardAndTerrainCoordinates.TerrainArrayEast &&
			       T.BoardAndTerrainCoordinates.TerrainArrayNorth == BoardAndTerrainCoordinates.TerrainArrayNorth;
		}

		/// <summary>
		/// Each set edge within EdgeEffectDistance adds weight (edgeDistance − distance to that
		/// edge); the edge heights are averaged by those weights, and the base is blended toward
		/// that average by how close the nearest edge is. North distance is counted down from
		/// HeightMapResolution − 1 along terrainX, and east distance along terrainY. For example,
		/// with edgeDistance 100, resolution 257, only north set and terrainX 236: the distance is
		/// 20, the weight is 80, and the blended base is BaseHeight + 0.8 × (EdgeNorth −
		/// BaseHeight).
		/// </summary>
		public float ApplyEdgeEffect(float inputValue, int terrainX, int terrainY)
		{
			float edgeDistance  = WorldSpecification.i.BoardLayout.EdgeEffectDistance;
			float edgeSum = 0f;
			float weightSum = 0f;
			// Starts at the full distance, so edges at or beyond it add zero weight and leave the
			// blend factor at 0.
			float closest = edgeDistance;

			if (EdgeSetNorth)
			{
				float distanceNorth = WorldSpecification.i.BoardLayout.HeightMapResolution - terrainX - 1;
				distanceNorth = Mathf.Min(distanceNorth, edgeDistance);
				closest = Mathf.Min(closest, distanceNorth);
				edgeSum += EdgeNorth * (edgeDistance - distanceNorth);
				weightSum += edgeDistance - distanceNorth;
			}

			if (EdgeSetEast)
			{
				float distanceEast = WorldSpecification.i.BoardLayout.HeightMapResolution - terrainY - 1;
				distanceEast = Mathf.Min(distanceEast, edgeDistance);
				closest = Mathf.Min(closest, distanceEast);
				edgeSum += EdgeEast * (edgeDistance - distanceEast);
				weightSum += edgeDistance - distanceEast;
			}

			if (EdgeSetSouth)
			{
				float distanceSouth = terrainX;
				distanceSouth = Mathf.Min(distanceSouth, edgeDistance);
				closest = Mathf.Min(closest, distanceSouth);
				edgeSum += EdgeSouth * (edgeDistance - distanceSouth);
				weightSum += edgeDistance - distanceSouth;
			}

			if (EdgeSetWest)
			{
				float distanceWest = terrainY;
				distanceWest = Mathf.Min(distanceWest, edgeDistance);
				closest = Mathf.Min(closest, distanceWest);
				edgeSum += EdgeWest * (edgeDistance - distanceWest);
				weightSum += edgeDistance - distanceWest;
			}

			float result = inputValue;
			// Zero total weight means no set edge lies within reach, and the tile's plain range is
			// used instead.
			if (weightSum > 0f)
			{
				edgeSum /= weightSum;
				float blendedBase        = Mathf.Lerp(BaseHeight, edgeSum, (edgeDistance - closest) / edgeDistance);
				float minimumHeight = StaticWorld.BaseHeightToRelativeTerrainHeight(blendedBase - HeightScale / 2f);
				float maximumHeight = StaticWorld.BaseHeightToRelativeTerrainHeight(blendedBase + HeightScale / 2f);
				// An input of 0 maps to the minimum and an input of 2 maps to the maximum.
				result                      = minimumHeight + inputValue * 0.5f * (maximumHeight - minimumHeight);
			}
			else
			{
				result = MinimumHeightmapValue + inputValue * 0.5f * (MaximumHeightmapValue - MinimumHeightmapValue);
			}

			// Snaps the result to steps of 1/TerrainHeight; with the default depth of 500 that is
			// 0.001.
			result = Mathf.Round(result * WorldSpecification.i.BoardLayout.TerrainHeight) /
			       WorldSpecification.i.BoardLayout.TerrainHeight;
			return result;
		}

		/// <summary>
		/// Zeroing all four edges makes every EdgeSet* false, so ApplyEdgeEffect uses the unblended
		/// range.
		/// </summary>
		public void UnmergeEdges()
		{
			EdgeNorth = 0f;
			EdgeSouth = 0f;
			EdgeWest  = 0f;
			EdgeEast  = 0f;
		}

		[JsonIgnore] public bool EdgeSetNorth
		{
			get
			{
				return EdgeNorth != 0f;
			}
		}

		[JsonIgnore] public bool EdgeSetSouth
		{
			get
			{
				return EdgeSouth != 0f;
			}
		}

		[JsonIgnore] public bool EdgeSetEast
		{
			get
			{
				return EdgeEast != 0f;
			}
		}

		[JsonIgnore] public bool EdgeSetWest
		{
			get
			{
				return EdgeWest != 0f;
			}
		}

		/// <summary>
		/// Compass values other than the four cardinal points leave all edges unchanged.
		/// </summary>
		public void SetEdge(CompassPoint eC, float val)
		{
			switch (eC)
			{
				case CompassPoint.East:
					EdgeEast = val;
					break;
				case CompassPoint.West:
					EdgeWest = val;
					break;
				case CompassPoint.North:
					EdgeNorth = val;
					break;
				case CompassPoint.South:
					EdgeSouth = val;
					break;
			}
		}

		/// <summary>
		/// For each neighbour that CheckCoordinates accepts, the edge becomes the mean of the two
		/// base heights; across a biome change it is capped at −0.25, so 0.1 and −0.3 give −0.25
		/// rather than −0.1. Only this tile is written, and a side with no valid neighbour keeps
		/// its old edge value.
		/// </summary>
		public void MergeEdges()
		{
			float maximumBiomeEdge               = -0.25f;
			BoardAndTerrainCoord boardAndTerrainCoordinates = BoardAndTerrainCoordinates;
			// A fresh copy is taken for each side so the stepping never touches the stored
			// coordinates.
			BoardAndTerrainCoord boardAndTerrainCoord       = boardAndTerrainCoordinates.GetCopy();
			boardAndTerrainCoord.TerrainArrayNorth++;
			if (boardAndTerrainCoord.CheckCoordinates())
			{
				if (boardAndTerrainCoord.TerrainInfo.Biome == Biome)
				{
					EdgeNorth = (boardAndTerrainCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f;
				}
				else
				{
					EdgeNorth = Mathf.Min(maximumBiomeEdge, (boardAndTerrainCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f);
				}
			}

			boardAndTerrainCoord = boardAndTerrainCoordinates.GetCopy();
			boardAndTerrainCoord.TerrainArrayNorth--;
			if (boardAndTerrainCoord.CheckCoordinates())
			{
				if (boardAndTerrainCoord.TerrainInfo.Biome == Biome)
				{
					EdgeSouth = (boardAndTerrainCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f;
				}
				else
				{
					EdgeSouth = Mathf.Min(maximumBiomeEdge, (boardAndTerrainCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f);
				}
			}

			boardAndTerrainCoord = boardAndTerrainCoordinates.GetCopy();
			boardAndTerrainCoord.TerrainArrayEast++;
			if (boardAndTerrainCoord.CheckCoordinates())
			{
				if (boardAndTerrainCoord.TerrainInfo.Biome == Biome)
				{
					EdgeEast = (boardAndTerrainCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f;
				}
				else
				{
					EdgeEast = Mathf.Min(maximumBiomeEdge, (boardAndTerrainCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f);
				}
			}

			boardAndTerrainCoord = boardAndTerrainCoordinates.GetCopy();
			boardAndTerrainCoord.TerrainArrayEast--;
			if (boardAndTerrainCoord.CheckCoordinates())
			{
				if (boardAndTerrainCoord.TerrainInfo.Biome == Biome)
				{
					EdgeWest = (boardAndTerrainCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f;
				}
				else
				{
					EdgeWest = Mathf.Min(maximumBiomeEdge, (boardAndTerrainCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f);
				}
			}
		}

		/// <summary>
		/// Acts only on neighbours of a different biome and writes the same capped mean to both
		/// this edge and the neighbour's facing edge, so the shared border agrees from both sides;
		/// same-biome sides are left unchanged.
		/// </summary>
		public void SetEdgesBasedOnBiome()
		{
			float maximumBiomeEdge          = -0.25f;
			float edge            = 0f;
			BoardAndTerrainCoord boardAndTerrainCoord    = BoardAndTerrainCoordinates;
			BoardAndTerrainCoord neighbourCoord   = boardAndTerrainCoord.GetCopy();
			neighbourCoord.TerrainArrayNorth++;
			if (neighbourCoord.CheckCoordinates() && neighbourCoord.TerrainInfo.Biome != Biome)
			{
				edge = Mathf.Min((neighbourCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f, maximumBiomeEdge);
				EdgeNorth = edge;
				neighbourCoord.TerrainInfo.EdgeSouth = edge;
			}

			neighbourCoord = boardAndTerrainCoord.GetCopy();
			neighbourCoord.TerrainArrayNorth--;
			if (neighbourCoord.CheckCoordinates() && neighbourCoord.TerrainInfo.Biome != Biome)
			{
				edge = Mathf.Min((neighbourCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f, maximumBiomeEdge);
				EdgeSouth = edge;
				neighbourCoord.TerrainInfo.EdgeNorth = edge;
			}

			neighbourCoord = boardAndTerrainCoord.GetCopy();
			neighbourCoord.TerrainArrayEast++;
			if (neighbourCoord.CheckCoordinates() && neighbourCoord.TerrainInfo.Biome != Biome)
			{
				edge = Mathf.Min((neighbourCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f, maximumBiomeEdge);
				EdgeEast = edge;
				neighbourCoord.TerrainInfo.EdgeWest = edge;
			}

			neighbourCoord = boardAndTerrainCoord.GetCopy();
			neighbourCoord.TerrainArrayEast--;
			if (neighbourCoord.CheckCoordinates() && neighbourCoord.TerrainInfo.Biome != Biome)
			{
				edge = Mathf.Min((neighbourCoord.TerrainInfo.BaseHeight + BaseHeight) / 2f, maximumBiomeEdge);
				EdgeWest = edge;
				neighbourCoord.TerrainInfo.EdgeEast = edge;
			}
		}
	}
}
