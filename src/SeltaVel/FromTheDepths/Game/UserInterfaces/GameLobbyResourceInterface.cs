/*
 * Works out each faction's material budget in the lobby: the game's base allowance scaled by the
 * faction's RPFactor, minus the resource-point cost of its forces that have a mandate. Before
 * launch, factions with no controller have their material set to what is left, and a SetResources
 * RPC goes out for each one. Received values are applied through _Client_SetResources.
 */
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Core.Networking;
using UnityEngine;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Core.Help;


namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class GameLobbyResourceInterface
	{
		/// <summary>
		/// For example, a base allowance of 1000 with an RPFactor of 1.5 gives 1500.
		/// </summary>
		public float CalculateAllowance ( InstanceFaction F )
		{
			return MultiplayerManager.Instance.GameDetails.BaseMaterialAllowance * F.RPFactor;
		}

		
		/// <summary>
		/// Forces whose Mandate is none add nothing. All other costs are summed into one
		/// ResourcePacket and converted to resource points once, at the end.
		/// </summary>
		public float CalculateCostOfForces ( InstanceFaction F )
		{
			var rp = new ResourcePacket ();
			foreach ( var fleet in F.Fleets.Fleets )
			{
				foreach ( var force in fleet.Forces )
				{
					if ( force.Mandate != enumForceMandate.none )
						rp.Add ( force.ResourceCost );
				}
			}

			return rp.ConvertToResourcePointCost ();
		}


		public InstanceSpecification I
		{
			get
			{
				return MultiplayerManager.Instance.GameDetails.Instance;
			}
		}


		/// <summary>
		/// Only factions whose eController is None are handled. SpendAll runs before the RPC is
		/// queued, so the faction already holds its new quantity.
		/// </summary>
		public void PrelaunchSpendAll ()
		{
			for ( int i = 0; i < I.Factions.Factions.Count; i++ )
			{
				// f is declared inside the loop body, so each queued RPC lambda captures its own
				// faction rather than the last one.
				var f = I.Factions.Factions [ i ];

				if ( f.eController == FactionController.None )
				{
					SpendAll ( f );
					InstantComs.GetSingleton().SendRpc ( new RpcRequest ( n => ServerOutgoingRpcs.SetResources ( n, f ) ) );
				}
			}
		}

		
		public void _Client_SetResources ( InstanceFaction faction, int n )
		{
			// The received integer replaces the material quantity outright; nothing is added or
			// clamped here.
			faction.ResourceStore.Material.Quantity = n;
		}

		void SpendAll ( InstanceFaction faction )
		{
			float allowance = CalculateAllowance ( faction );
			float costOfForces = CalculateCostOfForces ( faction );
			// For example, an allowance of 1500 and forces costing 600 leave 900 as the faction's
			// material.
			float amount = allowance - costOfForces;
			amount = Clamping.Max ( amount, 0 );
			faction.ResourceStore.Material.SetQuantity ( amount );
		}

		public float FractionalSpend ( InstanceFaction instanceFaction, float zeroVal )
		{

			float allowance = CalculateAllowance ( instanceFaction );
			float costOfForces = CalculateCostOfForces ( instanceFaction );

			// An allowance of zero or less returns zeroVal instead of dividing. For example, a
			// cost of 300 against an allowance of 1200 gives 0.25.
			return allowance > 0 ? costOfForces / allowance : zeroVal;
		}
	}
}
