// Replacement for the framework's NavSolutionReference, written from its callers.
using SeltaVel.Pathfinding.Agents;
using UnityEngine;

namespace SeltaVel.Pathfinding.Grids
{
	/// <summary>
	/// A nav solution as seen from one grid node: how far the node is from the solution's centre,
	/// the solution's reach, and the time it was placed there.
	/// </summary>
	public class NavSolutionReference
	{
		public NavSolutionReference(NavSolution solution, float distanceFromCentre, float radius, float eta)
		{
			Solution = solution;
			DistanceFromCentre = distanceFromCentre;
			Radius = radius;
			Eta = eta;
		}

		public NavSolution Solution { get; private set; }

		public float DistanceFromCentre { get; private set; }

		public float Radius { get; private set; }

		public float Eta { get; private set; }

		/// <summary>How strongly the solution bears on the node: 1 at its centre, falling to 0 at its reach.</summary>
		public float GetModifierForDistance()
		{
			if (Radius <= 0f)
			{
				return 0f;
			}
			return Mathf.Clamp01(1f - DistanceFromCentre / Radius);
		}
	}
}
