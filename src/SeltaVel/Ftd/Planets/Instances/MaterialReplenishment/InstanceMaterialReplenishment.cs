/*
 * Adds to finite resource-zone reserves in capped campaigns so the world's total material climbs
 * back towards a cap based on its starting total. The starting total is captured on first request
 * and kept in the JSON-serialized _startingMaterialBudget, where -1 means not yet captured. Run
 * values the world afresh and compares that with the cap. The valuation counts zone stock and
 * reserves, the live hardware and cargo of every force, the dumps, and the faction stores. Any
 * shortfall is split across zones by their replenishment factors.
 */
using Newtonsoft.Json;
using System;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.FromTheDepths.Planets;

namespace SeltaVel.Ftd.Planets.Instances.MaterialReplenishment
{
	[Serializable]
	// Increases resource zone reserves so that the world's material returns towards its starting balance
	public class InstanceMaterialReplenishment
	{
		// We automagically discover what the initial balance of materials is, and then replenish zones to return the amount of material to that level
		public double CaptureOrReturnStartingMaterialBalance()
		{
			return CaptureOrReturnStartingMaterialBalance( InstanceSpecification.i );
		}

		[JsonProperty]
		double _startingMaterialBudget {get;set;} = -1d;

		public double CaptureOrReturnStartingMaterialBalance( InstanceSpecification specification )
		{
			// The -1 sentinel is compared with a tolerance. Once a value is captured, later calls
			// return it unchanged even if the world changes.
			if ( Math.Abs( _startingMaterialBudget - -1 ) < 0.001 )
				_startingMaterialBudget = CalculateWorldBudget( specification );

			return _startingMaterialBudget;
		}

		public double CalculateWorldBudget( InstanceSpecification specification )
		{
			float f = 0f;
			double budget = 0;

			// Iterate resource zones, forces and dumps
			for ( int i = 0; i < specification.ResourceZones.ZoneCount; ++i )
			{
				MapResourceZone resourceZone = specification.ResourceZones.Zones[ i ];
				// The replenishment sum collected through f is thrown away here; only the zone
				// values are added to the budget.
				budget += ValueResourceZone( resourceZone, ref f );
			}
			foreach ( Force force in ForceManager.Instance.forces )
			{
				double mat, hard;
				budget += ValueForce( force, out mat, out hard );
			}
			foreach ( WorldResourceDump resourceDump in specification.ResourceZones.Dumps )
			{
				budget += ValueDump( resourceDump );
			}
			budget += TeamStores( specification );

			return budget;
		}

		public double ValueDump( WorldResourceDump dump )
		{
			double sector = dump.Material.Quantity;
			return sector;
		}
		public double TeamStores( InstanceSpecification specification )
		{
			double _totalStored = 0f;
			foreach ( var v in specification.Factions.Factions )
				_totalStored += v.ResourceStore.iMaterial.Quantity;
			return _totalStored;
		}

		public double CalculateCap( InstanceSpecification instanceSpecification )
		{
			// Example: a starting balance of 100000, a plus-minus of 20000 and a multiplier of 1.5
			// give a cap of (100000 + 20000) * 1.5 = 180000.
			return ( CaptureOrReturnStartingMaterialBalance( instanceSpecification ) + instanceSpecification.Header.CommonSettings.MaterialCapPlusMinus ) *
				instanceSpecification.Header.CommonSettings.MaterialCapMultiplier;
		}

		public double Run( InstanceSpecification specification )
		{
			if ( GAME_STATE.GetGameType() == enumGameType.worldeditor ) return 0;

			// The capped flag is read from the global InstanceSpecification.i, not from the
			// specification passed in.
			if ( InstanceSpecification.i.Header.IsCappedCampaign )
			{
				double target = CalculateCap( specification );
				double current = CalculateWorldBudget( specification );
				if ( current < target )
				{
					float repSum = CalculateReplenishment( specification );
					if ( repSum > 0f )
					{
						// Share the shortfall between the replenishing resource zones
						double amount = ( target - current ) / repSum;
						for ( int i = 0; i < specification.ResourceZones.ZoneCount; ++i )
						{
							MapResourceZone resourceZone = specification.ResourceZones.Zones[ i ];
							if ( !resourceZone.ZoneIsMergedOutOfExistance )
								if ( !resourceZone.MergedMaterial.IsInfinite && resourceZone.TotalReplenishmentFactor > 0 )
								{
									double shareOfTheRequired = resourceZone.TotalReplenishmentFactor * amount;
									resourceZone.MergedMaterial.IncreaseReserve( shareOfTheRequired );
								}
						}
						// The full shortfall is returned. Zero is returned when the world is at or
						// above the cap, or when no zone has a positive factor.
						return target - current;
					}
				}
			}

			return 0;
		}

		public float CalculateReplenishment( InstanceSpecification specification )
		{
			float f = 0f;
			// Iterate resource zones
			for ( int i = 0; i < specification.ResourceZones.ZoneCount; ++i )
			{
				MapResourceZone resourceZone = specification.ResourceZones.Zones[ i ];
				ValueResourceZone( resourceZone, ref f );
			}

			return f;
		}

		public double ValueForce( Force force, out double hardware, out double cargo )
		{
			hardware = force.Source.GetResourceCost( ValueQueryType.AliveSubsAndDrones ).Material;
			cargo = force.Material.Quantity;
			return hardware + cargo;
		}

		/// <summary>
		/// A finite zone adds its remaining reserve to the value and its factor to
		/// replenishmentSum; an infinite zone adds to neither. The merged quantity is added
		/// whenever zone.Material.Quantity is not positive infinity.
		/// </summary>
		public double ValueResourceZone( MapResourceZone zone, ref float replenishmentSum )
		{
			double zoneReserve = 0f;
			if ( zone != null )
			{
				if ( !zone.MergedMaterial.IsInfinite )
				{
					zoneReserve += zone.MergedMaterial.ReserveRemaining;
					replenishmentSum += zone.TotalReplenishmentFactor;
				}

				if ( !double.IsPositiveInfinity( zone.Material.Quantity ) )
					zoneReserve += zone.MergedMaterial.Quantity;
			}
			return zoneReserve;
		}
	}
}
