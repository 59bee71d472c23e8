// Replacement for the framework's PathfindingConnectionSerializable, written from its callers.
using System;
using SeltaVel.Core.Types;

namespace SeltaVel.StrategicAi.AIWorld
{
	/// <summary>
	/// A path found from one board section of the world to another: which section it reaches, how
	/// long it is (-1 when there is none), and how far of it runs through each section it crosses.
	/// </summary>
	[Serializable]
	public class PathfindingConnectionSerializable
	{
		public Vector2i TargetSection { get; set; }

		public double Distance { get; set; } = -1;

		public Tuple<Vector2i, double>[] BoardSectionsIntersected { get; set; } = new Tuple<Vector2i, double>[0];
	}
}
