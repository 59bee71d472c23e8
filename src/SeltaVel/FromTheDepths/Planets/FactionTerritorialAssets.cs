/*
 * Tracks one faction's board sections and resource zones in three sets: currently held, historic,
 * and lost. These feed ratio measures of economy, territory and fleet density. AddTerritory
 * records starting holdings in both the current and historic lists, AddNewTerritory adds to
 * current only, and AddLostTerritory adds to lost and historic, so the historic lists act as the
 * baseline for the ratios. The merge methods work out how many resource zones may be merged from
 * the share of the map the faction holds, and ManageMergedZones unmerges zones when there are more
 * merged zones than allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets
{
    public class FactionTerritorialAssets
    {
        private ObjectId Id { get; set; }
        private IFactionAi _ai { get; set; }

        private readonly List<MapBoardSection> _territory = new List<MapBoardSection>();
        /// <summary>
        /// Denominator for GetTerritorySizeFraction; sections gained through AddNewTerritory are
        /// not added here.
        /// </summary>
        private readonly List<MapBoardSection> _historicTerritory = new List<MapBoardSection>();
        private readonly List<MapBoardSection> _lostTerritory = new List<MapBoardSection>();

        public List<MapResourceZone> _resourceZones = new List<MapResourceZone>();
        private readonly List<MapResourceZone> _historicResourceZones = new List<MapResourceZone>();
        private readonly List<MapResourceZone> _lostResourceZones = new List<MapResourceZone>();

        /// <summary>
        /// MeasureBoarders refills it, giving for each faction the number of edges where this
        /// faction's sections touch that faction's sections.
        /// </summary>
        public Dictionary<ObjectId, int> BoarderDictionary = new Dictionary<ObjectId, int>();

        public FactionTerritorialAssets(ObjectId Id, IFactionAi ai)
        {
            this.Id = Id;
            _ai = ai;
        }

        /// <summary>
        /// Clears all six lists but leaves BoarderDictionary as it is.
        /// </summary>
        public void Reset()
        {
            _territory.Clear();
            _historicTerritory.Clear();
            _lostTerritory.Clear();

            _resourceZones.Clear();
            _historicResourceZones.Clear();
            _lostResourceZones.Clear();

        }

        public void MeasureBoarders()
        {
            BoarderDictionary.Clear();
            
            foreach (InstanceFaction faction in InstanceSpecification.i.Factions.Factions)
            {
                // Every instance faction starts at 0, so factions with no shared border still have
                // an entry.
                BoarderDictionary.Add(faction.Id,0);
            }


            Vector2i[] offset = 
            {
                -Vector2i.right,Vector2i.right,Vector2i.up,-Vector2i.up
            };

            // Each owned section checks its four side neighbours; neighbours that belong to this
            // faction count too, under its own id.
            foreach (MapBoardSection section in _territory)
            {

                BoardCoord boardCoord = section.BoardSectionCoords;

                for (int i = 0; i < 4; i++)
                {
                    MapBoardSection neighbour = StaticWorld.GetBoardSection(boardCoord.BoardEast + offset[i].x, boardCoord.BoardNorth + offset[i].y);
                    if (neighbour != null)
                    {
                        if (neighbour.FactionOwnedBy.AppearsValid)
                        {
                            BoarderDictionary[neighbour.FactionOwnedBy]++;
                        }
                    }
                }
            }


        }

        public float GetEconomicFactor()
        {
            // Denominators below 1 become 1: 3 current zones out of 6 historic gives 0.5, and with
            // no history the result is simply the current count.
            return _resourceZones.Count/Mathf.Max((float)_historicResourceZones.Count,1);
        }

        public float GetTerritorySizeFraction()
        {
            return _territory.Count/Mathf.Max((float)_historicTerritory.Count,1);
        }

        public float GetFleetPointDensity()
        {
            // Defensive firepower per held section, with a divisor of at least 1 so that a faction
            // with no territory does not divide by zero.
            return _ai.FleetList.GetTotalDefensiveFirepowerInFleets()/Mathf.Max(1,_territory.Count);
        }

        public float TerritorySize()
        {
            return _territory.Count;
        }

        public float FractionOfMapOwned(float tilesControlled)
        {
            // The float argument makes this a fractional division by the number of board sections
            // on the map.
            return tilesControlled/WorldSpecification.i.BoardLayout.BoardSectionCount;
        }

        public float FractionOfMapOwned()
        {
            return FractionOfMapOwned(TerritorySize());
        }

        public int MergedZones()
        {
            return _resourceZones.Count(t => t.ZoneIsMergedOutOfExistance);
        }

        public int TotalMergableZones(float tilesControlled)
        {
            int allowed = 3;
            // Allowance = floor(zones worth displaying × map fraction − 3); for example, 32 zones
            // with 16 of 64 sections gives 8 − 3 = 5, and small holdings give a negative result.
            int zones = InstanceSpecification.i.ResourceZones.Zones.Count(t => t.WorthDisplaying());
            int numtomerge = Mathf.FloorToInt(zones * FractionOfMapOwned(tilesControlled) - allowed);
            return numtomerge;
        }

        public int TotalMergableZones()
        {
            return TotalMergableZones(TerritorySize());
        }

        /// <summary>
        /// A negative result means more zones are merged than the holdings allow.
        /// </summary>
        public int MergableZonesRemaining()
        {
            return TotalMergableZones() - MergedZones();
        }

        public void AddTerritory(MapBoardSection MBS)
        {
            _territory.Add(MBS);
            _historicTerritory.Add(MBS);

            foreach (MapResourceZone r in InstanceSpecification.i.ResourceZones.Zones.Where(t => (t.BoardSection == MBS)))
            {
                _resourceZones.Add(r);
                _historicResourceZones.Add(r);
            }
        }

        public void AddNewTerritory(MapBoardSection MBS)
        {
            _territory.Add(MBS);

            foreach (MapResourceZone r in InstanceSpecification.i.ResourceZones.Zones.Where(t => (t.BoardSection == MBS)))
            {
                _resourceZones.Add(r);
            }
        }

        public void AddLostTerritory(MapBoardSection MBS)
        {
            _lostTerritory.Add(MBS);
            _historicTerritory.Add(MBS);


            foreach (MapResourceZone r in InstanceSpecification.i.ResourceZones.Zones.Where(t => (t.BoardSection == MBS)))
            {
                _historicResourceZones.Add(r);
                _lostResourceZones.Add(r);
            }
        }

        public void ManageMergedZones()
        {

            // Only a non-client runs this, and the change is sent through CampaignSync.
            if (!Net.IsClient)
            {
                int i = 0;
                // The loop repeats while a merged zone is held and the allowance is exceeded; the
                // counter stops it after at most twelve unmerge calls, even if the counts do not
                // change.
                while (MergedZones() > 0 && MergableZonesRemaining() < 0)
                {

                    List<MapResourceZone> MRZ = _resourceZones.Where(t => (t.ZoneIsMergedOutOfExistance)).ToList();
                    MapResourceZone merge = MRZ.GetRandomFromList<MapResourceZone>();
                    CampaignSync.Instance.ChangeZoneMerge(merge, false);
                    if (i++ > 10)
                    {
                        break;
                    }

                }
            }
        }

        public int UnmergedZones()
        {
            return _resourceZones.Count - MergedZones();
        }

        /// <summary>
        /// Returns the smallest number of extra tiles, from 1 to 19, that raises the allowance, or
        /// 20 if none does; with 32 zones on 64 sections and 16 held, 17 tiles still gives 5, while
        /// 18 gives 6, so the result is 2.
        /// </summary>
        public int HowManyTilesTillNextZone()
        {
            int mergeableNow = TotalMergableZones();
            float tiles = TerritorySize();

            for (int i = 0; i < 20; i++)
            {
                int mergeableWithExtraTiles = TotalMergableZones(tiles + i);

                if (mergeableWithExtraTiles > mergeableNow)
                    return i;
            }

            return 20;
        }
    }
}
