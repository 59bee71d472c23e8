// Replacement for the framework's LaserBeamFixedTarget, written from its callers.
using UnityEngine;

namespace SeltaVel.Effects.Creators.Lasers
{
	/// <summary>
	/// A laser beam that, while active, reaches from its transform to a fixed target point.
	/// </summary>
	public class LaserBeamFixedTarget : LaserBeams
	{
		public Vector3 fixedTarget;

		public bool isActive;

		public void Update()
		{
			RenderLaser();
		}

		public override void RenderLaser()
		{
			if (LineRenderer == null)
			{
				return;
			}
			LineRenderer.enabled = isActive;
			if (isActive && LineRenderer.positionCount > 1)
			{
				LineRenderer.SetPosition(0, transform.position);
				LineRenderer.SetPosition(1, fixedTarget);
			}
		}
	}
}
