// Replacement for the framework's MovingPart, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.MovingParts.Axes.Parts
{
	/// <summary>
	/// A part of a block drawn turning about an axis through a point of the construct, with the
	/// objects that give its speed and angle.
	/// </summary>
	public class MovingPart : IMovingPart
	{
		public object Renderable { get; set; }

		public Vector3 PositionWhichAxisRunsThrough { get; set; }

		public Vector3 AxisOfRotation { get; set; }

		public int MaterialRuntimeId { get; set; }

		public object Speed { get; set; }

		public object Angle { get; set; }

		public MovingPartReference Reference { get; set; }
	}
}
