/*
 * Builds the Strategic Ai world from the campaign specifications. Board sections become tiles with
 * pathfinding nodes and garrison points. The world is then handed to the execution manager through
 * SetWorld, resource zones are copied in, one team is made per faction, and each tile receives its
 * historic owner. The order matters, because historic owners are looked up among the teams created
 * just before that step.
 */
using SeltaVel.Core.Types;
using static SeltaVel.Ftd.Pathfinding.MapTerrainHeightDatabase;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Terrain;
using SeltaVel.StrategicAi;
using SeltaVel.StrategicAi.AIWorld;
using SeltaVel.StrategicAi.AIWorld.Storage;
using SeltaVel.StrategicAi.Teams;
using SeltaVel.StrategicAi.Tiles;
using ResourceZone = SeltaVel.StrategicAi.AIWorld.ResourceZone;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{
    /// <summary>
    /// Creates a populated instance of <see cref="World"/>
    /// </summary>
    public static class WorldCreator
    {
        /// <summary>Retrieves the world tiles converted to tiles used by Strategic Ai.</summary>
        public static WorldTiles GetWorldTiles(WorldSpecification worldSpecification)
        {
            var layout = worldSpecification.BoardLayout;
            // One tile covers a whole board section. For example, a terrain size of 1000 with 4
            // terrains per board gives tiles 4000 across. Tiles are square because the same size
            // is passed for both axes.
            float tileSize = layout.TerrainSize * layout.TerrainsPerBoard;
            WorldTiles tiles = new WorldTiles(layout.EastWestBoardSectionCount, layout.NorthSouthBoardSectionCount, tileSize, tileSize, new Vector2i(StaticWorld.GetBoardSectionOffset(0), StaticWorld.GetBoardSectionOffset(1)), WorldSpecification.i.BoardLayout.TerrainsPerBoard);
            // The pathfinder is initialized with the water and land engagement checks before any
            // nodes are added to it below.
            tiles.InitializePathfinder(EngagementCalculationResults.IsUniversalPositionEngageableFromWater, EngagementCalculationResults.IsUniversalPositionEngageableFromLand);

            //Pathfinding
            tiles.Pathfinder.AddNodesForAltitude(worldSpecification.Distances.Air300Connections, StrategicAi.WorkerObjectsAndInterfaces.TravelModes.Air, 300);
            // Water-locked and land-locked connections each get their own node set at altitude 0,
            // separate from the air set at 300.
            tiles.Pathfinder.AddNodesForAltitude(worldSpecification.Distances.WaterLockedConnections, StrategicAi.WorkerObjectsAndInterfaces.TravelModes.Water, 0f);
            tiles.Pathfinder.AddNodesForAltitude(worldSpecification.Distances.LandLockedConnections, StrategicAi.WorkerObjectsAndInterfaces.TravelModes.Land, 0f);

            for (int x = 0; x < tiles.HorizontalTiles; x++)
            {
                for (int y = 0; y < tiles.VerticalTiles; y++)
                {
                    var tile = tiles.GetTile(x, y);
                    // Tile indices match board section indices, so tile (x, y) takes its garrison
                    // points from section [x, y].
                    var boardSection = layout.BoardSections[x, y];
                    var origin = StaticCoordTransforms.BoardSectionToUniversalPosition(boardSection);
                    // Garrison locations are relative to the section, so each is offset by the
                    // section's universal origin. A section without a land garrison passes null
                    // instead of an offset point.
                    tile.SetGarrisonLocations(origin + boardSection.GarrisonLocation, boardSection.LandGarrisonLocation == null ? (Vector3d?)null : origin + boardSection.LandGarrisonLocation.Value);

                }
            }
            return tiles;
        }

        /// <summary>
        /// Creates the tiles needed for the campaign map.
        /// </summary>
        public static World CreateWorld(ExecutionManager executionManager, InstanceSpecification instanceSpecification, FactionSpecifications factionSpecifications, WorldSpecification worldSpecification)
        {
            var tiles = GetWorldTiles(worldSpecification);
            World world = new World(tiles);
            executionManager.SetWorld(world);
            CreateResourceZones(world, instanceSpecification);
            // CreateTeams has to run before SetHistoricOwners, which resolves owners through
            // executionManager.Teams.
            CreateTeams(executionManager, world, factionSpecifications);
            SetHistoricOwners(executionManager, world, worldSpecification);
            return world;
        }

        public static void CreateTeams(ExecutionManager executionManager, World world, FactionSpecifications factions)
        {
            foreach (var faction in factions.Factions)
            {
                // Each faction id is copied into its team. The team counts as under AI control
                // only when the faction's controller is AI_General.
                var team = new Team(world, faction.Id.Copy(), faction.Name, faction.InstanceOfFaction.eController == FactionController.AI_General);
                // These costs are reciprocals of the conversion ratios; a ratio of 5 gives 0.2
                // material per unit of fuel.
                team.MaterialCostPerFuel = 1d / GameConstants.MaterialToFuelRatio;
                team.MaterialCostPerAmmo = 1d / GameConstants.MaterialToAmmoRatio;
                executionManager.Teams.Add(team);
            }
        }

        public static void SetHistoricOwners(ExecutionManager executionManager, World world, WorldSpecification worldSpecification)
        {
            //Set historic owners of tiles
            foreach (var tile in world.TilesArray)
            {
                // Each tile is matched to its board section by IndexX and IndexY.
                var mapBoardSection = worldSpecification.BoardLayout.BoardSections[tile.IndexX, tile.IndexY];
                Team owner;
                executionManager.Teams.GetTeam(mapBoardSection.FactionHistoricallyOwnedBy, out owner);
                tile.SetHistoricOwner(owner);
            }
        }

        public static void CreateResourceZones(World world, InstanceSpecification instanceSpecification)
        {
            foreach (var resourceZone in instanceSpecification.ResourceZones.Zones)
            {
                var stratAIResourceZone = new ResourceZone(resourceZone.Id, resourceZone.WorldPosition, resourceZone.Material.Growth, resourceZone.Radius);
                // A zone whose centre lies at or below altitude 0 is marked as on water, the same
                // test that IsOnWater applies.
                float altitude = StaticTerrainAltitude.AltitudeForUniversalPosition(stratAIResourceZone.Position);
                if (altitude <= 0)
                {
                    stratAIResourceZone.OnWater = true;
                }
                else
                {
                    stratAIResourceZone.OnWater = false;
                }
                world.ResourceZones.Add(stratAIResourceZone);
            }
        }
    }
}
