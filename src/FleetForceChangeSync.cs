/*
 * Sends edits to fleets and forces across a networked session and applies them locally. Almost
 * every operation is a pair of methods. The public entry method uses Net.IsClient to decide
 * whether to queue an RPC request, apply the change locally, or do both. The underscore method
 * writes the value and, when Net.IsServer is true, queues the matching RPC outward as well.
 * Duplication works differently: Server_DuplicateForce picks the new id and position once, applies
 * them locally through Client_DuplicateForce, and sends the same values in a separate server RPC.
 * The class keeps no state apart from the static singleton reference; everything else is written
 * to the Force, Fleet or ForceManager objects passed in.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets.Instances.Resources;
using UnityEngine;

/// <summary>
/// Every method reads Net.IsClient or Net.IsServer at call time, so the same call can queue an RPC,
/// change local data, or both, depending on the role the session is in.
/// </summary>
public class FleetForceChangeSync
{

    /// <summary>
    /// The instance is created on first access and cached in _instance. Because the constructor is
    /// private, this getter is the only way to get an instance, and later calls return the same
    /// object.
    /// </summary>
    public static FleetForceChangeSync Instance
    {
        get
        {
            FleetForceChangeSync instance;
            if ((instance = FleetForceChangeSync._instance) == null)
            {
                instance = (FleetForceChangeSync._instance = new FleetForceChangeSync());
            }
            return instance;
        }
    }

    private FleetForceChangeSync()
    {
    }

    public void DestroyDeadBlueprint(Force f)
    {
        if (Net.IsClient)
        {
            // The delegate is handed to Coms, which supplies the NetworkView n that is passed on
            // to the RPC method.
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.DestroyDeadBlueprint(n, f);
            }));
        }
        // This is a separate if rather than an else, but the two conditions are exclusive, so
        // exactly one of the two branches runs for any call.
        if (!Net.IsClient)
        {
            this._DestroyDeadBlueprint(f);
        }
    }

    /// <summary>
    /// When hosting, the RPC is queued before the blueprint is removed through ForceManager. When
    /// Net.IsServer is false, only the local removal happens.
    /// </summary>
    public void _DestroyDeadBlueprint(Force f)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.DestroyDeadBlueprint(n, f);
            }));
        }
        ForceManager.Instance.DestroyDeadBlueprint(f);
    }

    /// <summary>
    /// This follows the same split as DestroyDeadBlueprint: a client only sends the request, and
    /// any non-client assigns the flagship through _SetFlagship.
    /// </summary>
    public void SetFlagship(Fleet F, Force f)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.SetFlagship(n, F, f)));
        }
        if (!Net.IsClient)
        {
            this._SetFlagship(F, f);
        }
    }

    public void _SetFlagship(Fleet F, Force f)
    {
        // Both references are checked before any RPC is queued. Each null argument gets its own
        // error line, and nothing is broadcast or assigned.
        if (F == null || f == null)
        {
            if (F == null) { AdvLogger.LogError("Fleet is null in SetFlagship"); }
            if (f == null) { AdvLogger.LogError("Force is null in SetFlagship"); }
            return;
        }
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.SetFlagship(n, F, f)));
        }
        F.flagShip = f;
    }

    /// <summary>
    /// Unlike DestroyDeadBlueprint, a client both sends the request and calls _Rename itself, so
    /// its local copy is renamed right away as well.
    /// </summary>
    public void Rename(Fleet f, string newName)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.Rename(n, f, newName);
            }));
        }
        this._Rename(f, newName);
    }

    public void _Rename(Fleet f, string newName)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.Rename(n, f, newName);
            }));
        }
        // Only the local rename is guarded. A null fleet is logged together with Net.Describe() to
        // show which side hit it.
        if (f != null)
        {
            f.NameStuff.SetCustomName(newName);
            return;
        }
        AdvLogger.LogError("The fleet could not be renamed to " + newName + " because it was null on " + Net.Describe());
    }

    /// <summary>
    /// This overload renames a single force and uses the same send-and-apply flow as the fleet
    /// overload above.
    /// </summary>
    public void Rename(Force f, string newName)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.Rename(n, f, newName);
            }));
        }
        this._Rename(f, newName);
    }

    public void _Rename(Force f, string newName)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.Rename(n, f, newName);
            }));
        }
        // The new name goes through ChangeNameAndFlowDown on the force rather than a plain field
        // write like the fleet's SetCustomName.
        f.ChangeNameAndFlowDown(newName);
    }

    /// <summary>
    /// Starting and stopping repairs share one RPC, MixedDirectionRpcs.InvokeOutOfPlayRepairs. Its
    /// bool argument selects start (true) here and stop (false) in StopOutOfPlayRepairs.
    /// </summary>
    public void InvokeOutOfPlayRepairs(Force f)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.InvokeOutOfPlayRepairs(n, f, true);
            }));
        }
        if (!Net.IsClient)
        {
            this._InvokeOutOfPlayRepairs(f);
        }
    }

    public void _InvokeOutOfPlayRepairs(Force f)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.InvokeOutOfPlayRepairs(n, f, true);
            }));
        }
        // The repair state lives in the force's ZENLELIX object; _StopOutOfPlayRepairs sets the
        // same field back to RepairMode.Off.
        f.ZENLELIX.RepairMode = RepairMode.Repairing;
    }

    public void StopOutOfPlayRepairs(Force f)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.InvokeOutOfPlayRepairs(n, f, false);
            }));
        }
        if (!Net.IsClient)
        {
            this._StopOutOfPlayRepairs(f);
        }
    }

    public void _StopOutOfPlayRepairs(Force f)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.InvokeOutOfPlayRepairs(n, f, false);
            }));
        }
        f.ZENLELIX.RepairMode = RepairMode.Off;
    }

    /// <summary>
    /// A client asks through ClientOutgoingRpcs and returns without copying anything. Every other
    /// side performs the duplication itself through Server_DuplicateForce.
    /// </summary>
    public void RequestForceDuplication(Force f)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                ClientOutgoingRpcs.RequestForceDuplication(n, f);
            }));
            return;
        }
        this.Server_DuplicateForce(f);
    }

    public void Server_DuplicateForce(Force f)
    {
        if (f == null)
        {
            AdvLogger.LogError("Server asked to duplicate a force that was null");
            return;
        }
        // This places the copy 50 units from the original in the horizontal plane. A whole-degree
        // angle from 0 to 359 rotates (0, 0, 50) about the Y axis before it is added to
        // PositionInFleet; for example, 90 degrees gives about (50, 0, 0).
        Vector3 positionInFleet = f.PositionInFleet + Quaternion.Euler(0f, (float)Random.Range(0, 360), 0f) * new Vector3(0f, 0f, 50f);
        // The id and position are chosen once here and passed to both the local copy and the RPC,
        // so receivers get these values instead of rolling their own random angle.
        ObjectId id = new ObjectId(true);
        // The local copy is made before the RPC is queued. When Net.IsServer is false, only this
        // local duplication happens.
        this.Client_DuplicateForce(f, id, positionInFleet);
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                ServerOutgoingRpcs.DoForceDuplication(n, f, id, positionInFleet);
            }));
        }
    }

    /// <summary>
    /// This does no network work. It copies through ForceManager using an id and position supplied
    /// by the caller, so values decided elsewhere can be reused.
    /// </summary>
    public void Client_DuplicateForce(Force f, ObjectId newId, Vector3 positionInFleet)
    {
        ForceManager.Instance.DuplicateForceToDeadBlueprint(f, newId, positionInFleet);
    }

    /// <summary>
    /// This does nothing unless Net.IsServer is true, so a client call, or any session that is not
    /// a server, changes no speed through this method.
    /// </summary>
    public void ChangeForceSpeed(Force f, float newSpeed)
    {
        if (!Net.IsServer)
        {
            return;
        }
        this._ChangeForceSpeed(f, newSpeed);
    }

    public void _ChangeForceSpeed(Force f, float newSpeed)
    {
        // A null force is logged at info level, not as an error, and no RPC or write follows.
        if (f == null)
        {
            AdvLogger.LogInfo("No force to change the speed for");
            return;
        }
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                ServerOutgoingRpcs.ChangeForceSpeed(n, f, newSpeed);
            }));
        }
        // The new value replaces ZENLELIX.TopSpeed directly, the same field that _SpeedSetCaptured
        // fills for the TopSpeed setting.
        f.ZENLELIX.TopSpeed = newSpeed;
    }

    /// <summary>
    /// This runs whenever Net.IsClient is false, which is a wider condition than ChangeForceSpeed's
    /// Net.IsServer check. A client call is dropped without sending anything.
    /// </summary>
    public void ChangeForceTeam(Force f, ObjectId team, bool scuttle)
    {
        if (Net.IsClient)
        {
            return;
        }
        this._ChangeForceTeam(f, team, scuttle);
    }

    public void _ChangeForceTeam(Force f, ObjectId team, bool scuttle)
    {
        if (f == null)
        {
            AdvLogger.LogError("No force to change the team for");
            return;
        }
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                ServerOutgoingRpcs.ChangeForceTeam(n, f, team, scuttle);
            }));
        }
        // The scuttle flag is passed unchanged both to SetTeam and in the broadcast.
        f.SetTeam(team, scuttle);
    }

    /// <summary>
    /// Returns early when the stored value already matches, so repeated selections cause no network
    /// traffic. The procurement enum is stored as an int in the ZENLELIX array, indexed by eZenlelix.
    /// </summary>
    public void ChangeSupplyZenlelixValue(Force f, enumConstructableSpecialInfo eZenlelix, ResourceProcurement eProcurement)
    {
        // Both sides are cast to int, so the stored number is compared with the procurement's
        // numeric value. For example, if the slot holds 2 and eProcurement is 2, the method
        // returns without sending or writing.
        if ((int)f.ZENLELIX.ZENLELIX[(int)eZenlelix] == (int)eProcurement)
        {
            return;
        }
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeSupplyZenlelixValue(n, f.Id, eZenlelix, eProcurement);
            }));
        }
        // A client queues the request and also writes locally. A host reaches the same underscore
        // method and broadcasts from there.
        this._ChangeSupplyZenlelixValue(f, eZenlelix, eProcurement);
    }

    public void _ChangeSupplyZenlelixValue(Force f, enumConstructableSpecialInfo eZenlelix, ResourceProcurement eProcurement)
    {
        // The supply RPCs carry f.Id rather than the Force object that the other RPCs in this
        // class receive.
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeSupplyZenlelixValue(n, f.Id, eZenlelix, eProcurement);
            }));
        }
        // The value is written into the slot whose index is the numeric value of eZenlelix.
        f.ZENLELIX.ZENLELIX[(int)eZenlelix] = (int)eProcurement;
    }

    /// <summary>
    /// An unchanged supply type sends nothing. The RPC used here is
    /// MixedDirectionRpcs.ChangeSupplyGroup, which carries the supply type.
    /// </summary>
    public void ChangeSupplyType(Force f, SeltaVel.Ftd.Rz.Transfer.SupplyGroups.SupplyType eType)
    {
        if (f.ZENLELIX.SupplyType == eType)
        {
            return;
        }
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeSupplyGroup(n, f.Id, eType);
            }));
        }
        this._ChangeSupplyType(f, eType);
    }

    public void _ChangeSupplyType(Force f, SeltaVel.Ftd.Rz.Transfer.SupplyGroups.SupplyType eType)
    {
        if (f == null)
        {
            // The message includes the intended type and is logged with LogOptions.LogToFile.
            AdvLogger.LogError(string.Format("Did not find a force to change the supply type of (trying to set to {0})", eType), LogOptions.LogToFile);
            return;
        }
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeSupplyGroup(n, f.Id, eType);
            }));
        }
        f.ZENLELIX.SupplyType = eType;
    }

    public void ChangeSupplyChainIndex(Force f, int index)
    {
        // If SupplyChainIndex is already 3 and index is 3, the method returns before any RPC or
        // write.
        if (f.ZENLELIX.SupplyChainIndex == index)
        {
            return;
        }
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeSupplyChainIndex(n, f.Id, index);
            }));
        }
        this._ChangeSupplyChainIndex(f, index);
    }

    public void _ChangeSupplyChainIndex(Force f, int index)
    {
        if (f == null)
        {
            // The intended index is written into the message so the lost change can be identified
            // in the log file.
            AdvLogger.LogError(string.Format("Did not find a force to change the supply chain index of (trying to set to {0})", index), LogOptions.LogToFile);
            return;
        }
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeSupplyChainIndex(n, f.Id, index);
            }));
        }
        f.ZENLELIX.SupplyChainIndex = index;
    }

    public void ChangeTravelMode(Force f, ForceTravelRestrictions mode)
    {
        // The AI voice line plays on every call, before any network branching and whether or not
        // the mode actually differs from the current one.
        AiSoundPlayer.PlayAiVoice(mode, "Reporting");
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeTravelMode(n, f, mode);
            }));
        }
        this._ChangeTravelMode(f, mode);
    }

    public void _ChangeTravelMode(Force f, ForceTravelRestrictions mode)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeTravelMode(n, f, mode);
            }));
        }
        f.ZENLELIX.TravelRestrictions = mode;
    }

    /// <summary>
    /// A client only sends the request and returns, so DumpPickupOnOff is written only on the side
    /// that runs _ChangeDumpPickupOnOff.
    /// </summary>
    public void ChangeDumpPickupOnOff(Force f, bool onOff)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeDumpPickupOnOff(n, f, onOff);
            }));
            return;
        }
        this._ChangeDumpPickupOnOff(f, onOff);
    }

    public void _ChangeDumpPickupOnOff(Force f, bool onOff)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeDumpPickupOnOff(n, f, onOff);
            }));
        }
        f.ZENLELIX.DumpPickupOnOff = onOff;
    }

    /// <summary>
    /// Unlike the dump pickup toggle, a client also writes FuelProductionOnOff locally right after
    /// queueing the request.
    /// </summary>
    public void ChangeFuelProcessingOnOff(Force f, bool onOff)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeFuelProcessingOnOff(n, f, onOff);
            }));
        }
        this._ChangeFuelProcessingOnOff(f, onOff);
    }

    public void _ChangeFuelProcessingOnOff(Force f, bool onOff)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ChangeFuelProcessingOnOff(n, f, onOff);
            }));
        }
        f.ZENLELIX.FuelProductionOnOff = onOff;
    }

    public void ForceExtraDamage(Force f, float damage)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ForceExtraDamage(n, f, damage);
            }));
            return;
        }
        this._ForceExtraDamage(f, damage);
    }

    public void _ForceExtraDamage(Force f, float damage)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ForceExtraDamage(n, f, damage);
            }));
        }
        // A null force is logged and the ExtraDamage write is skipped.
        if (f == null)
        {
            AdvLogger.LogError("No force found to set the extra damage factor of");
            return;
        }
        f.ZENLELIX.ExtraDamage = damage;
    }

    /// <summary>
    /// The speed setting and each engine priority and charge factor setter below share one shape: a
    /// client sends and returns, any other side applies through the underscore method, and that
    /// method broadcasts when hosting.
    /// </summary>
    public void SpeedSetting(Force f, SpeedSetting speedSetting)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ForceSpeedSetting(n, f, speedSetting);
            }));
            return;
        }
        this._SpeedSetting(f, speedSetting);
    }

    public void _SpeedSetting(Force f, SpeedSetting speedSetting)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ForceSpeedSetting(n, f, speedSetting);
            }));
        }
        f.ZENLELIX.SpeedSetting = speedSetting;
    }

    public void FuelEnginePriority(Force f, int priority)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.FuelEnginePriority(n, f, priority);
            }));
            return;
        }
        this._FuelEnginePriority(f, priority);
    }

    public void _FuelEnginePriority(Force f, int priority)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.FuelEnginePriority(n, f, priority);
            }));
        }
        f.ZENLELIX.FuelEnginePriority = priority;
    }

    public void SteamEnginePriority(Force f, int priority)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.SteamEnginePriority(n, f, priority);
            }));
            return;
        }
        this._SteamEnginePriority(f, priority);
    }

    public void _SteamEnginePriority(Force f, int priority)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.SteamEnginePriority(n, f, priority);
            }));
        }
        f.ZENLELIX.SteamEnginePriority = priority;
    }

    public void ElectricEnginePriority(Force f, int priority)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ElectricEnginePriority(n, f, priority);
            }));
            return;
        }
        this._ElectricEnginePriority(f, priority);
    }

    public void _ElectricEnginePriority(Force f, int priority)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.ElectricEnginePriority(n, f, priority);
            }));
        }
        f.ZENLELIX.ElectricEnginePriority = priority;
    }

    public void CjeGeneratorEnginePriority(Force f, int priority)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.CjeGeneratorEnginePriority(n, f, priority);
            }));
            return;
        }
        this._CjeGeneratorEnginePriority(f, priority);
    }

    public void _CjeGeneratorEnginePriority(Force f, int priority)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.CjeGeneratorEnginePriority(n, f, priority);
            }));
        }
        // The CJE generator priority is stored in ZENLELIX.CjeGeneratorPriority.
        f.ZENLELIX.CjeGeneratorPriority = priority;
    }

    public void FuelEngineChargeFactor(Force f, float factor)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.FuelEngineChargeFactor(n, f, factor);
            }));
            return;
        }
        this._FuelEngineChargeFactor(f, factor);
    }

    public void _FuelEngineChargeFactor(Force f, float factor)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.FuelEngineChargeFactor(n, f, factor);
            }));
        }
        f.ZENLELIX.FuelEngineBatteryChargeFactor = factor;
    }

    public void SteamEngineChargeFactor(Force f, float factor)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.SteamEngineChargeFactor(n, f, factor);
            }));
            return;
        }
        this._SteamEngineChargeFactor(f, factor);
    }

    public void _SteamEngineChargeFactor(Force f, float factor)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.SteamEngineChargeFactor(n, f, factor);
            }));
        }
        f.ZENLELIX.SteamEngineBatteryChargeFactor = factor;
    }

    public void TurbineChargeFactor(Force f, float factor)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.TurbineChargeFactor(n, f, factor);
            }));
            return;
        }
        this._TurbineChargeFactor(f, factor);
    }

    public void _TurbineChargeFactor(Force f, float factor)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.TurbineChargeFactor(n, f, factor);
            }));
        }
        // The turbine factor goes into SteamTurbineBatteryChargeFactor, next to the steam engine's
        // own SteamEngineBatteryChargeFactor.
        f.ZENLELIX.SteamTurbineBatteryChargeFactor = factor;
    }

    public void CjeGeneratorChargeFactor(Force f, float factor)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.CjeGeneratorChargeFactor(n, f, factor);
            }));
            return;
        }
        this._CjeGeneratorChargeFactor(f, factor);
    }

    public void _CjeGeneratorChargeFactor(Force f, float factor)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.CjeGeneratorChargeFactor(n, f, factor);
            }));
        }
        f.ZENLELIX.CjeGeneratorBatteryChargeFactor = factor;
    }

    /// <summary>
    /// This runs only when Net.IsClient is false; a client call is dropped without any request.
    /// </summary>
    public void SpeedSetCaptured(Force f, SpeedSetting type, float speed, float powerUse, float fuelUse, float materialUse)
    {
        if (Net.IsClient)
        {
            return;
        }
        this._SpeedSetCaptured(f, type, speed, powerUse, fuelUse, materialUse);
    }

    /// <summary>
    /// This records a measured speed and the power, fuel and material it costs for one speed
    /// setting. Unlike the other underscore methods, it queues no RPC and only writes locally.
    /// </summary>
    public void _SpeedSetCaptured(Force f, SpeedSetting type, float speed, float powerUse, float fuelUse, float materialUse)
    {
        // TopSpeed and CruiseSpeed each fill their own group of four fields. Any other
        // SpeedSetting value falls through to the return below and leaves the force untouched.
        if (type == SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation.SpeedSetting.TopSpeed)
        {
            f.ZENLELIX.TopSpeed = speed;
            f.ZENLELIX.PowerPerStepUsedToAchieveTopSpeed = powerUse;
            f.ZENLELIX.FuelPerSecondUsedToAchieveTopSpeed = fuelUse;
            f.ZENLELIX.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets = materialUse;
            return;
        }
        if (type != SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation.SpeedSetting.CruiseSpeed)
        {
            return;
        }
        f.ZENLELIX.CruiseSpeed = speed;
        f.ZENLELIX.PowerPerStepUsedToAchieveCruiseSpeed = powerUse;
        f.ZENLELIX.FuelPerSecondUsedToAchieveCruiseSpeed = fuelUse;
        f.ZENLELIX.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets = materialUse;
    }

    /// <summary>
    /// A client only sends the gift request and returns; the material moves on the side that runs
    /// _Gift.
    /// </summary>
    public void Gift(Force f, float giftAmount)
    {
        if (Net.IsClient)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.GiveGift(n, f, giftAmount);
            }));
            return;
        }
        this._Gift(f, giftAmount);
    }

    public void _Gift(Force f, float giftAmount)
    {
        if (Net.IsServer)
        {
            Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
            {
                MixedDirectionRpcs.GiveGift(n, f, giftAmount);
            }));
        }
        if (f == null)
        {
            AdvLogger.LogError("No force found to give a gift of commodities to.");
            return;
        }
        // Trace with giftAmount 100, HeadRoom 60 and a store call that returns 20: the cap gives
        // 60, subtracting 20 leaves 40, and 40 is passed to Give.
        float amount = giftAmount;
        amount = Mathf.Min(amount, f.Material.HeadRoom);
        // The faction's resource store is looked up by f.FactionId, and the value returned by its
        // take call is subtracted from the capped amount.
        amount -= ResourceManager.GetResourceStore(f.FactionId).Material.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(amount);
        float returned = f.Material.Give(amount);
        // Anything above 1 handed back by Give is logged as an error, so leftovers of up to 1 pass
        // silently.
        if (returned > 1f)
        {
            AdvLogger.LogError(string.Format("Gifts are supposed to be fully absorbed but {0} was returned", returned));
        }
        // The stat records the amount left after the headroom cap and the store subtraction, not
        // the requested giftAmount.
        FtdAchievementAndStatListener.Instance.CommoditiesGifted(amount);
    }

    /// <summary>
    /// This is the backing field for Instance and stays null until the getter first runs.
    /// </summary>
    private static FleetForceChangeSync _instance = null;
}
