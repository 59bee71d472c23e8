/*
 * Compares the assignment of forces to fleets between the server and its clients. The server
 * periodically broadcasts a hash of every force id paired with its fleet id. A client whose own
 * hash differs replies with its full list. The server walks that list, orders that client to
 * delete forces the server does not know, and logs fleet mismatches. The base class builds both
 * the hash and the list, so both sides encode them the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Synch.Server
{
    public abstract class ForceFleetHash_Base : ClassWithByteArray
    {
		/// <summary>
		/// Uses a 1000000-byte buffer, filled with one 12-byte record per force.
		/// </summary>
		protected ForceFleetHash_Base() : base(1000000)
	    {
	    }

	    /// <summary>
	    /// Writes one 12-byte record per force in ForceManager's list order: force id, fleet id,
	    /// then time in existence.
	    /// </summary>
	    protected byte[] GetInfo()
	    {
		    ResetArray();

		    for (int i = 0; i < ForceManager.Instance.forces.Count; i++)
		    {
			    var force = ForceManager.Instance.forces[i];

			    WriteIn(BitConverter.GetBytes(force.Id.Id));
			    WriteIn(BitConverter.GetBytes(force.Fleet.Id.ObjectId.Id));

			    int tiE = force.TimeInExistance();
				WriteIn(BitConverter.GetBytes(tiE));
		    }

		    byte[] array;
		    GetData(out array);
		    return array;
	    }

	    /// <summary>
	    /// Sorting a copy by force id makes the hash independent of list order and leaves
	    /// ForceManager's own list untouched; time in existence is not part of the hash.
	    /// </summary>
	    protected int GetHash()
	    {
		    List<Force> forces = new List<Force>(ForceManager.Instance.forces);
		    forces.Sort((x, y) => x.Id.Id.CompareTo(y.Id.Id));

		    uint hash = 0;
		    for (var i = 0; i < forces.Count; i++)
		    {
			    hash = Hashing.Combine(hash, (uint)forces[i].Id.Id);
				hash = Hashing.Combine(hash, (uint)forces[i].Fleet.Id.ObjectId.Id);
		    }

		    // The unsigned result is cast back to int for sending.
		    return (int)hash;
	    }
	}

	public class ForceFleetHash_Server : ForceFleetHash_Base
    {
	    public void SendHash()
	    {
		    // No hash is sent until the time since level load exceeds 10.
		    if (GameTimer.Instance.TimeSinceLevelLoad > 10)
		    {
			    Coms.AddRpc(new RpcRequest(new Action<UnityEngine.NetworkView>(n => ServerOutgoingRpcs.ForceFleetHash(n, GetHash()))));
		    }
	    }

	    public void ClientHasSentUsTheirData(int hashThatWasSent, byte[] theirData, UnityEngine.NetworkPlayer playerReportingIssue)
	    {
		    var ourHash = GetHash();
		    // hashThatWasSent is the server hash the client compared against; if the server's
		    // current hash differs, the report is out of date and is dropped.
		    if (ourHash != hashThatWasSent)
		    {
			    AdvLogger.LogInfo("Client has found a discrepency in hashN but our hash has changed since we sent them hashN, so we will wait... as we could end up making changes that will be made anyway.", LogOptions.None);
			    return;
		    }

		    if (theirData == null || theirData.Length % 12 != 0)
		    {
			    AdvLogger.LogError($"Force fleet data received from client should be a multiple of 12 bytes long. Was {theirData?.Length ?? 0}", LogOptions.Multiplayer);
			    return;
		    }

		    int index = 0;

			// Starts as the server's force ids; each id the client reports is removed from it.
			var forceIdsPresentOnTheClient = ForceManager.Instance.forces.Select(t => t.Id.Id).ToList();

		    while (index < theirData.Length)
		    {
			    var forceId = BitConverter.ToInt32(theirData, index);
			    index += 4;

			    var fleetId = BitConverter.ToInt32(theirData, index);
			    index += 4;

				var tiE = BitConverter.ToInt32(theirData, index);
			    index += 4;

			    var forceOnServer = ForceManager.Instance.GetForceByID(new Core.Id.ObjectId(forceId));
			    var fleetOnServer = FleetManager.Instance.GetFleetByID(new Core.Id.ObjectId(fleetId));

				forceIdsPresentOnTheClient.Remove(forceId);

			    // A force that ForceManager does not know is checked against every force from the
			    // instance factions before any action is taken.
			    if (forceOnServer == null)
			    {
				    bool inWsf = false;

					foreach (var worldStateForce in InstanceSpecification.i.Factions.AllForces())
					{
						if (worldStateForce.Id.Id == forceId)
						{
							inWsf = true;
						}
					}

				    if (!inWsf)
				    {
						// Only forces whose reported time in existence is above 15 are deleted;
						// for example, a client force at 10 is left alone.
						if (tiE > 15)
						{
							AdvLogger.LogError($"Client has force {forceId} that we do not have on server. We will order this force be deleted on this client.", LogOptions.Multiplayer);
							// The delete order goes only to the client that reported the data.
							Coms.AddRpc(new RpcRequest(new Action<UnityEngine.NetworkView>(n => ServerOutgoingRpcs.DeleteForce(n, playerReportingIssue, new Core.Id.ObjectId(forceId)))));
						}
					}
				    else
				    {
					    AdvLogger.LogError($"Client has force {forceId} that is only in our WSF- we will leave it alone.", LogOptions.Multiplayer);
				    }
			    }
			    else
			    {
				    // Fleets are compared by reference; a mismatch is only logged and nothing is
				    // corrected.
				    if (forceOnServer.Fleet != fleetOnServer)
				    {
					    if (fleetOnServer == null)
					    {
						    AdvLogger.LogError($"Client has force {forceId} ({forceOnServer.Name}) that is linked to fleet {forceOnServer.Fleet.Id.ObjectId.Id} ({forceOnServer.Fleet.Name}) on server but {fleetId} on client (which does not exist on server)", LogOptions.Multiplayer);
					    }
					    else
					    {
						    AdvLogger.LogError($"Client has force {forceId} ({forceOnServer.Name}) that is linked to fleet {forceOnServer.Fleet?.Name ?? "null"} on server but {fleetId} on client (which is {(fleetOnServer.Name)} on server)", LogOptions.Multiplayer);
	
					    }
				    }
			    }
		    }
	    }
    }
}
