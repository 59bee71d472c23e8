/*
 * Puts a water-drag block on a construct. Each fixed step, it estimates the block's velocity from
 * how far it has moved since the last step. When the block is below the water level, it asks for a
 * resistance force opposite to that velocity. A zero last position means there is no previous
 * sample. Start, repair and world shifts reset it, so the next step only records the position.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

public class Paddle : Block
{
	public static ILocFile _locFile = Loc.GetFile("Water_Paddle");

	/// <summary>
	/// Force per unit of velocity. A speed of 4 gives a drag of 10.
	/// </summary>
	protected float forcePerVel = 2.5f;

	public Vector3 lastPos;

	public override void BlockStart()
	{
		base.BlockStart();
		lastPos = Vector3.zero;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsRepaired)
		{
			// Resets after a repair, so movement while destroyed is not read as one step's
			// velocity.
			lastPos = Vector3.zero;
		}
		if (change.IsAvailableToConstruct)
		{
			// Fixed updates come from the construct the block sits on, which may be a
			// subconstruct. Forces always go to the main construct.
			GetConstructable().SchedulerRestricted.RegisterForFixedUpdate(FixedPhysics);
			MainConstruct.SchedulerRestricted.RegisterForOnShiftEvent(Shifted);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			GetConstructable().SchedulerRestricted.UnregisterForFixedUpdate(FixedPhysics);
			MainConstruct.SchedulerRestricted.UnregisterForOnShiftEvent(Shifted);
		}
	}

	private void Shifted()
	{
		// After a world shift, a position difference would span the shift. Resetting skips one
		// sample.
		lastPos = Vector3.zero;
	}

	protected virtual void FixedPhysics(ITimeStep dt)
	{
		Vector3 gameWorldPosition = GameWorldPosition;
		if (MeasureVelocity(gameWorldPosition, dt.DeltaTime, out Vector3 velocity) && gameWorldPosition.y < WorldSpecification.i.Physics.WaterLevel)
		{
			// Paddles on subconstructs are scaled by the subconstruct's motor buff.
			float motorBuff = (IsOnSubConstructable ? SubConstruct.SubConstructableMotorBuff : 1f);
			MainConstruct.PlatformPhysicsRestricted.RequestForce(SeltaVel.Common.Forces.ForcePools.Global.Acquire().Initialise(-velocity * forcePerVel * motorBuff, gameWorldPosition, SeltaVel.Common.Forces.enumForceType.resistance));
		}
	}

	protected bool MeasureVelocity(Vector3 position, float dt, out Vector3 velocity)
	{
		// If a real position were exactly at the world origin, it would also read as no sample.
		if (lastPos != Vector3.zero)
		{
			// Finite difference. A move of 0.1 over a 0.02 step is a speed of 5.
			velocity = (position - lastPos) / dt;
			lastPos = position;
			return true;
		}
		lastPos = position;
		velocity = Vector3.zero;
		return false;
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_ForcePerVelocity", "Force per velocity"), forcePerVel);
	}
}
