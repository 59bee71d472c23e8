/*
 * Serialized container for an instance's resource zones and resource dumps. It adds and removes
 * zones, syncs zones to a changed instance definition by Id, creates or tops up dumps on the host
 * and applies absolute dump levels on clients. It also strips player data when a planet is saved.
 * RecalculateMergedZones spreads the growth and replenishment of the local team's deactivated
 * zones over its active ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Planets;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets.Instances.Resources
{
    [Serializable]
    public class ResourceZoneSpecification
    {
        public List<MapResourceZone> Zones { get; private set; }

        public List<WorldResourceDump> Dumps { get; private set; }

        [JsonIgnore]
        public int ZoneCount
        {
            get { return Zones.Count; }
        }

        [JsonIgnore]
        public int DumpCount
        {
            get { return Dumps.Count; }
        }

        public ResourceZoneSpecification()
        {
            Zones = new List<MapResourceZone>();
            Dumps = new List<WorldResourceDump>();
        }

        /// <summary>
        /// Drops dumps that count as empty at the 0.25 threshold, the same threshold
        /// Client_DumpLevelsChanged uses.
        /// </summary>
        public void PostLoadInitiate()
        {
            if (DumpCount > 0)
            {
                Dumps.RemoveAll(t => t.IsEmpty(0.25f));
            }
        }

        /// <summary>
        /// Sets a fresh ObjectId explicitly on top of the one the constructor gives.
        /// </summary>
        public MapResourceZone AddNew(Vector3d universePosition)
        {
            MapResourceZone mapResourceZone = new MapResourceZone
            {
                WorldPosition = universePosition,
                Id = new ObjectId(true)
            };
            Zones.Add(mapResourceZone);
            return mapResourceZone;
        }

        public void RemoveZone(MapResourceZone toRemove)
        {
            Zones.Remove(toRemove);
        }

        /// <summary>
        /// Only zones are copied, so the copy starts with an empty dump list.
        /// </summary>
        public ResourceZoneSpecification DeepCopy()
        {
            ResourceZoneSpecification zoneSpecification = new ResourceZoneSpecification();
            Zones.ForEach(RZ => zoneSpecification.Zones.Add(RZ.DeepCopy()));
            return zoneSpecification;
        }

        /// <summary>
        /// In three steps: drop zones whose Id is not in def, add deep copies of def zones that are
        /// missing, then apply def's design values to each zone through AdjustToSpec. Matching is
        /// by Id with linear searches, so the cost grows with the square of the zone count.
        /// </summary>
        public void UpdateWithPotentialChangesToInstanceDefinition(ResourceZoneSpecification def)
        {
            Zones = (Zones.Where(t => def.Zones.FirstOrDefault(_t => t.Id == _t.Id) != null).ToList());
            def.Zones
                .Where(defZone => Zones.FirstOrDefault(instZone => instZone.Id == defZone.Id) == null)
                .ToList().ForEach(t => Zones.Add(t.DeepCopy()));

            foreach (MapResourceZone rz in Zones)
            {
                MapResourceZone mapResourceZone = def.Zones.FirstOrDefault(t => t.Id == rz.Id);
                if (mapResourceZone != null)
                {
                    rz.AdjustToSpec(mapResourceZone);
                }
                else
                {
                    AdvLogger.LogError("Why is the spec null?", LogOptions.OnlyInDebug | LogOptions.LogToFiles);
                }
            }
        }

        /// <summary>
        /// A request with zero material and zero energy creates nothing and returns null. The dump
        /// is found by id first. Failing that, any dump of the same owner within 100 units (3D
        /// distance) is reused, so 500 material dropped 60 units from an owner's existing dump is
        /// added to it and that dump's id is returned. Only if neither is found is a new dump
        /// created.
        /// </summary>
        public WorldResourceDump CreateNewDump(Vector3d universePosition, ObjectId owner, ObjectId id, float material = 0f, float energy = 0f)
        {
            if (material == 0f && energy == 0f)
            {
                return null;
            }
            
            WorldResourceDump mapResourceDump = Dumps.FirstOrDefault(t => t.Id == id);
            if (mapResourceDump == null)
            {
                mapResourceDump = Dumps.FirstOrDefault(t => t.TeamId == owner && (t.WorldPosition - universePosition).magnitude < 100.0);
                if (mapResourceDump == null)
                {
                    mapResourceDump = new WorldResourceDump(owner, universePosition, id);
                    Dumps.Add(mapResourceDump);
                }
            }
            mapResourceDump.iMaterial.Give(material);
            mapResourceDump.iEnergy.Give(energy);
            return mapResourceDump;
        }

        /// <summary>
        /// Sets absolute levels rather than adding them, and removes the dump once it is empty at
        /// the 0.25 threshold. An unknown id is only logged.
        /// </summary>
        public void Client_DumpLevelsChanged(Vector3d universePosition, ObjectId id, float material, float energy)
        {
            WorldResourceDump mapResourceDump = Dumps.FirstOrDefault(dump => dump.Id == id);
            if (mapResourceDump != null)
            {
                mapResourceDump.iMaterial.SetQuantity(material);
                mapResourceDump.iEnergy.SetQuantity(energy);
                if (mapResourceDump.IsEmpty(0.25f))
                {
                    Dumps.Remove(mapResourceDump);
                    AdvLogger.LogInfo(string.Format("Dump at {0} removed because it is empty", mapResourceDump.WorldPosition), LogOptions.AlwaysShowOnScreenButFilterable);
                    return;
                }
            }
            else
            {
                AdvLogger.LogInfo(string.Format("Could not find a resource dump at {0} to assign {1} to", universePosition, material), LogOptions.AlwaysShowOnScreenButFilterable);
            }
        }

        /// <summary>
        /// Clears each zone's lifetime growth total and every dump before a planet is saved.
        /// </summary>
        public void RemoveAllPersonalDataWhenSavingPlanet()
        {
            foreach (MapResourceZone resourceZone in Zones)
            {
                resourceZone.Material.LifetimeAmountGrown = 0.0;
            }
            Dumps.Clear();
        }

        /// <summary>
        /// The extras are reset first so that DoForTeam does not add to the previous run's values.
        /// Only hosts and single-player games (Net.NotClient) reactivate deactivated zones that the
        /// local team does not own.
        /// </summary>
        public void RecalculateMergedZones()
        {
            foreach (MapResourceZone mapResourceZone in Zones)
            {
                mapResourceZone.ExtraReplenishmentFactor = 0f;
                mapResourceZone.MergedMaterial.ExtraGrowth = 0f;
                mapResourceZone.MergedMaterial.ExtraMaximum = 0f;
            }
            DoForTeam(GAME_STATE.MyTeam);
            if (Net.NotClient)
            {
                UnmergeForOtherTeams(GAME_STATE.MyTeam);
            }
        }

        private void UnmergeForOtherTeams(ObjectId myTeam)
        {
            foreach (MapResourceZone zone in Zones)
            {
                // Zones with no board section count as not owned.
                if ((zone.BoardSection == null || zone.BoardSection.FactionOwnedBy != myTeam) && zone.ZoneIsMergedOutOfExistance)
                {
                    CampaignSync.Instance.ChangeZoneMerge(zone, false);
                }
            }
        }

        /// <summary>
        /// Example: the team owns three zones and one is deactivated with growth 10 and factor 1.
        /// extraGrowth becomes 7 and extraReplenishment 0.7. The deactivated zone gets extras of
        /// -10 and -1, cancelling its own values, and each of the two active zones gets +3.5 growth
        /// and +0.35 factor. If every owned zone is deactivated, the count is 0 and nothing is
        /// handed out.
        /// </summary>
        private void DoForTeam(ObjectId team)
        {
            List<MapResourceZone> zones = new List<MapResourceZone>();
            foreach (MapResourceZone zone in Zones)
            {
                if (zone.BoardSection != null && zone.BoardSection.FactionOwnedBy == team)
                {
                    zones.Add(zone);
                }
            }
            float
              extraGrowth = 0,
              extraReplenishment = 0,
              undeactivatedFactions = 0,
              takeAwayFactor = 0.7f;
            foreach (MapResourceZone zone in zones)
            {
                if (zone.ZoneIsMergedOutOfExistance)
                {
                    extraReplenishment += zone.ReplenishmentFactor * takeAwayFactor;
                    extraGrowth += zone.Material.Growth * takeAwayFactor;
                    zone.ExtraReplenishmentFactor = -zone.ReplenishmentFactor;
                    zone.MergedMaterial.ExtraGrowth = -zone.Material.Growth;
                    continue;
                }
                undeactivatedFactions += 1f;
            }
            if (undeactivatedFactions > 0f)
            {
                foreach (MapResourceZone mapResourceZone2 in zones)
                {
                    if (!mapResourceZone2.ZoneIsMergedOutOfExistance)
                    {
                        mapResourceZone2.MergedMaterial.ExtraGrowth = extraGrowth / undeactivatedFactions;
                        mapResourceZone2.ExtraReplenishmentFactor = extraReplenishment / undeactivatedFactions;
                    }
                }
            }
        }
    }
}
