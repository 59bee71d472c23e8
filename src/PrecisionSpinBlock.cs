using SeltaVel.Blocks.StatesAndTriggers;
using SeltaVel.Common.Overlaps;
using SeltaVel.Core.Timing;
using UnityEngine;

/// <summary>
/// A spin block that turns its sub-construct about the sub-construct's own up axis through an
/// overlap-check manager, so the turn stops where it would carry blocks into the parent construct.
/// In the rotatable modes it turns toward the angle control's angle at the rate control's top
/// speed; in the continuous modes it keeps turning at the rate control's speed.
/// </summary>
public class PrecisionSpinBlock : Spinners
{
	/// <summary>
	/// Set up in BlockStart from the sub-construct's local rotation at that time, which every
	/// later angle is measured from.
	/// </summary>
	public IOverlapCheckManager<AllConstruct> Overlap;

	private Quaternion _initialRotation;

	public override void BlockStart()
	{
		base.BlockStart();
		_initialRotation = SubConstruct.SafeLocalRotation;
		Overlap = new OverlapCheckManager(AxesCount.OneAxis, _initialRotation);
	}

	protected override void RunAngleControl(ISectorTimeStep dt, float angle)
	{
		if (P.Mode != enumSpinBlockMode.rotatable && P.Mode != enumSpinBlockMode.rotatablebackwards)
		{
			return;
		}
		// The angle control already holds the reversed angle in the backwards mode.
		TurnTo(angle, Mathf.Abs(RateControl.MaxTimesPowerScale) * Mathf.Rad2Deg, dt.DeltaTime);
	}

	protected override void RunRateControl(ISectorTimeStep dt, float velocity)
	{
		if (P.Mode != enumSpinBlockMode.continuous && P.Mode != enumSpinBlockMode.continuousbackwards)
		{
			return;
		}
		if (P.Mode == enumSpinBlockMode.continuousbackwards)
		{
			velocity = -velocity;
		}
		// Velocity is in radians per second.
		float degreesPerSecond = velocity * Mathf.Rad2Deg;
		TurnTo(Overlap.CurrentAzimuth + degreesPerSecond * dt.DeltaTime, Mathf.Abs(degreesPerSecond), dt.DeltaTime);
	}

	/// <summary>
	/// Asks the overlap manager to turn the sub-construct toward the azimuth (degrees about its up
	/// axis from the initial rotation) at no more than the given speed.
	/// </summary>
	private void TurnTo(float azimuth, float degreesPerSecond, float deltaTime)
	{
		if (Overlap == null || SubConstruct == null)
		{
			return;
		}
		Overlap.SpeedInDegreesPerSecond = degreesPerSecond;
		Vector3 direction = SubConstruct.Parent.SafeRotation * _initialRotation * Quaternion.Euler(0f, azimuth, 0f) * Vector3.forward;
		Overlap.RunDesiredWorldDirection(direction, SubConstruct as SubConstruct, SubConstruct.Parent, null, deltaTime);
	}
}
