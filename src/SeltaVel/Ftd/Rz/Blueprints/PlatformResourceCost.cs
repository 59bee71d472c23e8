/*
 * Caches resource-cost results. Each result is keyed by whether only alive blocks were counted and
 * by the state counter current when it was computed. PlatformResourceCost holds one such result.
 * PlatformResourceCosts keeps a list of them, returns the newest entry that is still valid, and
 * drops out-of-date entries as it scans. When no entry is valid, a new cost is expected to be
 * built and passed to Add.
 */
using System.Collections.Generic;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Rz.Blueprints
{
	public class PlatformResourceCost<T>
	{
		public static ILocFile _locFile = Loc.GetFile("Resources_Platforms_ResourceCost");

		public bool AliveBlocksOnly { get; set; }

		public T MaterialCost { get; set; }

		public T ArmorCost { get; set; }

		public ulong StateIncrement { get; set; }

		public PlatformResourceCost(ValueQueryType queryType, ulong stateIncrement)
		{
			// Only the AliveOnly flag is kept from the query type; other flags do not affect
			// matching.
			AliveBlocksOnly = queryType.HasAFlagNoGarbage(ValueQueryType.AliveOnly);
			StateIncrement = stateIncrement;
		}

		public override string ToString()
		{
            return _locFile.Format("Return_MaterialCostArmourCost", "material cost {0}, armour cost {1}",
				MaterialCost, ArmorCost);
		}

		/// <summary>
		/// A differing AliveOnly flag gives NotApplicable. An alive-only entry becomes OutOfDate as
		/// soon as the counter moves; an all-blocks entry stays Valid whatever the counter.
		/// Example: an entry stored alive-only at 5 and queried alive-only at 6 is OutOfDate;
		/// queried without AliveOnly it is NotApplicable.
		/// </summary>
		public CalculationValidity IsStillValid(ValueQueryType queryType, ulong stateIncrement)
		{
			if (queryType.HasAFlagNoGarbage(ValueQueryType.AliveOnly) != AliveBlocksOnly)
				return CalculationValidity.NotApplicable;
			return AliveBlocksOnly && stateIncrement != StateIncrement ? CalculationValidity.OutOfDate : CalculationValidity.Valid;
		}
	}

	public class PlatformResourceCosts<T>
	{
		private readonly List<PlatformResourceCost<T>> CalculatedCosts = new List<PlatformResourceCost<T>>();

		public bool IsStillValid(ValueQueryType queryType, ulong state, out PlatformResourceCost<T> validCosting)
		{
			// Scans from the newest entry backwards, so the latest match wins and RemoveAt does
			// not shift the entries still to be visited. NotApplicable entries are left in place.
			for (var index = CalculatedCosts.Count - 1; index >= 0; --index)
			{
				var platformResourceCost = CalculatedCosts[index];
				var stillValid = platformResourceCost.IsStillValid(queryType, state);
				if (stillValid == CalculationValidity.OutOfDate)
				{
					CalculatedCosts.RemoveAt(index);
				}
				else if (stillValid == CalculationValidity.Valid)
				{
					validCosting = platformResourceCost;
					return true;
				}
			}

			validCosting = null;
			return false;
		}

		public PlatformResourceCost<T> Add(PlatformResourceCost<T> platformResourceCost)
		{
			CalculatedCosts.Add(platformResourceCost);
			return platformResourceCost;
		}
	}
}
