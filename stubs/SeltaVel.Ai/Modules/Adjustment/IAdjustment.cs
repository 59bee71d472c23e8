// Replacement for the framework's IAdjustment, written from its callers.
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Adjustment
{
	/// <summary>
	/// Turns the points an AI is drawn towards into the one point it steers for.
	/// </summary>
	public interface IAdjustment
	{
		Vector3 Adjust(SteerPoint point, object context, PointWeight[] weights);
	}
}
