// Replacement for the framework's NavSolution, written from its callers.

namespace SeltaVel.Pathfinding.Agents
{
	/// <summary>
	/// The space a navigating object takes up, as measured at one iteration of its agent. It goes
	/// out of date once the agent moves on to another iteration or is cleaned up.
	/// </summary>
	public class NavSolution
	{
		public NavSolution(NavAgent agent, int sizeX, int sizeZ)
		{
			Agent = agent;
			SizeX = sizeX;
			SizeZ = sizeZ;
			Iteration = agent == null ? 0 : agent.Iteration;
		}

		public NavAgent Agent { get; private set; }

		public int SizeX { get; private set; }

		public int SizeZ { get; private set; }

		public int Iteration { get; private set; }

		public bool OutOfDate
		{
			get
			{
				return Agent == null || Agent.CleanedUp || Agent.Iteration != Iteration;
			}
		}
	}
}
