using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Resources
{
	[Serializable]
	public class ZoneSpec
	{
		[JsonProperty]
		public float Quantity { get; set; } = 0f;

		/// <summary>
		/// The amount that is currently accessible to players. If negative, the reserve is infinite
		/// </summary>
		[JsonProperty]
		public double ReserveAmount { get; set; } = -1f;

		[JsonProperty]
		public double LifetimeAmountGrown { get; set; } = 0f;

		[JsonProperty]
		public float Maximum { get; set; } = 10000.0F;

		[JsonProperty]
		public float Growth { get; set; } = 10F;
	}

	[Serializable]
	public class ZoneResource
	{
			public static ILocFile _locFile = Loc.GetFile("Resources_ZoneResource");
		readonly ZoneSpec _spec;

		public ZoneResource( ZoneSpec spec )
		{
			_spec = spec;
		}

		public float Quantity
		{
			get { return _spec.Quantity; }
			set { _spec.Quantity = value; }
		}

		public double ReserveAmount
		{
			get { return _spec.ReserveAmount; }
			set { _spec.ReserveAmount = value; }
		}

		public double LifetimeAmountGrown
		{
			get { return _spec.LifetimeAmountGrown; }
			set { _spec.LifetimeAmountGrown = value; }
		}

		[JsonIgnore]
		public double ReserveRemaining
		{
			// For example, with ReserveAmount 5000 and LifetimeAmountGrown 1200, ReserveRemaining
			// is 3800. An infinite reserve reports positive infinity.
			get { return IsInfinite ? double.PositiveInfinity : ReserveAmount - LifetimeAmountGrown; }
		}

		[JsonIgnore]
		public bool IsInfinite { get => ReserveAmount < 0; }

		public float ExtraMaximum;
		public float Maximum { get => _spec.Maximum + ExtraMaximum; }

		public float Growth { get => _spec.Growth + ExtraGrowth; }
		public float ExtraGrowth { get; set; }

		// Helper functions

		/// <summary>
		/// Fraction of the available resources in stores.
		/// </summary>
		/// <param name="divZeroDefault">What to return as a fraction if the max zone capacity is 0.</param>
		/// <returns>Fraction of remaining reserves, between 0 and 1.</returns>
		public float
				Fraction( float divZeroDefault )
		{
			// A zero Maximum would divide by zero, so the caller chooses the fallback value.
			return Maximum != 0f ? Quantity / Maximum : divZeroDefault;
		}

		/// <summary>
		/// Takes an amount up to N of the resource.
		/// </summary>
		/// <param name="n">Amount to take, clamped between 0 and current quantity.</param>
		/// <returns>Actual amount that was taken.</returns>
		public float Take( float n )
		{
			// Negative requests take nothing, and requests above stock take only what is present.
			n = Mathf.Clamp( n, 0f, Quantity );
			Quantity -= n;
			return n;
		}

		/// <summary>
		/// Applies growth to this factory (modifying it's work reserves). Updates the stats as well.
		/// </summary>
		/// <param name="t">The ITimeStep class giving the time step.</param>
		public void ApplyGrowth( ITimeStep t )
		{
			var growth = GrowthRateCalc( Quantity, Maximum, Growth, t.DeltaTime );
			// delta can be negative when Quantity is above a lowered Maximum, because the clamp
			// pulls it down. That reduces LifetimeAmountGrown.
			var delta = growth - Quantity;

			// Check if we can afford that extra growth (aka have reserve left to utilise this iteration)
			if(!IsInfinite && delta >= ReserveRemaining)
			{
				// We've ran out of reserves, we'll have to stop at just whatever is left
				Quantity += (float)ReserveRemaining;
				// Lifetime growth is pinned at the reserve, so ReserveRemaining becomes exactly 0.
				LifetimeAmountGrown = ReserveAmount;
			}
			else
			{
				// We can afford the growth, record the stats
				LifetimeAmountGrown += delta;
				Quantity = growth;
			}
		}

		/// <summary>
		/// Wrapper for GatherQuantity.
		/// </summary>
		/// <param name="rateFactor">The rate factor to multiply t by (rate of work).</param>
		/// <param name="t">The time-frame to use.</param>
		/// <returns>The quantity gathered (limited by current Quantity).</returns>
		public float MyGatherQuantity( float rateFactor, float t )
		{
			return GatherQuantity( Quantity, rateFactor, t );
		}

		public string GetStringDescription()
		{
			if (Maximum == 0.0)
			{
				return _locFile.Get("Return_Trace", "trace.", true);
			}

			if (ReserveAmount < 0)
			{
				// Infinite reserve, say so, say nothing about the expended reserve
				return _locFile.Format("Return_PerMinuteInfiniteReserve", "{0} of {1} accessible (growth: {2} per second, {3} per minute) (infinite reserve)",
					Mathf.RoundToInt( Quantity ).ToLargeReadable(),
					Mathf.RoundToInt( Maximum ).ToLargeReadable(),
					Mathf.RoundToInt( Growth ), Mathf.RoundToInt( Growth * 60f ));
			}

			// Treats anything at or under 1 unit of reserve and stock as expended, which hides
			// float residue.
			return ReserveAmount - LifetimeAmountGrown <= 1 && Quantity <= 1 ? _locFile.Get("Return_CompletelyExpended","completely expended.",true):
				_locFile.Format("Return_OfAccessibleGrowth",
					"{0} of {1} accessible (growth: {2} per second {3} per minute) ({4} in reserve)",
					Mathf.RoundToInt( Quantity ).ToLargeReadable(),
					Mathf.RoundToInt( Maximum ).ToLargeReadable(),
					Mathf.RoundToInt( Growth ), Mathf.RoundToInt( Growth * 60f ), 
					 Math.Round( ReserveAmount - LifetimeAmountGrown ).ToLargeReadable( ));
		}

		/// <summary>
		/// Calculates the next time-step for growth, given a change in time and a rate factor. Won't generate above maxQuantity. It also will never generate if quantity is equal or below 0 and max is 0.
		/// </summary>
		/// <param name="quantity">The quantity of the factory currently.</param>
		/// <param name="maxQuantity">The factories current storage capacity.</param>
		/// <param name="growthFactor">The rate at which this factory generates / h.</param>
		/// <param name="t">The time-frame to use.</param>
		/// <returns>New quantity.</returns>
		public static float
				GrowthRateCalc( float quantity, float maxQuantity, float growthFactor, float t )
		{
			// Growth applies only while maxQuantity is positive. Otherwise the factor stays 0 and
			// the clamp to a zero or negative max settles the result.
			float _zero = 0.0f;
			if (maxQuantity > 0.0f)
			{
				_zero = 1.0f;
			}
			else
			{
				if (quantity > 0.0f)
				{
					_zero = 0.0f;
				}
			}

			// For example, quantity 100, growth 10, t 0.5 and max 10000 gives 105.
			quantity += growthFactor * t * _zero;
			quantity = Mathf.Clamp( quantity, 0.0f, maxQuantity );

			return quantity;
		}

		/// <summary>
		/// Calculates the amount that will be taken over a time-frame from from a quantity of resource.A
		/// </summary>
		/// <param name="quantity">The amount left of resource.</param>
		/// <param name="rateFactor">The ability to generate / h.</param>
		/// <param name="t">The time-frame to use.</param>
		/// <returns>Amount to remove / work done, limited by the current quantity.</returns>
		public static float GatherQuantity( float quantity, float rateFactor, float t )
		{
			// For example, rate 20 over t 2 wants 40, but only 25 is held, so 25 is returned.
			float workTime = Mathf.Min(t * rateFactor, quantity);
			return workTime;
		}

		public void IncreaseReserve(double amountToAdd)
		{
			if(!IsInfinite)
			{
				// Added reserve first cancels past growth, and only the surplus raises
				// ReserveAmount. For example, growth 300 plus 500 added leaves growth 0 and
				// reserve +200.
				var deduction = Math.Min(LifetimeAmountGrown, amountToAdd);
				amountToAdd -= deduction;
				LifetimeAmountGrown -= deduction;
				if(amountToAdd > 0)
					ReserveAmount += amountToAdd;				
			}
		}

		public void AttenuateDeactivated(ITimeStep timeStep)
		{
			// An inactive zone drains its reserve at 1000 per second, capped at the reserve. The
			// cap is not guarded against an infinite (negative) reserve.
			LifetimeAmountGrown += timeStep.DeltaTime * 1000f;
			if (LifetimeAmountGrown > ReserveAmount)
				LifetimeAmountGrown = ReserveAmount;
		}
	}
}
