// Replacement for the framework's IMovingPart, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.MovingParts.Axes.Parts
{
	/// <summary>
	/// A part of a block drawn turning about an axis.
	/// </summary>
	public interface IMovingPart
	{
		int MaterialRuntimeId { get; }
		Vector3 PositionWhichAxisRunsThrough { get; }
		Vector3 AxisOfRotation { get; }
		object Speed { get; }
	}
}
