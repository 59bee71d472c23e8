/*
 * MapDistance is the per-cell record the generic measurer produces: its creation time for cache
 * expiry, the nearest resource zone of any owner, and one FactionMapDistance per faction keyed by
 * the int faction id. MapDistanceMeasurer is a lazily created singleton that builds a
 * DistanceMeasurer over the board section grid. For each faction specification it registers a cell
 * search for board sections that faction owns and object searches over its resource zones and
 * fleets, then adds one search over all resource zones. Reset runs on construction and again on
 * each AwakeEvent, and replacing the grid discards every cached cell.
 */
using System.Collections.Generic;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Core.Timing;
using UnityEngine;

public class MapDistance : IDistance
{
    public float TimeCreated { get; private set; }

    public float DistanceToResource = float.PositiveInfinity;
    public MapResourceZone Resource = null;
    public Dictionary<int, FactionMapDistance> FactionStuff = new Dictionary<int, FactionMapDistance>();

    public MapDistance()
    {
        // Compared against Time.time in Measure to decide when this record has expired.
        TimeCreated = Time.time;

        // Entries exist only for factions present when the record is built, so a lookup for any
        // other faction misses the dictionary.
        foreach (InstanceFaction faction in InstanceSpecification.i.Factions.Factions)
        {
            FactionStuff[faction.Id.Id] = new FactionMapDistance();
        }
    }
}

public class MapDistanceMeasurer
{
    private static MapDistanceMeasurer _instance = null;

    public static MapDistanceMeasurer Instance => _instance ?? (_instance = new MapDistanceMeasurer());

    private DistanceMeasurer<MapDistance> _distance;

    private MapDistanceMeasurer()
    {
        GameEvents.AwakeEvent.RegWithEvent(Reset, false);

        Reset();
    }

    public void Reset()
    {
        _distance = new DistanceMeasurer<MapDistance>(WorldSpecification.i.BoardLayout.EastWestBoardSectionCount,
            WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount);

        for (var factionIndex = 0; factionIndex < FactionSpecifications.i.FactionCount; factionIndex++)
        {
            var faction = FactionSpecifications.i.Factions[factionIndex];
            // Declared inside the loop body, so each iteration's lambdas capture their own faction
            // and instance.
            var instanceFaction = InstanceSpecification.i.Factions.GetFaction(faction.Id);

            // Board sections are found only within the measurer's radius window, with distance
            // counted in cells.
            _distance.AddMeasurement(new DistanceMeasurement<MapDistance>((x, y) =>
                    WorldSpecification.i.BoardLayout.BoardSections[x, y].FactionOwnedBy == faction.Id,
                (t, f) => t.FactionStuff[faction.Id.Id].ControlledBoardSection.Distance = f,
                (x, y, t) => t.FactionStuff[faction.Id.Id].ControlledBoardSection.Thing =
                    WorldSpecification.i.BoardLayout.BoardSections[x, y]));

            _distance.AddObjectMeasurement(new ObjectDistanceMeasurement<MapDistance>(
                () => instanceFaction.Control.TerritorialAssets._resourceZones.Count,
                (i, x, y) => instanceFaction.Control.TerritorialAssets._resourceZones[i].GetDistanceFromHere(
                    new BoardCoord()
                    {
                        BoardEast = x,
                        BoardNorth = y
                    }),
                (t, f) => t.FactionStuff[faction.Id.Id].ControlledResourceZone.Distance = f,
                (t, i) => t.FactionStuff[faction.Id.Id].ControlledResourceZone.Thing =
                    instanceFaction.Control.TerritorialAssets._resourceZones[i]));

            _distance.AddObjectMeasurement(new ObjectDistanceMeasurement<MapDistance>(
                () => instanceFaction.Control.FleetList.FleetCount,
                (i, x, y) => instanceFaction.Control.FleetList.Fleets[i].BoardCoords.DistanceFrom(
                    new BoardCoord()
                    {
                        BoardEast = x,
                        BoardNorth = y
                    }),
                (t, f) => t.FactionStuff[faction.Id.Id].Fleet.Distance = f,
                (t, i) => t.FactionStuff[faction.Id.Id].Fleet.Thing = instanceFaction.Control.FleetList.Fleets[i])
            );
        }

        // Registered after the per-faction searches, so it runs last and fills the
        // faction-independent nearest resource zone.
        _distance.AddObjectMeasurement(new ObjectDistanceMeasurement<MapDistance>(
            () => InstanceSpecification.i.ResourceZones.ZoneCount,
            (i, x, y) => InstanceSpecification.i.ResourceZones.Zones[i].GetDistanceFromHere(new BoardCoord()
            {
                BoardEast = x,
                BoardNorth = y
            }),
            (t, f) => t.DistanceToResource = f,
            (t, i) => t.Resource = InstanceSpecification.i.ResourceZones.Zones[i]));
    }

    public MapDistance Get(int x, int y)
    {
        // Uses the measurer's default 20 second timeout, so a cell is reused until it is older
        // than that.
        return _distance.Measure(x, y);
    }
}

public class War
{
    public InstanceFaction Enemy { get; set; }
    public float StartTime { get; set; }
}
