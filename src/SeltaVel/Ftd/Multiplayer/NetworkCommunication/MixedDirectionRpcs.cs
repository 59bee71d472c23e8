/*
 * Static send helpers for game commands that can start on either the server or a client. Each one
 * reduces its objects to plain ids and fires a named RPC through the given NetworkView in OutMode.
 * Forces travel as one int id, fleets as a faction id plus an object id, constructs as their
 * NetworkViewId, and enums as ints. The RPC name string and argument order are the only link to
 * the receiving [RPC] methods, so both sides must change together; a mismatch fails at run time,
 * not at compile time.
 */
namespace SeltaVel.Ftd.Multiplayer.NetworkCommunication
{
    using SeltaVel.Core;
    using SeltaVel.Core.Id;
    using SeltaVel.Core.Types;
    using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
    using SeltaVel.Ftd.Pathfinding;
    using SeltaVel.Ftd.Planets.Instances.Resources;
    using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
    using UnityEngine;

    public static class MixedDirectionRpcs
    {
        /// <summary>
        /// A client sends to the server only, while the server sends to every other peer.
        /// RPCMode.Others excludes the sender, so an RPC sent from the server does not run on the
        /// server itself.
        /// </summary>
        public static RPCMode OutMode =>
            (!Net.IsServer ? RPCMode.Server : RPCMode.Others);

        public static void ChangeSupplyZenlelixValue(NetworkView n, ObjectId forceId, enumConstructableSpecialInfo eZenlelix, ResourceProcurement eProc)
        {
            // Both enums are cast to int because legacy Unity RPCs carry only a small set of
            // simple types, and enums are not among them.
            n.RPC("ChangeSupplyZenlelixValue", OutMode, forceId.Id, (int) eZenlelix, (int) eProc);
        }

        public static void ChangeSupplyGroup(NetworkView n, ObjectId forceId, SupplyType eGroup)
        {
            // The wrapper name differs from the RPC name: this sends ChangeSupplyType, so a search
            // for the receiver must use that string.
            n.RPC("ChangeSupplyType", OutMode, forceId.Id, (int) eGroup);
        }

        public static void ChangeSupplyChainIndex(NetworkView n, ObjectId forceId, int index)
        {
            n.RPC("ChangeSupplyChainIndex", OutMode, forceId.Id, index);
        }

        public static void ChangeWaterControlPreference(NetworkView n, MainConstruct C, enumWaterControlPreference pref)
        {
            // Constructs are addressed by their NetworkViewId, unlike the force methods below,
            // which send a force id.
            n.RPC("ChangeWaterControlPreference", OutMode, C.NetworkViewId, (int) pref);
        }

        public static void ChangeJetControlPreference(NetworkView n, MainConstruct C, enumJetControlPreference pref)
        {
            n.RPC("ChangeJetControlPreference", OutMode, C.NetworkViewId, (int) pref);
        }

        public static void ChangeLandControlPreference(NetworkView n, MainConstruct C, enumLandControlPreference pref)
        {
            n.RPC("ChangeLandControlPreference", OutMode, C.NetworkViewId, (int) pref);
        }

        public static void Freeze(NetworkView n, MainConstruct C, bool b)
        {
            n.RPC("Freeze", OutMode, C.NetworkViewId, b);
        }

        public static void DestroyDeadBlueprint(NetworkView n, Force f)
        {
            n.RPC("DestroyDeadBlueprint", OutMode, f.Id.Id);
        }

        public static void IssuePatrolOrder(NetworkView n, MainConstruct construct, Vector3d universePosition, Quaternion rotation)
        {
            // The ToSingle result is sent because the RPC cannot carry the double-precision
            // Vector3d; the receiver gets only what fits in the single-precision vector.
            n.RPC("IssuePatrolOrder", OutMode, construct.NetworkViewId, universePosition.ToSingle(), rotation);
        }

        public static void SetPatrolLoop(NetworkView n, MainConstruct consturct, int loopFrom)
        {
            n.RPC("SetPatrolLoop", OutMode, consturct.NetworkViewId, loopFrom);
        }

        public static void RemovePatrolNode(NetworkView n, MainConstruct construct, int nodeToRemove)
        {
            n.RPC("RemovePatrolNode", OutMode, construct.NetworkViewId, nodeToRemove);
        }

        public static void RemoveLastPatrolNode(NetworkView n, MainConstruct construct)
        {
            n.RPC("RemoveLastPatrolNode", OutMode, construct.NetworkViewId);
        }

