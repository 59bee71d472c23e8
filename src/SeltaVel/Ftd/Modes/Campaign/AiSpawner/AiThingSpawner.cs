/*
 * Base for AI spawners that build fleets from faction designs, either as in-play constructs placed
 * in the world or as out-of-play forces attached to a fleet. Subclasses create the fleet and then
 * call SpawnInPlay or SpawnOutOfPlay for each design. The shared spawn flags decide how each
 * spawn's resources are set and which design cost is added to PointsSpent. SyncToClients sends a
 * serialised fleet out over RPC from the server, and _Client_NewFleetCreated rebuilds a fleet from
 * such bytes and spawns it.
 */
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Saves;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Modding;
using Assets.Scripts;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Campaign.AiSpawner
{
    public abstract class AiThingSpawner
    {
        /// <summary>
        /// Set once by the constructor and read by both spawn methods. MaximiseResources is checked
        /// first, so it takes precedence over IsZeroHealth when both are set.
        /// </summary>
        protected readonly SpawnStateFlags _spawnState;
        protected readonly ObjectId _team = ObjectId.NoLinkage;
        protected Vector3d _universePosition = Vector3d.Zero;
        protected Quaternion _rotation = Quaternion.identity;
        /// <summary>
        /// Running total of resource cost over every spawn made through this instance. Nothing here
        /// resets it, and zero-health out-of-play spawns add nothing to it.
        /// </summary>
        public RawAndProcessedResourcePacket PointsSpent { get; protected set; } = new RawAndProcessedResourcePacket();

        protected AiThingSpawner(ObjectId team, SpawnStateFlags spawnFlags, Vector3d universePosition, Quaternion rotation)
        {
            this._team = team;
            this._universePosition = universePosition;
            this._rotation = rotation;
            this._spawnState = spawnFlags;
        }

        /// <summary>
        /// Creates the construct in the world with IgnoreDamage and Creative instructions and an
        /// unassigned network view, placing it in the given fleet. It then fills or builds the
        /// construct's resources according to the flags and charges the matching design cost before
        /// returning the construct.
        /// </summary>
        protected MainConstruct SpawnInPlay(WorldSpecificationFactionDesign design, Vector3d universePosition, Quaternion rotation, ObjectId team, Fleet fleetToSpawnInTo)
        {
            MainConstruct mc = LoadHelper.SpawnAndInitialiseResourcesBlueprint(
                design.Id, universePosition, rotation, team, NetworkViewID.unassigned,
                SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative, null, fleetToSpawnInTo);

            // Full resources are charged at the maximum build-and-supply cost, while the default
            // branch below charges the normal build-and-supply cost.
            if (this._spawnState.HasAFlagNoGarbage(SpawnStateFlags.MaximiseResources))
            {
                mc.GetForce().ZENLELIX.SetResourceFull();
                this.PointsSpent.Add(design.ResourceCostToBuildAndSupplyMax());
            }
            else if (this._spawnState.HasAFlagNoGarbage(SpawnStateFlags.IsZeroHealth))
            {
                AdvLogger.LogWarning("Code not written to make an in play construct spawn dead in FactionFleetSpawner", LogOptions.DisplayDialogText | LogOptions.WriteToLog);
            }
            else
            {
                mc.GetForce().ZENLELIX.SetToBuiltResources();
                this.PointsSpent.Add(design.ResourceCostToBuildAndSupply());
            }
            
            return mc;
        }

        /// <summary>
        /// Adds a force to the fleet without placing it in the world, with position and rotation
        /// relative to the fleet. Resource setup and cost mirror SpawnInPlay, except that the
        /// zero-health case kills the force and charges nothing.
        /// </summary>
        protected Force SpawnOutOfPlay(Fleet fleetToSpawnInto, WorldSpecificationFactionDesign design, Vector3 localPosition, Quaternion localRotation, ObjectId team)
        {
            var force = ForceManager.Instance.AddOutOfPlayForceToFleet(fleetToSpawnInto, design.Id, localPosition,
                localRotation, team);

            if (this._spawnState.HasAFlagNoGarbage(SpawnStateFlags.MaximiseResources))
            {
                force.ZENLELIX.SetResourceFull();
                this.PointsSpent.Add(design.ResourceCostToBuildAndSupplyMax());
            }
            else if (this._spawnState.HasAFlagNoGarbage(SpawnStateFlags.IsZeroHealth))
            {
                force.MakeDead();
            }
            else
            {
                force.ZENLELIX.SetToBuiltResources();
                this.PointsSpent.Add(design.ResourceCostToBuildAndSupply());
            }

            return force;
        }

        /// <summary>
        /// Only the server broadcasts. A client reaching this logs an error and sends nothing, and
        /// a state that is neither server nor client does neither.
        /// </summary>
        public static void SyncToClients(Fleet F)
        {
            if (Net.IsServer)
                InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.NewFleetCreated(n, F.SerialiseFleet())));
            else if(Net.IsClient)
                AdvLogger.LogError("Client should not be here!");
        }

        public static void _Client_NewFleetCreated(byte[] b)
        {
            // Rebuilds the fleet state from the bytes, then spawns its fleets before assigning
            // their waypoints.
            WorldStateFleet fleet = b.DeserialiseFleet();
            fleet.SpawnAllFleetsThenAssignTheirWaypoints(SpawnReason.Fresh);
        }

        /// <summary>
        /// Recomputes the fleet's maximum altitude and speed. AiUnitSpawner calls this after its
        /// force has been added to the fleet.
        /// </summary>
        protected void FinaliseNewFleet(Fleet fleet)
        {
            fleet.movement.CalculateMaximumAltitude();
            fleet.movement.CalculateMaximumSpeed();
        }
    }
}
