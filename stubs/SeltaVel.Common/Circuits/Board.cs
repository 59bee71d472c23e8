// Replacement for the framework's Board (a breadboard circuit), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Common.Circuits
{
	/// <summary>
	/// A circuit board: the components placed on it, the types that may be placed, and the run of
	/// every component once an update.
	/// </summary>
	public class Board
	{
		public Board(uint limit)
		{
			Limit = limit;
		}

		/// <summary>
		/// The most components the board may hold.
		/// </summary>
		public uint Limit { get; private set; }

		public List<BoardTypes.ComponentType> AvailableComponentTypes { get; set; } = new List<BoardTypes.ComponentType>();

		public List<Component> Packages { get; } = new List<Component>();

		/// <summary>
		/// Runs each component once. A component whose inputs are not all in yet says so and is run
		/// again after the others, until every component has run or none more can.
		/// </summary>
		public void Run()
		{
			List<Component> pending = new List<Component>(Packages);
			bool progress = true;
			while (pending.Count > 0 && progress)
			{
				progress = false;
				for (int i = 0; i < pending.Count; i++)
				{
					if (pending[i].Run())
					{
						pending.RemoveAt(i);
						i--;
						progress = true;
					}
				}
			}
		}
	}
}
