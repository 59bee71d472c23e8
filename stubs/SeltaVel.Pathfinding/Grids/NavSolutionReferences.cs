// Replacement for the framework's NavSolutionReferences, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Pathfinding.Grids
{
	/// <summary>
	/// The nav solutions bearing on a grid node, one per agent: a newer one from the same agent
	/// replaces the older.
	/// </summary>
	public class NavSolutionReferences
	{
		public List<NavSolutionReference> AllReferences { get; } = new List<NavSolutionReference>();

		public int ReferenceCount
		{
			get
			{
				return AllReferences.Count;
			}
		}

		public void Add(NavSolutionReference reference)
		{
			AllReferences.RemoveAll(r => r.Solution.OutOfDate || ReferenceEquals(r.Solution.Agent, reference.Solution.Agent));
			AllReferences.Add(reference);
		}
	}
}
