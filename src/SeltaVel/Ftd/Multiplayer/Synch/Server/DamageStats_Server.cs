/*
 * Collects the damage counters of each team that has a remote player and sends the teams whose
 * counters changed since the last send. Each team becomes a 28-byte record, its id followed by six
 * counters, in the inherited 10000-byte buffer. NeedsToSend keeps unchanged teams out, and an
 * empty buffer means no RPC is queued.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.FromTheDepths.Multiplayer;

namespace SeltaVel.Ftd.Multiplayer.Synch.Server
{
    public class DamageStats_Server : ClassWithByteArray
    {
		/// <summary>
		/// Team ids already handled during the current call; the set is cleared at the start of
		/// each call.
		/// </summary>
		private HashSet<ObjectId> _sentData = new HashSet<ObjectId>();

		public DamageStats_Server() : base(10000)
		{
		}

		public void WriteDamageCounters()
	    {
		    byte[] array;

		    ResetArray();
		    _sentData.Clear();

			foreach (var playerx in MultiplayerManager.Instance.Players.ClientData)
			{
				if (playerx == null)
				{
					continue;
				}

				// The local player is skipped, so the server's own team is sent only if a remote
				// player belongs to it.
				if (playerx.IsMe)
				{
					continue;
				}

				ObjectId trayId = playerx.TeamInfo.FactionId;

				// Several players on one team produce a single record.
				if (!_sentData.Add(trayId))
				{
					continue;
				}

				HudDamageInfoStore store;
				if (HudDamageDisplayer.Instance.Store.GetStore(trayId, out store))
				{
					// The hash covers all six counters, so a change in any one of them resends the
					// whole record.
					var hash = GetHash(store.CrashDamage, store.EmpDamage, store.ExplosiveDamage, store.KineticDamage, store.ParticleDamage, store.LaserDamage);

					if (NeedsToSend(trayId.Id, hash))
					{
						// The field order here must match the order in which DamageStats_Client
						// reads them.
						WriteIn(System.BitConverter.GetBytes(trayId.Id));
						WriteIn(System.BitConverter.GetBytes(store.CrashDamage));
						WriteIn(System.BitConverter.GetBytes(store.EmpDamage));
						WriteIn(System.BitConverter.GetBytes(store.ExplosiveDamage));
						WriteIn(System.BitConverter.GetBytes(store.KineticDamage));
						WriteIn(System.BitConverter.GetBytes(store.ParticleDamage));
						WriteIn(System.BitConverter.GetBytes(store.LaserDamage));
					}
				}
			}

			if (GetData(out array))
			{
				Coms.AddRpc(new RpcRequest(new Action<UnityEngine.NetworkView>(n => ServerOutgoingRpcs.SynchDamageStats(n, array))));
			}
		}
	}
}
