/*
 * Creates world resource dumps and changes their levels on the authoritative side, then mirrors
 * each change to clients by queuing an RPC. The public entry points refuse to run on a client. The
 * underscore-prefixed methods only apply the change to the current instance's resource zones, with
 * no network check.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets.Instances;
using UnityEngine;

public static class ResourceDumpSync
{
    /// <summary>
    /// Negative amounts are clamped to zero, so material -5 with energy 10 becomes 0 and 10, and a
    /// dump with both at zero is logged and never created. The dump id is generated here and its
    /// value is sent in the RPC. Outside client and server modes the dump is only created locally.
    /// </summary>
    public static void CreateNewDump(Vector3d universePosition, SeltaVel.Core.Id.ObjectId owner, float material = 0, float energy = 0)
    {
        material = Mathf.Max(0,material);
        energy = Mathf.Max(0,energy);

        if (material == 0 && energy == 0)
        {
            SeltaVel.Core.Logger.AdvLogger.LogError("Should not be creating empty resource dumps");
            return;
        }

        if(SeltaVel.Core.Net.IsClient)
        {
            SeltaVel.Core.Logger.AdvLogger.LogError("Clients should not be creating resource dumps");
            return;
        }
        
        var dump = _CreateNewDump( universePosition,  owner,  new SeltaVel.Core.Id.ObjectId(true),  material,  energy);
        

        if (SeltaVel.Core.Net.IsServer)
        {
            // No RPC is queued when the resource zones return no dump.
            if (dump != null)
            {
                SeltaVel.Core.Networking.Coms.AddRpc(new SeltaVel.Core.Networking.RpcRequest(n =>
                        ServerOutgoingRpcs.CreateNewDump(n, 
                            universePosition,
                            owner,
                            dump.Id,
                            material,
                            energy)
                ));
            }
        }
    }

    public static SeltaVel.FromTheDepths.Planets.WorldResourceDump _CreateNewDump(Vector3d universePosition, SeltaVel.Core.Id.ObjectId owner, SeltaVel.Core.Id.ObjectId id, float material, float energy)
    {
        return InstanceSpecification.i.ResourceZones.CreateNewDump( universePosition,  owner,   id,  material,  energy);
    }


    

    /// <summary>
    /// Amounts are not clamped here. On a server the RPC is queued before the local change, and
    /// outside client and server modes only the local change happens.
    /// </summary>
    public static void DumpLevelsChanged(Vector3d universePosition, SeltaVel.Core.Id.ObjectId id, float material = 0, float energy = 0)
    {
        if(SeltaVel.Core.Net.IsClient)
        {
            SeltaVel.Core.Logger.AdvLogger.LogError("Clients should not be changing resource dump levels");
            return;
        }

        if (SeltaVel.Core.Net.IsServer)
        {
            SeltaVel.Core.Networking.Coms.AddRpc(new SeltaVel.Core.Networking.RpcRequest(n =>
                    ServerOutgoingRpcs.DumpLevelsChanged(n, 
                        universePosition,
                        id,
                        material,
                        energy)
            ));
        }
        _DumpLevelsChanged(universePosition,id,material,energy);
    }

    public static void _DumpLevelsChanged(Vector3d universePosition, SeltaVel.Core.Id.ObjectId id, float material, float energy)
    {
        InstanceSpecification.i.ResourceZones.Client_DumpLevelsChanged(universePosition, id, material, energy);
    }     
}
