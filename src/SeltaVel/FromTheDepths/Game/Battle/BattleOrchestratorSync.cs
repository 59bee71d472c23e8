/*
 * A single lazily made instance sends every battle setup and state change through one path, so
 * host and clients alter BattleOrchestrator in the same way. Objects cross the network only as id
 * numbers. The four battle state changes share one message name, BattleStateChange, which carries
 * the request type as an int, and StateChange chooses which underscore method the host runs.
 */
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.Battle
{
	/// <summary>
	/// Keeps the battle orchestration in step between host and clients. Each public entry point
	/// sends the request to the host (on a client) or makes the change (otherwise). The matching
	/// underscore method is what the host runs, and what the network calls (FtdRpcs): the host
	/// relays the change to everyone, then every side applies it to BattleOrchestrator.
	/// </summary>
	public class BattleOrchestratorSync
	{
		private static BattleOrchestratorSync _instance;

		/// <summary>
		/// The instance is made on first read and never replaced; the private constructor leaves
		/// this as the only way to get one.
		/// </summary>
		public static BattleOrchestratorSync Instance => _instance ?? (_instance = new BattleOrchestratorSync());

		private BattleOrchestratorSync()
		{
		}

		public void BeginSetupPhase(ObjectId teamStartingFight, Vector3 position)
		{
			if (Net.IsClient)
			{
				// Only plain values are sent: the ObjectId goes as its Id number, so the receiving
				// side must turn that number back into an ObjectId.
				Send(RPCMode.Server, "BeginSetupPhase", teamStartingFight.Id, position);
			}
			else
			{
				_BeginSetupPhase(teamStartingFight, position);
			}
		}

		public void _BeginSetupPhase(ObjectId teamStartingFight, Vector3 position)
		{
			// The relay goes out before the change is applied. When Net.IsServer is false the
			// relay sends nothing, and only the local change happens.
			Relay("BeginSetupPhase", teamStartingFight.Id, position);
			BattleOrchestrator.Instance.BeginBattlePreparation(teamStartingFight, position);
		}

		public void AddFleetToBattle(IBattleFleet fleet)
		{
			if (Net.IsClient)
			{
				// A fleet travels as two numbers: its faction id, then its object id.
				Send(RPCMode.Server, "AddFleetToBattle", fleet.Id.FactionId.Id, fleet.Id.ObjectId.Id);
			}
			else
			{
				_AddFleetToBattle(fleet);
			}
		}

		public void _AddFleetToBattle(IBattleFleet fleet)
		{
			if (fleet == null)
			{
				return;
			}
			Relay("AddFleetToBattle", fleet.Id.FactionId.Id, fleet.Id.ObjectId.Id);
			BattleOrchestrator.Instance.BattleForceManager.AddFleet(fleet);
		}

		public void RemoveFleetFromBattle(Fleet fleet)
		{
			if (Net.IsClient)
			{
				Send(RPCMode.Server, "RemoveFleetFromBattle", fleet.Id.FactionId.Id, fleet.Id.ObjectId.Id);
			}
			else
			{
				_RemoveFleetFromBattle(fleet);
			}
		}

		public void _RemoveFleetFromBattle(Fleet fleet)
		{
			if (fleet == null)
			{
				return;
			}
			Relay("RemoveFleetFromBattle", fleet.Id.FactionId.Id, fleet.Id.ObjectId.Id);
			BattleOrchestrator.Instance.BattleForceManager.RemoveFleet(fleet);
		}

		/// <summary>Moves a force to a new place in its team's spawn order.</summary>
		public void SpawnOrderChange(Force force, int desiredIndex)
		{
			if (Net.IsClient)
			{
				Send(RPCMode.Server, "SpawnOrderChange", force.Id.Id, desiredIndex);
			}
			else
			{
				_SpawnOrderChange(force, desiredIndex);
			}
		}

		public void _SpawnOrderChange(Force force, int desiredIndex)
		{
			if (force == null)
			{
				return;
			}
			Relay("SpawnOrderChange", force.Id.Id, desiredIndex);
			BattleOrchestrator.Instance.BattleForceManager.ChangeSpawnOrder(force, desiredIndex);
		}

		public void BeginBattle()
		{
			StateChange(BattleStateChangeRequestType.BeginBattle);
		}

		public void EndBattle()
		{
			StateChange(BattleStateChangeRequestType.EndBattle);
		}

		public void EndBattleEarly()
		{
			StateChange(BattleStateChangeRequestType.EndBattleEarly);
		}

		public void CancelBattle()
		{
			StateChange(BattleStateChangeRequestType.CancelBattle);
		}

		public void _BeginBattle()
		{
			// Sends the type as an int under the shared name, matching what StateChange sends from
			// a client.
			Relay("BattleStateChange", (int)BattleStateChangeRequestType.BeginBattle);
			BattleOrchestrator.Instance.LaunchBattle();
		}

		public void _EndBattle()
		{
			Relay("BattleStateChange", (int)BattleStateChangeRequestType.EndBattle);
			// EndBattle gets false for a normal end and true for an early one; in both cases
			// PerformTheBattleEnd is called on what it returns.
			BattleOrchestrator.Instance.EndBattle(false).PerformTheBattleEnd();
		}

		public void _EndBattleEarly()
		{
			Relay("BattleStateChange", (int)BattleStateChangeRequestType.EndBattleEarly);
			BattleOrchestrator.Instance.EndBattle(true).PerformTheBattleEnd();
		}

		public void _CancelBattle()
		{
			Relay("BattleStateChange", (int)BattleStateChangeRequestType.CancelBattle);
			BattleOrchestrator.Instance.CancelBattle();
		}

		private void StateChange(BattleStateChangeRequestType type)
		{
			// On a client nothing changes locally yet; the change arrives when the host relays it
			// back.
			if (Net.IsClient)
			{
				Send(RPCMode.Server, "BattleStateChange", (int)type);
				return;
			}
			switch (type)
			{
				case BattleStateChangeRequestType.BeginBattle:
					_BeginBattle();
					break;
				case BattleStateChangeRequestType.EndBattle:
					_EndBattle();
					break;
				case BattleStateChangeRequestType.EndBattleEarly:
					_EndBattleEarly();
					break;
				case BattleStateChangeRequestType.CancelBattle:
					_CancelBattle();
					break;
			}
		}

		/// <summary>The host passes a change it makes on to the clients.</summary>
		private static void Relay(string rpcName, params object[] args)
		{
			// Only the server relays, so a client that runs an underscore method for a relayed
			// call applies the change without sending it on.
			if (Net.IsServer)
			{
				// Others means every peer except the sender, so the host does not receive its own
				// relay.
				Send(RPCMode.Others, rpcName, args);
			}
		}

		private static void Send(RPCMode mode, string rpcName, params object[] args)
		{
			// The call is wrapped in a lambda for Coms.AddRpc, which decides when n.RPC runs with
			// the captured name, mode and arguments.
			Coms.AddRpc(new RpcRequest(n => n.RPC(rpcName, mode, args)));
		}
	}
}
