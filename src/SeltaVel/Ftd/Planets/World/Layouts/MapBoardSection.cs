/*
 * Holds one board section of the world map: a square grid of terrain entries plus area, ownership
 * and garrison data for that section. The constructor fills every grid cell with a terrain entry
 * that carries this section's board coordinates and the cell's own array indices. After loading,
 * PostLoadInitiate resolves AreaId through the areas collection. Capture and build checks go
 * through the board-section permission query, and the fog-of-war tile is looked up on first access
 * and then cached.
 */
using System;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Fow;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.World.Areas;
using SeltaVel.FromTheDepths.Planets.Map;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Layouts
{
	public class MapBoardSection
	{
		/// <summary>
		/// terrainsPerBoard sets both grid dimensions, so 5 gives 25 entries; the first index (i)
		/// becomes TerrainArrayEast and the second (j) becomes TerrainArrayNorth.
		/// </summary>
		public MapBoardSection(BoardCoord boardSectionCoords, int terrainsPerBoard)
		{
			BoardSectionCoords     = boardSectionCoords;
			this.Terrains          = new MapTerrainInfo[terrainsPerBoard, terrainsPerBoard];
			int terrainsPerBoard2 = terrainsPerBoard;
			for (int i = 0; i < terrainsPerBoard2; i++)
			{
				for (int j = 0; j < terrainsPerBoard; j++)
				{
					var terrainCoord = new BoardAndTerrainCoord
					         {
						         BoardEast        = BoardSectionCoords.BoardEast,
						         BoardNorth       = BoardSectionCoords.BoardNorth,
						         TerrainArrayEast = i,
						         TerrainArrayNorth = j
					         };
					this.Terrains[i, j] = new MapTerrainInfo(terrainCoord);
				}
			}

			AreaId               = new ObjectId(false);
			FactionOwnedBy       = new ObjectId(false);
			FactionHistoricallyOwnedBy = new ObjectId(false);
		}

		public void PostLoadInitiate(WorldSpecificationAreas areas)
		{
			// Replaces the stored AreaId with whatever areas.GetId returns for it, so Area looks
			// up the collection's id.
			AreaId = areas.GetId(AreaId);
		}

		public bool CanBeCaptureBy(ObjectId factionId, Func<ObjectId, ObjectId, bool> _isAtWar = null)
		{
			// A null delegate falls back to GAME_STATE.AttackLogic, and the same delegate is
			// passed on to the permission query.
			if (_isAtWar == null)
			{
				_isAtWar = GAME_STATE.AttackLogic;
			}

			// A faction that is not at war with the current owner can never capture, whatever else
			// holds.
			if (!_isAtWar(factionId, FactionOwnedBy))
			{
				return false;
			}

			// Compared with == rather than HasFlag, so only a permission exactly equal to
			// NextToOwn passes here.
			if (StaticWorld.GetBoardSectionPermission(BoardSectionCoords, factionId, _isAtWar) ==
			    BoardSectionPermission.NextToOwn)
			{
				return true;
			}

			// A faction whose territory size is below 0.01 may capture any section whose owner it
			// is at war with; under unit testing this branch is not evaluated and the method
			// returns false.
			if (!Get.IsUnitTesting &&
			    InstanceSpecification.i.Factions.GetFaction(factionId).Control.TerritorialAssets.TerritorySize() < 0.01f)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Outside campaigns building is always allowed; in a campaign the section's permission
		/// must include the NextToAllied flag, and a null _isAtWar reaches the permission query
		/// unchanged.
		/// </summary>
		public bool CanBuildBlocks(ObjectId factionId, Func<ObjectId, ObjectId, bool> _isAtWar = null)
		{
			return !InstanceSpecification.i.Header.IsAnyCampaign ||
			       StaticWorld.GetBoardSectionPermission(BoardSectionCoords, factionId, _isAtWar)
				       .HasFlag(BoardSectionPermission.NextToAllied);
		}

		/// <summary>
		/// Cache behind FowTile, kept out of both serializers.
		/// </summary>
		[NonSerialized, JsonIgnore] private FoWTileInfo _fowTile;

		public ObjectId AreaId { get; set; }

		[JsonIgnore] public MapArea Area
		{
			get
			{
				return WorldSpecification.i.Areas.GetArea(AreaId);
			}
		}

		public BoardCoord BoardSectionCoords { get; set; }

		/// <summary>
		/// Resolved on first read from the section's universal position, converted to main-frame
		/// and then map-local coordinates; it is reused afterwards unless the setter replaces it.
		/// </summary>
		[JsonIgnore] public FoWTileInfo FowTile
		{
			get
			{
				if (this._fowTile == null)
				{
					var universalPosition = StaticCoordTransforms.BoardSectionToUniversalPosition(BoardSectionCoords);
					var framePosition = PlanetList.MainFrame.UniversalPositionToFramePosition(universalPosition);
					this._fowTile = FoWManager.Instance.GetTileFromWorldPosition(MapToWorld.GameWorldToLocalOnMap(framePosition));
				}

				return this._fowTile;
			}
			set
			{
				this._fowTile = value;
			}
		}

		/// <summary>
		/// Reading this forces the fog tile lookup if it has not happened yet.
		/// </summary>
		[JsonIgnore] public bool Visible
		{
			get
			{
				return this.FowTile.IsVisible;
			}
		}

		[JsonIgnore] public bool IsResourceZone
		{
			get
			{
				// Recomputed on every read; nothing is cached.
				return StaticResourceZoneHelper.IsThereAResourceZoneInThisBoardSection(BoardSectionCoords);
			}
		}

		/// <summary>
		/// Visits every non-null terrain entry in east-major order; null cells are skipped.
		/// </summary>
		public void AllTerrainFn(Action<MapTerrainInfo> fn)
		{
			for (int i = 0; i < this.Terrains.GetLength(0); i++)
			{
				for (int j = 0; j < this.Terrains.GetLength(1); j++)
				{
					if (this.Terrains[i, j] != null)
					{
						fn(this.Terrains[i, j]);
					}
				}
			}
		}

		public MapTerrainInfo[,] Terrains { get; set; }

		public Vector3 GarrisonLocation { get; set; }

		public Vector3? LandGarrisonLocation { get; set; }

		/// <summary>
		/// Neither ownership id is written to JSON.
		/// </summary>
		[JsonIgnore] public ObjectId FactionOwnedBy { get; set; }

		[JsonIgnore] public ObjectId FactionHistoricallyOwnedBy { get; set; }

		/// <summary>
		/// Detaches each terrain entry from its TerrainParent through the latch built in
		/// MapTerrainInfo's constructor.
		/// </summary>
		public void ClearInPlay()
		{
			for (int i = 0; i < this.Terrains.GetLength(0); i++)
			{
				for (int j = 0; j < this.Terrains.GetLength(1); j++)
				{
					if (this.Terrains[i, j] != null)
					{
						this.Terrains[i, j].TerrainParentLatch.Unlatch();
					}
				}
			}
		}

		/// <summary>
		/// Copies area, ownership and the garrison location only; LandGarrisonLocation, coordinates
		/// and terrains stay as they are on the target.
		/// </summary>
		public void CopyVariablesTo(MapBoardSection MBS)
		{
			MBS.AreaId                 = AreaId;
			MBS.FactionOwnedBy       = FactionOwnedBy;
			MBS.FactionHistoricallyOwnedBy = FactionHistoricallyOwnedBy;
			MBS.GarrisonLocation          = GarrisonLocation;
		}

		public void SetGarrisonLocation(Vector3 lp)
		{
			// The limit is 80% of half the section size: with the defaults, 1024 × 5 = 5120, half
			// is 2560, and the limit is 2048; only x and z are clamped, y is kept.
			float limit = WorldSpecification.i.BoardLayout.BoardSectionSize / 2f * 0.8f;
			lp.x              = Mathf.Clamp(lp.x, -limit, limit);
			lp.z              = Mathf.Clamp(lp.z, -limit, limit);
			this.GarrisonLocation = lp;
		}

		/// <summary>
		/// Null clears the land garrison; any other value gets the same clamp as
		/// SetGarrisonLocation.
		/// </summary>
		public void SetLandGarrisonLocation(Vector3? lp)
		{
			if (lp == null)
			{
				this.LandGarrisonLocation = null;
			}
			else
			{
				var value = lp.Value;
				float   limit   = WorldSpecification.i.BoardLayout.BoardSectionSize / 2f * 0.8f;
				value.x                 = Mathf.Clamp(value.x, -limit, limit);
				value.z                 = Mathf.Clamp(value.z, -limit, limit);
				this.LandGarrisonLocation = new Vector3?(value);
			}
		}

		public MapTerrainInfo GetTerrain(int terrainArrayEast, int terrainArrayNorth)
		{
			// Indices outside the grid return null instead of throwing.
			if (terrainArrayEast >= 0 && terrainArrayNorth >= 0 && terrainArrayEast < this.Terrains.GetLength(0) &&
			    terrainArrayNorth < this.Terrains.GetLength(1))
			{
				return this.Terrains[terrainArrayEast, terrainArrayNorth];
			}

			return null;
		}
	}
}
