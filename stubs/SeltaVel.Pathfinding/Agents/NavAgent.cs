// Replacement for the framework's NavAgent, written from its callers.

namespace SeltaVel.Pathfinding.Agents
{
	/// <summary>
	/// A construct's place in the path-finding system: what it navigates for, which team it is
	/// on, and how many search iterations it has been given.
	/// </summary>
	public class NavAgent
	{
		public NavAgent(object navigationObject, object team)
		{
			NavigationObject = navigationObject;
			Team = team;
		}

		public object NavigationObject { get; private set; }

		public object Team { get; private set; }

		public int Iteration { get; private set; }

		public bool CleanedUp { get; private set; }

		public void IncreaseIteration()
		{
			Iteration++;
		}

		public void CleanUp()
		{
			CleanedUp = true;
			NavigationObject = null;
			Team = null;
		}
	}
}