        public static void InsertPatrolNode(NetworkView n, MainConstruct construct, int routeIndex, int insertAt)
        {
            // routeIndex and insertAt are both ints, sent in that order, so a receiver with the
            // two parameters swapped would still bind but read them the wrong way round.
            n.RPC("InsertPatrolNode", OutMode, construct.NetworkViewId, routeIndex, insertAt);
        }

        public static void DeleteRoute(NetworkView n, MainConstruct construct)
        {
            n.RPC("DeleteRoute", OutMode, construct.NetworkViewId);
        }

        public static void IssueFleetMoveOrder(NetworkView n, Fleet F, Vector3d univeralPosition, Quaternion globalRotation, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
        {
            // Four overloads share this C# name but send four RPC names, one per argument shape:
            // with rotation, without rotation, loop index, and target fleet. The receiver
            // therefore sees a distinct method for each.
            n.RPC("IssueFleetMoveOrder", OutMode, F.Id.FactionId.Id, F.Id.ObjectId.Id, univeralPosition.ToSingle(), globalRotation, (int) issueType, (int) pathfindPriority, speedLimit, id);
        }

        public static void IssueFleetMoveOrder(NetworkView n, Fleet F, Vector3d univeralPosition, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
        {
            n.RPC("IssueFleetMoveOrderNoRotation", OutMode, F.Id.FactionId.Id, F.Id.ObjectId.Id, univeralPosition.ToSingle(), (int) issueType, (int) pathfindPriority, speedLimit, id);
        }

        public static void IssueFleetMoveOrder(NetworkView n, Fleet F, int index, enumPathfindingRequestPriority pathfindPriority, float speedLimit)
        {
            // Sends only the index, priority and speed limit after the fleet ids; there is no
            // position, issue type or order id.
            n.RPC("IssueFleetMoveOrderLoop", OutMode, F.Id.FactionId.Id, F.Id.ObjectId.Id, index, (int) pathfindPriority, speedLimit);
        }

        public static void IssueFleetMoveOrder(NetworkView n, Fleet F, Fleet targetF, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
        {
            // Both fleets go as faction id and object id pairs, giving eight arguments in total.
            n.RPC("IssueFleetMoveOrderToFleet", OutMode, F.Id.FactionId.Id, F.Id.ObjectId.Id, targetF.Id.FactionId.Id, targetF.Id.ObjectId.Id, (int) issueType, (int) pathfindPriority, speedLimit, id);
        }

        public static void IssueForcePositionAndRotationInFleetOrder(NetworkView n, Force f, Vector3 p, Quaternion r)
        {
            // These three methods send the same arguments (force id, position, rotation) and
            // differ only in RPC name, so the name alone selects the behaviour on the receiver.
            n.RPC("IssueForcePositionAndRotationInFleetOrder", OutMode, f.Id.Id, p, r);
        }

        public static void IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation(NetworkView n, Force f, Vector3 p, Quaternion r)
        {
            n.RPC("IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation", OutMode, f.Id.Id, p, r);
        }

        public static void SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(NetworkView n, Force f, Vector3 p, Quaternion r)
        {
            n.RPC("SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation", OutMode, f.Id.Id, p, r);
        }

        public static void MergeForceIntoFleetAndTakeDrones(NetworkView n, Force f, Fleet F)
        {
            n.RPC("MergeForceIntoFleetAndTakeDrones", OutMode, f.Id.Id, F.Id.FactionId.Id, F.Id.ObjectId.Id);
        }

        public static void MoveIntoNewFleetAndTakeDrones(NetworkView n, Force f, FactionObjectId fleetId)
        {
            // Takes a FactionObjectId rather than a Fleet, and sends its two parts in the same
            // order that MergeForceIntoFleetAndTakeDrones uses for a fleet.
            n.RPC("MoveIntoNewFleetAndTakeDrones", OutMode, f.Id.Id, fleetId.FactionId.Id, fleetId.ObjectId.Id);
        }

        public static void Rename(NetworkView n, Force f, string newName)
        {
            // Force and fleet renames share the C# name Rename but send RenameForce and
            // RenameFleet, because the two ids have different shapes.
            n.RPC("RenameForce", OutMode, f.Id.Id, newName);
        }

        public static void ChangeTravelMode(NetworkView n, Force f, ForceTravelRestrictions mode)
        {
            // The receiver casts the int back, so both peers must share the same numbering of
            // ForceTravelRestrictions.
            n.RPC("ChangeTravelMode", OutMode, f.Id.Id, (int) mode);
        }

        public static void ChangeDumpPickupOnOff(NetworkView n, Force f, bool onOff)
        {
            n.RPC("ChangeDumpPickupOnOff", OutMode, f.Id.Id, onOff);
        }

        public static void ChangeFuelProcessingOnOff(NetworkView n, Force f, bool onOff)
        {
            n.RPC("ChangeFuelProcessingOnOff", OutMode, f.Id.Id, onOff);
        }

        public static void ForceExtraDamage(NetworkView n, Force f, float extraDamage)
        {
            n.RPC("ForceExtraDamage", OutMode, f.Id.Id, extraDamage);
        }

        public static void GiveGift(NetworkView n, Force f, float commodities)
        {
            n.RPC("GiveGift", OutMode, f.Id.Id, commodities);
        }

        public static void ForceSpeedSetting(NetworkView n, Force f, SpeedSetting speedSetting)
        {
            // SpeedSetting is cast to int like the other enums, while the priority and
            // charge-factor methods below send their int or float unchanged.
            n.RPC("ForceSpeedSetting", OutMode, f.Id.Id, (int) speedSetting);
        }

        public static void FuelEnginePriority(NetworkView n, Force f, int priority)
        {
            n.RPC("FuelEnginePriority", OutMode, f.Id.Id, priority);
        }

        public static void SteamEnginePriority(NetworkView n, Force f, int priority)
        {
            n.RPC("SteamEnginePriority", OutMode, f.Id.Id, priority);
        }

        public static void ElectricEnginePriority(NetworkView n, Force f, int priority)
        {
            n.RPC("ElectricEnginePriority", OutMode, f.Id.Id, priority);
        }

        public static void CjeGeneratorEnginePriority(NetworkView n, Force f, int priority)
        {
            n.RPC("CjeGeneratorEnginePriority", OutMode, f.Id.Id, priority);
        }

        public static void FuelEngineChargeFactor(NetworkView n, Force f, float factor)
        {
            n.RPC("FuelEngineChargeFactor", OutMode, f.Id.Id, factor);
        }

        public static void SteamEngineChargeFactor(NetworkView n, Force f, float factor)
        {
            n.RPC("SteamEngineChargeFactor", OutMode, f.Id.Id, factor);
        }

        public static void TurbineChargeFactor(NetworkView n, Force f, float factor)
        {
            n.RPC("TurbineChargeFactor", OutMode, f.Id.Id, factor);
        }

        public static void CjeGeneratorChargeFactor(NetworkView n, Force f, float factor)
        {
            n.RPC("CjeGeneratorChargeFactor", OutMode, f.Id.Id, factor);
        }

        public static void Rename(NetworkView n, Fleet F, string newName)
        {
            n.RPC("RenameFleet", OutMode, F.Id.FactionId.Id, F.Id.ObjectId.Id, newName);
        }

        public static void ScrapOutOfPlayToDeadBlueprint(NetworkView n, Force f, ObjectId factionToBenefit)
        {
            // The faction to benefit goes as its bare ObjectId int; the two CompletelyDestroy
            // variants send only the force id.
            n.RPC("ScrapOutOfPlayToDeadBlueprint", OutMode, f.Id.Id, factionToBenefit.Id);
        }

        public static void ScrapInPlayToDeadBlueprint(NetworkView n, Force f, ObjectId factionToBenefit)
        {
            n.RPC("ScrapInPlayToDeadBlueprint", OutMode, f.Id.Id, factionToBenefit.Id);
        }

        public static void ScrapInPlayAndCompletelyDestroy(NetworkView n, Force f)
        {
            n.RPC("ScrapInPlayAndCompletelyDestroy", OutMode, f.Id.Id);
        }

        public static void ScrapOutOfPlayAndCompletelyDestroy(NetworkView n, Force f)
        {
            n.RPC("ScrapOutOfPlayAndCompletelyDestroy", OutMode, f.Id.Id);
        }

        public static void SetFlagship(NetworkView n, Fleet F, Force f)
        {
            // The fleet ids come first, then the id of the force that becomes flagship.
            n.RPC("SetFlagship", OutMode, F.Id.FactionId.Id, F.Id.ObjectId.Id, f.Id.Id);
        }

        public static void RemoveFlagship(NetworkView n, Fleet F)
        {
            n.RPC("RemoveFlagship", OutMode, F.Id.FactionId.Id, F.Id.ObjectId.Id);
        }

        public static void InvokeOutOfPlayRepairs(NetworkView n, Force f, bool onOff)
        {
            n.RPC("InvokeOutOfPlayRepairs", OutMode, f.Id.Id, onOff);
        }

        public static void ChangeZoneMerge(NetworkView n, MapResourceZone id, bool merged)
        {
            // The RPC name is ChangeZoneMerged, not the wrapper name, and the zone is sent as its
            // inner Id.Id int.
            n.RPC("ChangeZoneMerged", OutMode, id.Id.Id, merged);
        }
    }
}
