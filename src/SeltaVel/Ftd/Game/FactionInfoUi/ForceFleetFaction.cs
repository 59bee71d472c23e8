/*
 * Bundles one selected force, fleet, faction headquarters, faction and resource zone into a single
 * focus object, and values the materials held by that faction or by the whole world. Each
 * constructor starts from a different entry point (a force, a fleet, a faction instance, a faction
 * spec or a map zone), fills in whatever can be derived from it, and then computes the faction
 * totals. The Has* properties report which of those parts were found. CalcCostsForWorldTab is
 * never called by the constructors, so the planet-wide fields stay zero until a caller runs it. A
 * per-force dictionary keeps inspected flags across calls.
 */
namespace SeltaVel.Ftd.Game.FactionInfoUi
{
    using SeltaVel.FromTheDepths.Planets;
    using SeltaVel.Ftd.Planets.Factions;
    using SeltaVel.Ftd.Planets.Instances;
    using SeltaVel.Ftd.Planets.Instances.Factions;
    using SeltaVel.Ftd.Planets.Instances.Resources;
    using System.Collections.Generic;

    public class ForceFleetFaction
    {
        /// <summary>
        /// A fleet flagged Deleted counts as absent, so HasFleet turns false even while the Fleet
        /// field still holds the reference.
        /// </summary>
        public bool HasFleet
        {
            get
            {
                return this.Fleet != null && !this.Fleet.Deleted;
            }
        }

        public bool HasForce
        {
            get
            {
                return this.Force != null && !this.Force.Deleted;
            }
        }

        /// <summary>
        /// Both halves are needed, and the spec and zone constructors can leave FactionInstance
        /// null when the lookup by Id finds nothing.
        /// </summary>
        public bool HasFaction
        {
            get
            {
                return this.FactionSpec != null && this.FactionInstance != null;
            }
        }

        public bool HasZone
        {
            get
            {
                return this.ResourceZone != null;
            }
        }

        public bool HasHq
        {
            get
            {
                return this.Hq != null;
            }
        }

        /// <summary>
        /// These properties are written by CalcCostsForFactionTab and stay zero when it returns
        /// early for lack of a FactionInstance.
        /// </summary>
        public double CostOfCommoditiesInFaction
        {
            get;
            set;
        }

        public double CostOfAllHardwareInFaction
        {
            get;
            set;
        }

        public double CostOfHeldResourceZonesInFaction
        {
            get;
            set;
        }

        public double TotalValueOfFaction
        {
            get;
            set;
        }

        public double CostOfCargoInFaction
        {
            get;
            set;
        }

        /// <summary>
        /// Both calc methods set this as (starting material balance + MaterialCapPlusMinus) *
        /// MaterialCapMultiplier. For example, a balance of 1000, plus-minus of 200 and multiplier
        /// of 2 give 2400.
        /// </summary>
        public double PlanetCap
        {
            get;
            set;
        }

        public double ReplenishmentFractionOfFaction
        {
            get;
            set;
        }

        public Force Force;

        public Fleet Fleet;

        public MapFactionHQ Hq;

        public FactionSpecificationFaction FactionSpec;

        public InstanceFaction FactionInstance;

        public MapResourceZone ResourceZone;

        /// <summary>
        /// The fields from here to CostOfDumpsOnPlanet are written only by CalcCostsForWorldTab.
        /// </summary>
        public double CostOfHardwareOnPlanet;

        public double CostOfCargoOnPlanet;

        public double CostOfResourceZonesOnPlanet;

        public double TotalCostOfPlanet;

        public double CostOfTeamStores;

        public double CostOfDumpsOnPlanet;

        /// <summary>
        /// Maps each force to its inspected flag; entries are also added lazily, as false, by
        /// IsForceInspected.
        /// </summary>
        private Dictionary<Force, bool> _inspectedForces = new Dictionary<Force, bool>();

        public ForceFleetFaction()
        {
        }

