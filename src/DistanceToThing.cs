/*
 * Builds a faction AI's assessment of every other faction as seven metric objects (territory and
 * force density, relative strength, relationship, eagerness, threat, logistics, economic value)
 * and caches them in WarCalculationValues by faction id. ShouldIDeclareWar returns the cached set
 * or computes it on demand, and CalculateAll recomputes it for every faction but this one. The
 * metrics read the shared instance specification, the game timer, the per-cell map distances from
 * MapDistanceMeasurer and the FactionsWars lists of this faction and of the target.
 * DistanceToThing pairs a nearest object with its distance and keeps the two consistent, and
 * FactionMapDistance groups three of these per faction.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using UnityEngine;

public class DistanceToThing<T> where T : class
{
    private T _thing;
    private float _distance;

    public T Thing
    {
        get { return _thing; }
        set
        {
            _thing = value;

            if (value == null)
            {
                _distance = float.PositiveInfinity;
            }
        }
    }

    public float Distance
    {
        get { return _distance; }
        set
        {
            // Setting infinity clears the object; the measurer sets the distance before the
            // object, so a found match keeps its object while a miss leaves both cleared.
            _distance = value;

            if (value == float.PositiveInfinity)
            {
                _thing = null;
            }
        }
    }
}

public class FactionDiplomacyMaster : IFactionDiplomacyMaster
{
    public IFactionAi ourFaction;

    public FactionsWars Wars = new FactionsWars();
    public ObjectId Id;

    public FactionDiplomacyMaster(ObjectId id, IFactionAi ai)
    {
        ourFaction = ai;
        Id = id;
    }

    public Dictionary<ObjectId, WarCalculationValues> WarCalculationValues =
        new Dictionary<ObjectId, WarCalculationValues>();

    public WarCalculationValues ShouldIDeclareWar(ObjectId factionId)
    {
        // Cached values are only replaced by CalculateOne, so they stay as computed until
        // CalculateAll or another recalculation runs.
        if (WarCalculationValues.TryGetValue(factionId, out WarCalculationValues values))
        {
            return values;
        }

        CalculateOne(Extensions.FactionInst(factionId));

        return WarCalculationValues[factionId];
    }

    public void CalculateAll()
    {
        foreach (var faction in InstanceSpecification.i.Factions.Factions)
        {
            // Skips this faction itself, so no entry is computed against our own id.
            if (faction.Id != Id)
            {
                CalculateOne(faction);
            }
        }
    }

    private void CalculateOne(InstanceFaction faction)
    {
        WarCalculationValues warCalculationValues = new WarCalculationValues();

        warCalculationValues.TerritorySizeAndForcePointDensityMetric =
            AssessWar_TerritorySizeAndForcePointDensity(faction);
        warCalculationValues.RelativeStrength = AssessWar_RelativeStrengths(faction);
        warCalculationValues.Relationship = AssessWar_RelationshipToFaction(faction);
        warCalculationValues.EagernessForWar = AssessWar_Eagerness();
        warCalculationValues.ThreatLevelPerceived = AssessWar_ThreatLevel(faction);
        warCalculationValues.LogisticsOfWar = AssessWar_LogisticsOfWar(faction);
        warCalculationValues.EconomicValue = AssessWar_EconomicValue(faction);

        WarCalculationValues[faction.Id] = warCalculationValues;
    }

    EconomicValue AssessWar_EconomicValue(InstanceFaction faction)
    {
        // Total maximum material of their resource zones, divided by their wars plus one, counting
        // only wars against factions other than us, e.g. 600 material with 2 such wars gives a
        // metric of 200.
        float max = faction.Control.TerritorialAssets._resourceZones.Sum(t => t.Material.Maximum);

        int wars = faction.Control.Diplomacy.Wars.Wars.Count(t => t.Enemy.Id != Id);

        return new EconomicValue()
        {
            Metric = max / ((wars) + 1),
            RawResourceGatheringValue = max,
            OngoingWars = wars
        };
    }

    LogisticsOfWar AssessWar_LogisticsOfWar(InstanceFaction faction)
    {
        // Metric is shared border count times 4 plus, for each enemy of theirs that borders them
        // and that we are not already fighting, the smaller of our border and theirs with that
        // enemy, e.g. 3 shared borders plus one such enemy at min(2, 5) gives 3*4+2 = 14.
        int boardersWithThem = ourFaction.TerritorialAssets.BoarderDictionary[faction.Id];
        int theirBoardersWithOurEnemies = 0;

        int enemyBoarders;
        int ourBoarders;
        foreach (var theirWar in faction.Control.Diplomacy.Wars.Wars)
        {
            enemyBoarders = theirWar.Enemy.Control.TerritorialAssets.BoarderDictionary[faction.Id];

            if (enemyBoarders > 0)
            {
                // Enemies we are already at war with add nothing here.
                if (!Wars.Wars.Any(t => t.Enemy.Id == theirWar.Enemy.Id))
                {
                    ourBoarders = ourFaction.TerritorialAssets.BoarderDictionary[theirWar.Enemy.Id];
                    theirBoardersWithOurEnemies += Mathf.Min(ourBoarders, enemyBoarders);
                }
            }
        }

        LogisticsOfWar returnMetric = new LogisticsOfWar()
        {
            BoardersWithThem = boardersWithThem,
            BoardersWithTheirEnemiesWhoHaveBoardersWithThem = theirBoardersWithOurEnemies,
            Metric = boardersWithThem * 4 + theirBoardersWithOurEnemies
        };

        return returnMetric;
    }

    ThreatLevelPerceived AssessWar_ThreatLevel(InstanceFaction faction)
    {
        ThreatLevelPerceived returnMetric = new ThreatLevelPerceived();

        // For each of their fleets, reads the cached map distances at the fleet's cell for our
        // faction and adds strength divided by distance, weighted 1, 2 and 3 for our land, fleets
        // and resource zones; distance is floored at 0.5, e.g. strength 100 at distance 4 from our
        // zone adds 3/4*100 = 75. ThreatToOurHq is not assigned in this method.
        foreach (var fleet in faction.Control.FleetList.Fleets)
        {
            var mapDistance =
                MapDistanceMeasurer.Instance.Get(fleet.BoardCoords.BoardEast, fleet.BoardCoords.BoardNorth);

            // A cell whose dictionary lacks our faction is logged and that fleet is skipped.
            if (!mapDistance.FactionStuff.TryGetValue(Id.Id, out FactionMapDistance factionDistance))
            {
                AdvLogger.LogInfo("Could not find faction: " + Id +
                                          " in the map distance dictionary for map element " +
                                          fleet.BoardCoords.ToString(), LogOptions.LogToDebug | LogOptions.LogOnlyWhenDebugging);
                continue;
            }

            float strength = fleet.GetDefensiveStrengthMetrics().Both;

            // A null Thing means nothing of ours was found within the search window, so that
            // threat term adds nothing.
            if (factionDistance.ControlledBoardSection.Thing != null)
            {
                returnMetric.ThreatToOurLand +=
                    (1f / Mathf.Max(.5f, factionDistance.ControlledBoardSection.Distance)) * strength;
            }

            if (factionDistance.Fleet.Thing != null)
            {
                returnMetric.ThreatToOurFleets +=
                    (2f / Mathf.Max(.5f, factionDistance.Fleet.Distance)) * strength;
            }

            if (factionDistance.ControlledResourceZone.Thing != null)
            {
                returnMetric.ThreatToOurResourceZones +=
                    (3f / Mathf.Max(.5f, factionDistance.ControlledResourceZone.Distance)) * strength;
            }
        }

        returnMetric.Metric = returnMetric.ThreatToOurFleets + returnMetric.ThreatToOurHq +
                              returnMetric.ThreatToOurLand + returnMetric.ThreatToOurResourceZones;

        return returnMetric;
    }

    EagernessForWarMetric AssessWar_Eagerness()
    {
        // With no current wars the metric is the game time in hours; otherwise hours of game time
        // are divided by summed war time (converted from seconds by 3600) and scaled by a factor
        // that falls as the shortest war grows, floored at 0.1, e.g. 10 h over 7200 s of war is 5,
        // and a shortest war of 1800 s gives 5*0.5 = 2.5.
        float totalTimeSpentInAllWars = Wars.GetTotalTimeOfWars();
        float shortestWarTime = Wars.GetShortestWarTime();

        float gameTime = GameTimer.Instance.GetGameTimeHours();

        float returnValue = 0f;

        if (totalTimeSpentInAllWars == 0f)
        {
            returnValue = gameTime;
        }
        else
        {
            float percent = (gameTime) / (totalTimeSpentInAllWars / 3600);
            float shortTermFactor = Mathf.Max(.1f, 1f - (shortestWarTime / 3600f));

            returnValue = percent * shortTermFactor;
        }

        return new EagernessForWarMetric()
        {
            Metric = returnValue,
            TimeSinceLatestWar = shortestWarTime,
            TotalDurationOfAllWars = totalTimeSpentInAllWars
        };
    }

    RelationshipMetric AssessWar_RelationshipToFaction(InstanceFaction faction)
    {
        float relationship = InstanceSpecification.i.Factions.Relationships.GetRelationship(Id, faction.Id);
        // E.g. a relationship of 40 gives 0.6 and 100 gives 0.
        float howMuchWeDislikeThem = (100f - relationship) / 100f;
        float theirAllyContribution = InstanceSpecification.i.Factions.Relationships
            .GetTotalInfluenceValue(faction.Id, f => Mathf.Max(f, 0));
        float theirEnemyContribution = InstanceSpecification.i.Factions.Relationships.GetTotalInfluenceValue(faction.Id,
            f => Mathf.Min(f, 0));
        float ourAllyContribution = InstanceSpecification.i.Factions.Relationships.GetTotalInfluenceValue(Id,
            f => Mathf.Max(f, 0));
        float ourEnemyContribution = InstanceSpecification.i.Factions.Relationships.GetTotalInfluenceValue(Id,
            f => Mathf.Min(f, 0));

        // Each total is the sum of negative influences minus the sum of positive ones, so it is
        // positive when enemies outweigh allies.
        float totalInfluenceOnUs = theirEnemyContribution - theirAllyContribution;
        float totalInfluenceOnThem = ourEnemyContribution - ourAllyContribution;

        float metric = howMuchWeDislikeThem;

        if (totalInfluenceOnUs > totalInfluenceOnThem)
        {
            // The three multipliers stack, up to 1.2*1.5*1.4 = 2.52, e.g. 0.6 becomes 1.512.
            metric *= 1.2f;
        }

        if (totalInfluenceOnUs > 0)
        {
            metric *= 1.5f;
        }

        if (totalInfluenceOnThem < 0)
        {
            metric *= 1.4f;
        }

        return new RelationshipMetric()
        {
            Metric = metric,
            HowMuchWeDislikeThem = howMuchWeDislikeThem,
            TotalInfluenceOnUs = totalInfluenceOnUs,
            TotalInfluenceOnThem = totalInfluenceOnThem
        };
    }

    RelativeStrength AssessWar_RelativeStrengths(InstanceFaction faction)
    {
        float ourFleetStrength = ourFaction.FleetList.GetTotalDefensiveFirepowerInFleets();
        float enemyFleetStrength = Wars.GetTotalEnemyStrengths();
        float theirFleetStrength = faction.Control.FleetList.GetTotalDefensiveFirepowerInFleets();
        float enemyTheirFleetStrength = faction.Control.Diplomacy.Wars.GetTotalEnemyStrengths();

        // Each side's firepower minus the firepower of all the enemies it is currently at war
        // with.
        float ourEffectiveStrength = ourFleetStrength - enemyFleetStrength;
        float theirEffectiveStrength = theirFleetStrength - enemyTheirFleetStrength;

        return new RelativeStrength()
        {
            Metric = Mathf.Min(10f,
                Mathf.Max(ourEffectiveStrength, 0) / Mathf.Max(theirEffectiveStrength, 1)),
            OurEffectiveStrength = ourEffectiveStrength,
            TheirEffectiveStrength = theirEffectiveStrength
        };
    }

    TerritorySizeAndForceDensity AssessWar_TerritorySizeAndForcePointDensity(InstanceFaction faction)
    {
        float theirForcePointDensity = faction.Control.TerritorialAssets.GetFleetPointDensity();
        float maxEnemyForcePointDensity = Wars.GetMaxEnemyDensity();
        // Uses the higher of their density and the highest value over our enemies, and divides our
        // firepower by it to get the area we can hold; e.g. firepower 400 at density 4 gives 100,
        // and an area of our 30 plus their 40 halved by one other war gives 50, so the metric is
        // 2.
        float sensibleForcePointDensity = Mathf.Max(maxEnemyForcePointDensity, theirForcePointDensity);

        float ourControlForce = (ourFaction.FleetList.GetTotalDefensiveFirepowerInFleets() /
                                 Mathf.Max(1, sensibleForcePointDensity));

        float areaWeCanSupport = ourFaction.TerritorialAssets.TerritorySize() +
                                 (faction.Control.TerritorialAssets.TerritorySize() /
                                  (1 + faction.Control.Diplomacy.Wars.Wars.Count(t => t.Enemy.Id != Id)));

        return new TerritorySizeAndForceDensity()
        {
            Metric = (ourControlForce) / Mathf.Max(1, areaWeCanSupport),
            TerritoryWeCanSupportAtRequiredDensity = ourControlForce,
            AreaWeAreTryingToClaim = areaWeCanSupport,
            SensibleDensityToAchieve = sensibleForcePointDensity
        };
    }
}

public class FactionMapDistance
{
    public DistanceToThing<MapResourceZone> ControlledResourceZone;
    public DistanceToThing<MapBoardSection> ControlledBoardSection;
    public DistanceToThing<Fleet> Fleet;

    public FactionMapDistance()
    {
        ControlledResourceZone = new DistanceToThing<MapResourceZone>();
        ControlledBoardSection = new DistanceToThing<MapBoardSection>();
        Fleet = new DistanceToThing<Fleet>();
    }
}

public class FactionsWars
{
    public List<War> Wars = new List<War>();

    public FactionsWars()
    {
        Wars = new List<War>();
    }

    public float GetMaxEnemyDensity()
    {
        // The empty check returns 0 because Max and Min throw on an empty sequence; each value is
        // the enemy's fleet point density plus its total firepower.
        return Wars.Count == 0
            ? 0
            : Wars.Max(t => t.Enemy.Control.TerritorialAssets.GetFleetPointDensity() +
                            t.Enemy.Control.FleetList.GetTotalDefensiveFirepowerInFleets());
    }

    public float GetTotalEnemyStrengths()
    {
        return Wars.Count == 0
            ? 0
            : Wars.Sum(t => t.Enemy.Control.FleetList.GetTotalDefensiveFirepowerInFleets());
    }

    public float GetTotalTimeOfWars()
    {
        return Wars.Count == 0
            ? 0
            : Wars.Sum(t => InstanceSpecification.i.Progression.GameTime - t.StartTime);
    }

    public float GetShortestWarTime()
    {
        return Wars.Count == 0
            ? 0
            : Wars.Min(t => InstanceSpecification.i.Progression.GameTime - t.StartTime);
    }
}
