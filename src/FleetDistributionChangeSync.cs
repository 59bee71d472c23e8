/*
 * Moves forces between fleets and keeps networked peers in step by queuing RPCs. For merges, a
 * client only queues a request, while a host or single-player game applies the change through the
 * underscore methods, and a server also broadcasts it. Creating a new fleet is applied locally
 * first, then sent to peers when connected. Both operations bring along forces docked in the moved
 * force's drone ports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;
using Object = UnityEngine.Object;

public class FleetDistributionChangeSync
	{
		/// <summary>
		/// Created on first access, with no locking.
		/// </summary>
		public static FleetDistributionChangeSync Instance
		{
			get
			{
				if (FleetDistributionChangeSync._instance == null)
				{
					FleetDistributionChangeSync._instance = new FleetDistributionChangeSync();
				}
				return FleetDistributionChangeSync._instance;
			}
		}

		private FleetDistributionChangeSync()
		{
		}
		
		public void MergeAllForcesIntoANewFleet(List<Force> forces)
		{
			// Drones are dropped because their mothership brings them along: [A, droneOfA, B]
			// becomes [A, B], and droneOfA still joins if docked in A's ports.
			forces = forces.Where((Force t) => !t.MothershipAndDrone.IsDrone).ToList<Force>();
			bool anyForces = forces.Count > 0;
			if (anyForces)
			{
				Force firstForce = forces[0];
				// The first remaining force founds the new fleet, and every later force is merged
				// into it.
				Fleet newFleet = this.MoveForceIntoNewFleetAndTakeDrones(firstForce);
				using (List<Force>.Enumerator enumerator = forces.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Force listedForce = enumerator.Current;
						bool isFirstForce = listedForce == firstForce;
						if (!isFirstForce)
						{
							this.MergeForceIntoFleetAndTakeDrones(listedForce, newFleet);
						}
					}
				}
			}
		}

		public void MergeFleetsTogether(List<Fleet> fleets)
		{
			// Removes the first entry from the caller's list, so that list is changed; an empty
			// list throws.
			Fleet primaryFleet = fleets[0];
			fleets.RemoveAt(0);
			this.MergeFleetsTogether(primaryFleet, fleets);
		}

		public void MergeFleetsTogether(Fleet primaryFleet, List<Fleet> fleets)
		{
			foreach (Fleet fleet in fleets)
			{
				// Iterates a copy so the loop does not rely on fleet.forces staying unchanged
				// during the merge.
				this.MergeForcesIntoFleet(new List<Force>(fleet.forces), primaryFleet);
			}
		}

		public void MergeForcesIntoFleet(List<Force> forces, Fleet F)
		{
			foreach (Force force in forces)
			{
				this.MergeForceIntoFleetAndTakeDrones(force, F);
			}
		}

		public void MergeForceIntoFleetAndTakeDrones(Force f, Fleet F)
		{
			// A client never applies the merge itself; it only queues the RPC, and the server or a
			// single-player game takes the local path below.
			if (Net.IsClient)
			{
				Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
				{
					MixedDirectionRpcs.MergeForceIntoFleetAndTakeDrones(n, f, F);
				}));
			}
			if (Net.NotClient)
			{
				this._MergeForceIntoFleetAndTakeDrones(f, F);
			}
		}

		public void _MergeForceIntoFleetAndTakeDrones(Force f, Fleet F)
		{
			if (f != null && F != null)
			{
				// The server applies the change and also queues it for clients, so every peer runs
				// the same AddForce calls.
				if (Net.IsServer)
				{
					Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
					{
						MixedDirectionRpcs.MergeForceIntoFleetAndTakeDrones(n, f, F);
					}));
				}
				// The merged force may become flagship only if the fleet is empty, and its drones
				// never become flagship. Empty ports are skipped.
				F.AddForce(f, enumFlagshipCreationChoice.ifempty);
				foreach (Force force in from t in f.MothershipAndDrone.DronePorts
										 where t.ForceId.Force != null
										 select t.ForceId.Force)
				{
					F.AddForce(force, enumFlagshipCreationChoice.never);
				}
			}
			else if (f == null)
			{
				AdvLogger.LogError("_MergeForceIntoFleetAndTakeDrones has a null force", LogOptions.GuiAndLogFile);
			}
			else
			{
				AdvLogger.LogError("_MergeForceIntoFleetAndTakeDrones has a null fleet.", LogOptions.GuiAndLogFile);
			}
		}

		public Fleet MoveForceIntoNewFleetAndTakeDrones(Force f)
		{
			Fleet result;
			if (f.MothershipAndDrone.IsDrone)
			{
				result = null;
			}
			else
			{
				// NoLinkage keeps the fresh id, which is then sent so remote peers can reuse it as
				// fleetId.
				Fleet fleet = this._MoveForceIntoNewFleetAndTakeDrones(f, FactionObjectId.NoLinkage);
				if (Net.IsConnected)
				{
					Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
					{
						MixedDirectionRpcs.MoveIntoNewFleetAndTakeDrones(n, f, fleet.Id);
					}));
				}
				result = fleet;
			}
			return result;
		}

		public Fleet _MoveForceIntoNewFleetAndTakeDrones(Force f, FactionObjectId fleetId)
		{
			Fleet result;
			// Returns null without changes when the force's fleet already has the requested id.
			if (f.Fleet.Id == fleetId)
			{
				AdvLogger.LogInfo("Already in this fleet", LogOptions.Server);
				result = null;
			}
			else
			{
				Fleet fleet = null;
				// With f.C set, the fleet is built from it and f is not added here. Otherwise a
				// fleet is made at the force's position and yaw, and f joins it.
				if (f.C != null)
				{
					fleet = FleetManager.Instance.CreateNewFleet(f.C);
				}
				else
				{
					fleet = FleetManager.Instance.CreateNewFleet(f.FactionId, f.GetUniversalPositionOfForce(false), f.GetGameRotationOfForceYOnly(), null);
					fleet.AddForce(f, enumFlagshipCreationChoice.ifempty);
				}
				// Remote peers pass the sender's id so both sides name the fleet the same.
				if (fleetId != FactionObjectId.NoLinkage)
				{
					fleet.Id = fleetId;
				}
				foreach (Force force in from t in f.MothershipAndDrone.DronePorts
										 where t.ForceId.Force != null
										 select t.ForceId.Force)
				{
					fleet.AddForce(force, enumFlagshipCreationChoice.never);
				}
				result = fleet;
			}
			return result;
		}

		private static FleetDistributionChangeSync _instance = null;
	}