        /// <summary>
        /// Reads Fleet, HQ and faction from force.Fleet, so the force must belong to a fleet; the
        /// given force starts out marked inspected.
        /// </summary>
        public ForceFleetFaction(Force force)
        {
            IResourceZone resourceZone;
            // ResourceZone is set only when the force's position lies inside a zone; otherwise it
            // stays null and HasZone is false.
            if (force.GetGamePositionOfForce().AmIInResourceZone(out resourceZone, true))
            {
                this.ResourceZone = resourceZone.MapResourceZone;
            }
            this.Force = force;
            this.Fleet = this.Force.Fleet;
            this.Hq = this.Fleet.HQ;
            this.FactionInstance = this.Fleet.FactionId.FactionInst();
            this.FactionSpec = this.Fleet.FactionId.FactionSpec();
            this._inspectedForces[force] = true;
            this.CalcCostsForFactionTab();
        }

        /// <summary>
        /// Force stays null here, so HasForce is false; the fleet's flagShip is the force marked
        /// inspected.
        /// </summary>
        public ForceFleetFaction(Fleet fleet)
        {
            IResourceZone resourceZone;
            if (fleet.CurrentPosition.AmIInResourceZone(out resourceZone, true))
            {
                this.ResourceZone = resourceZone.MapResourceZone;
            }
            this.Fleet = fleet;
            this.Hq = this.Fleet.HQ;
            this.FactionInstance = this.Fleet.FactionId.FactionInst();
            this.FactionSpec = this.Fleet.FactionId.FactionSpec();
            this._inspectedForces[this.Fleet.flagShip] = true;
            this.CalcCostsForFactionTab();
        }

        /// <summary>
        /// No force, fleet, HQ or zone is set, so only the faction tabs have data.
        /// </summary>
        public ForceFleetFaction(InstanceFaction factionInstance)
        {
            this.FactionInstance = factionInstance;
            this.FactionSpec = factionInstance.FactionSpec;
            this.CalcCostsForFactionTab();
        }

        public ForceFleetFaction(FactionSpecificationFaction factionSpec)
        {
            this.FactionSpec = factionSpec;
            // The instance is looked up by the spec's Id and may come back null, which leaves
            // HasFaction false.
            this.FactionInstance = InstanceSpecification.i.Factions.GetFaction(this.FactionSpec.Id);
            this.CalcCostsForFactionTab();
        }

        public ForceFleetFaction(MapResourceZone zone)
        {
            this.ResourceZone = zone;
            // Uses the faction that owns the zone's board section, falling back to the player's
            // team; if both give null, no costs are computed.
            this.FactionSpec = (zone.BoardSection.FactionOwnedBy.FactionSpec() ?? GAME_STATE.MyTeam.FactionSpec());
            if (this.FactionSpec != null)
            {
                this.FactionInstance = InstanceSpecification.i.Factions.GetFaction(this.FactionSpec.Id);
                this.CalcCostsForFactionTab();
            }
        }

        /// <summary>
        /// Asking about an unknown force stores it as false, so the dictionary grows with every
        /// force queried.
        /// </summary>
        public bool IsForceInspected(Force f)
        {
            bool inspected;
            if (!this._inspectedForces.TryGetValue(f, out inspected))
            {
                inspected = false;
                this._inspectedForces.Add(f, inspected);
            }
            return inspected;
        }

        /// <summary>
        /// With wipeOthers, every other flag is dropped, which leaves f as the only entry; the rest
        /// read false again through IsForceInspected.
        /// </summary>
        public void SetForceInspected(Force f, bool b, bool wipeOthers)
        {
            if (wipeOthers)
            {
                this._inspectedForces.Clear();
            }
            this._inspectedForces[f] = b;
        }

