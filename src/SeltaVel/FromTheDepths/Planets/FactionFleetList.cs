/*
 * Keeps a faction's fleets in a list and answers aggregate queries over them: total defensive
 * strength, and the nearest fleet to a game position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets
{
	public class FactionFleetList
	{
		public List<Fleet> Fleets { get; set; }

		public int FleetCount
		{
			get
			{
				return this.Fleets.Count;
			}
		}

		public FactionFleetList()
		{
			this.Fleets = new List<Fleet>();
		}

		public void Add(Fleet F)
		{
			this.Fleets.Add(F);
		}

		public void Remove(Fleet F)
		{
			this.Fleets.Remove(F);
		}

		public float GetTotalDefensiveFirepowerInFleets()
		{
			float total = 0f;
			for (int i = 0; i < this.Fleets.Count; i++)
			{
				// Sums the Both figure of each fleet's defensive metrics, giving 0 for an empty
				// list.
				total += this.Fleets[i].GetDefensiveStrengthMetrics().Both;
			}
			return total;
		}

		/// <summary>
		/// Compares squared distances, which avoids square roots and keeps the same ordering. Dead
		/// blueprint fleets are skipped, and null is returned when none remain.
		/// </summary>
		public Fleet GetClosestFleet(Vector3 GP)
		{
			float sqrDistance = 0f;
			float closestSqrDistance = float.PositiveInfinity;
			Fleet result = null;
			foreach (Fleet fleet in this.Fleets)
			{
				if (!fleet.IsDeadBlueprintFleet())
				{
					sqrDistance = (fleet.CurrentPosition - GP).sqrMagnitude;
					if (sqrDistance < closestSqrDistance)
					{
						closestSqrDistance = sqrDistance;
						result = fleet;
					}
				}
			}
			return result;
		}
	}
}
