/*
 * Spawns a faction's special fleet. The material budget sets how many forces to spawn, and a
 * formation sized to that count gives each slot its position and rotation. Each slot's design is
 * then spawned in play at aligned world positions or out of play at formation-local ones. Finally
 * the new fleet is tagged with the special fleet's id.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Factions.SpecialFleets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Modes.Campaign.AiSpawner
{
    public class SpecialFleetSpawner : AiThingSpawner
    {
        public SpecialFleetSpawner(ObjectId team, SpawnStateFlags spawnFlags, Vector3d universePosition,
            UnityEngine.Quaternion rotation)
            : base(team, spawnFlags, universePosition, rotation)
        {
        }

        /// <summary>
        /// Looks up the special fleet by faction id and uses strength as the material budget. A
        /// null lookup result is handled by the overload below.
        /// </summary>
        public Fleet SpawnSpecialFleet(FactionObjectId id, int strength)
        {
            return this.SpawnSpecialFleet(WorldSpecificationFactionSpecialFleets.GetSpecialFleetOfFaction(id), strength);
        }

        public Fleet SpawnSpecialFleet(WorldSpecificationSpecialFleet specialFleet, float materialToSpend)
        {
            // Logs the problem and returns null before any fleet is created.
            if (specialFleet == null)
            {
                AdvLogger.LogError("The special fleet was null- cannot spawn it",
                    LogOptions.DisplayDialogText | LogOptions.WriteToLog);
                return null;
            }

            Fleet newFleet = FleetManager.Instance.CreateNewFleet(this._team, this._universePosition, this._rotation);
            int count = specialFleet.DetermineNumberOfForcesToSpawn(materialToSpend);
            var formation = specialFleet.GetFormation(count);

            if (this._spawnState.HasAFlagNoGarbage(SpawnStateFlags.IsInPlay))
            {
                // Aligning places the formation at the fleet's world position and rotation, so
                // GetAlignedPosition and GetAlignedRotation return world values.
                formation.Align(this._universePosition, this._rotation);

                for (int i = 0; i < count; i++)
                {
                    var spec = specialFleet.GetBlueprintModIfNeccessary(i);
                    Vector3d global = formation.GetAlignedPosition(i);

                    // An altitude override replaces only the height of each slot, keeping the
                    // formation's horizontal layout.
                    if (specialFleet.IsAltitudeOverriden)
                    {
                        global.y = specialFleet.AltitudeOverride;
                    }

                    var design = WorldSpecificationFactionDesigns.GetDesignOfFaction(spec);
                    
                    // Slots whose design cannot be found are skipped, so the fleet can end up with
                    // fewer than count forces, or none at all.
                    if (design == null)
                        continue;

                    MainConstruct mc = this.SpawnInPlay(design, global, formation.GetAlignedRotation(i), this._team, newFleet);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    var spec = specialFleet.GetBlueprintModIfNeccessary(i);
                    var design = WorldSpecificationFactionDesigns.GetDesignOfFaction(spec);
                    
                    if (design == null)
                        continue;

                    // Out of play uses the unaligned formation positions and rotations, which are
                    // relative to the fleet.
                    this.SpawnOutOfPlay(newFleet, design, formation.GetLocalPosition(i), formation.GetRotation(i), this._team);
                }
            }

            newFleet.SetSpecialFleet(specialFleet.Id);

            return newFleet;
        }
    }
}