        /// <summary>
        /// The faction instance, faction spec and zone constructors call this even if the lookup
        /// returned null; without a FactionInstance the totals stay zero.
        /// </summary>
        public void CalcCostsForFactionTab()
        {
            if (this.FactionInstance == null)
            {
                return;
            }
            InstanceSpecification instance = InstanceSpecification.i;
            this.PlanetCap = (instance.MaterialReplenishment.CaptureOrReturnStartingMaterialBalance() + instance.Header.CommonSettings.MaterialCapPlusMinus) * instance.Header.CommonSettings.MaterialCapMultiplier;
            double cargoValue = 0.0;
            double hardwareValue = 0.0;
            // Values every force in every fleet the faction controls; ValueForce reports hardware
            // and cargo value separately through out parameters.
            for (int j = 0; j < this.FactionInstance.Control.FleetList.Fleets.Count; j++)
            {
                Fleet fleet = this.FactionInstance.Control.FleetList.Fleets[j];
                foreach (Force force in fleet.forces)
                {
                    double hardware;
                    double cargo;
                    InstanceSpecification.i.MaterialReplenishment.ValueForce(force, out hardware, out cargo);
                    cargoValue += cargo;
                    hardwareValue += hardware;
                }
            }
            float replenishment = 0f;
            double zoneValue = 0.0;
            // ValueResourceZone returns a zone's value and adds that zone's replenishment into the
            // shared ref total.
            foreach (MapResourceZone zone in this.FactionInstance.Control.TerritorialAssets._resourceZones)
            {
                zoneValue += InstanceSpecification.i.MaterialReplenishment.ValueResourceZone(zone, ref replenishment);
            }
            // The share of world replenishment coming from this faction's zones; for example, 30
            // from its zones out of 120 overall gives 0.25.
            float replenishFraction = replenishment / InstanceSpecification.i.MaterialReplenishment.CalculateReplenishment(InstanceSpecification.i);
            this.CostOfCommoditiesInFaction = this.FactionInstance.ResourceStore.Material.Quantity;
            // The total also counts the material quantity in the faction's store, which is kept as
            // CostOfCommoditiesInFaction.
            this.TotalValueOfFaction = cargoValue + hardwareValue + zoneValue + this.CostOfCommoditiesInFaction;
            this.CostOfCargoInFaction = cargoValue;
            this.CostOfHeldResourceZonesInFaction = zoneValue;
            this.ReplenishmentFractionOfFaction = replenishFraction;
            this.CostOfAllHardwareInFaction = hardwareValue;
        }

        /// <summary>
        /// Values the whole world, not this faction: every force known to ForceManager, every
        /// resource zone and every dump. It needs no FactionInstance and leaves the faction
        /// properties apart from PlanetCap unchanged.
        /// </summary>
        public void CalcCostsForWorldTab()
        {
            InstanceSpecification instance = InstanceSpecification.i;
            this.PlanetCap = (instance.MaterialReplenishment.CaptureOrReturnStartingMaterialBalance() + instance.Header.CommonSettings.MaterialCapPlusMinus) * instance.Header.CommonSettings.MaterialCapMultiplier;
            double cargoValue = 0.0;
            double hardwareValue = 0.0;
            for (int j = 0; j < ForceManager.Instance.forces.Count; j++)
            {
                Force force = ForceManager.Instance.forces[j];
                double hardware;
                double cargo;
                instance.MaterialReplenishment.ValueForce(force, out hardware, out cargo);
                cargoValue += cargo;
                hardwareValue += hardware;
            }
            float replenishment = 0f;
            double zoneValue = 0.0;
            foreach (MapResourceZone zone in instance.ResourceZones.Zones)
            {
                zoneValue += instance.MaterialReplenishment.ValueResourceZone(zone, ref replenishment);
            }
            double dumpValue = 0.0;
            foreach (WorldResourceDump dump in instance.ResourceZones.Dumps)
            {
                dumpValue += instance.MaterialReplenishment.ValueDump(dump);
            }
            this.CostOfDumpsOnPlanet = dumpValue;
            this.CostOfHardwareOnPlanet = hardwareValue;
            this.CostOfCargoOnPlanet = cargoValue;
            this.CostOfResourceZonesOnPlanet = zoneValue;
            this.CostOfTeamStores = InstanceSpecification.i.MaterialReplenishment.TeamStores(InstanceSpecification.i);
            // The total is hardware, cargo, zones and team stores; the dump value is held only in
            // CostOfDumpsOnPlanet.
            this.TotalCostOfPlanet = hardwareValue + cargoValue + zoneValue + this.CostOfTeamStores;
        }
    }
}
