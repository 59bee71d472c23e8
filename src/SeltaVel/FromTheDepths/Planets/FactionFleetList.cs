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
			float num = 0f;
			for (int i = 0; i < this.Fleets.Count; i++)
			{
				num += this.Fleets[i].GetDefensiveStrengthMetrics().Both;
			}
			return num;
		}

		/// <summary>
		/// Compares squared distances to avoid square roots. Returns null when every fleet is a
		/// dead blueprint fleet or the list is empty.
		/// </summary>
		public Fleet GetClosestFleet(Vector3 GP)
		{
			float num = 0f;
			float num2 = float.PositiveInfinity;
			Fleet result = null;
			foreach (Fleet fleet in this.Fleets)
			{
				if (!fleet.IsDeadBlueprintFleet())
				{
					num = (fleet.CurrentPosition - GP).sqrMagnitude;
					if (num < num2)
					{
						num2 = num;
						result = fleet;
					}
				}
			}
			return result;
		}
	}
}
