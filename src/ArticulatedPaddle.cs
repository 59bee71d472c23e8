/*
 * Adds drag to a paddle when it is under water, like the base paddle, except that the measured
 * velocity is first projected onto the main construct's forward axis. Only fore and aft motion is
 * resisted, so sideways or vertical drift past the blade adds no force.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

public class ArticulatedPaddle : Paddle
{
	protected override void FixedPhysics(ITimeStep dt)
	{
		Vector3 gameWorldPosition = GameWorldPosition;
		if (MeasureVelocity(gameWorldPosition, dt.DeltaTime, out Vector3 velocity) && gameWorldPosition.y < WorldSpecification.i.Physics.WaterLevel)
		{
			// For example, if the forward axis is (0,0,1), a velocity of (3,0,4) becomes (0,0,4),
			// so the drag is (0,0,-10) at the default 2.5 force per velocity.
			velocity = Vector3.Project(velocity, ((IAllConstructBlock)MainConstruct).SafeForward);
			float motorBuff = (IsOnSubConstructable ? SubConstruct.SubConstructableMotorBuff : 1f);
			MainConstruct.PlatformPhysicsRestricted.RequestForce(SeltaVel.Common.Forces.ForcePools.Global.Acquire().Initialise(-velocity * forcePerVel * motorBuff, gameWorldPosition, SeltaVel.Common.Forces.enumForceType.resistance));
		}
	}
}
