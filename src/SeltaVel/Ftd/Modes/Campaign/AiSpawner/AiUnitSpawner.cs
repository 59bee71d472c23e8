/*
 * Spawns one faction design as a new single-member fleet at the spawner's position and rotation,
 * either in play or out of play depending on the IsInPlay flag.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Campaign.AiSpawner
{
    public class AiUnitSpawner : AiThingSpawner
    {
        public AiUnitSpawner(ObjectId team, SpawnStateFlags spawnFlags, Vector3d universePosition, Quaternion rotation)
            : base(team, spawnFlags, universePosition, rotation)
        {

        }

        /// <summary>
        /// Returns null without creating a fleet when the design cannot be found. idOfNewFleet is
        /// passed straight to CreateNewFleet and is null by default.
        /// </summary>
        public Fleet SpawnExactThing(FactionObjectId idToBuild, ObjectId idOfNewFleet = null)
        {
            WorldSpecificationFactionDesign design = WorldSpecificationFactionDesigns.GetDesignOfFaction(idToBuild);

            if (design == null)
                return null;

            Fleet newFleet = FleetManager.Instance.CreateNewFleet(this._team, this._universePosition, this._rotation,
                idOfNewFleet);

            // Only the height of a random spawn point offset is used; x and z stay zero, so the
            // unit shares the fleet origin's horizontal position.
            Vector3 localPosition = Vector3.zero;
            localPosition.y = design.GetRandomSpawnPointOffset().y;

            Quaternion localRotation = Quaternion.identity;

            if (this._spawnState.HasAFlagNoGarbage(SpawnStateFlags.IsInPlay))
            {
                // In play needs world coordinates, so the offset is added to the fleet position.
                // The identity local rotation leaves _rotation unchanged.
                this.SpawnInPlay(design, this._universePosition + localPosition, localRotation * this._rotation, this._team, newFleet);
            }
            else
            {
                this.SpawnOutOfPlay(newFleet, design, localPosition, localRotation, this._team);
            }

            this.FinaliseNewFleet(newFleet);

            return newFleet;
        } 
    }
}
