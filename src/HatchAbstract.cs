/*
 * Base for launchpad hatches that move between closed (0) and open (1). Open and Close only set a
 * target position. HandleMovement, registered for fixed update while the hatch is attached, steps
 * toward that target at one full travel per OpeningTime seconds and passes each new fraction to
 * the subclass. Subclasses create their objects in InitHatchObjects, which is called only in game.
 */
using SeltaVel.Core.Timing;

public abstract class HatchAbstract : LaunchpadExtension
{
	private float _currentPosition;

	private float _targetPosition;

	public abstract float OpeningTime { get; }

	public bool IsOpen => _currentPosition > 0.99f;

	protected abstract void InitHatchObjects();

	protected abstract void UpdateHatchObjectPosition(float openFraction);

	public void Open()
	{
		_targetPosition = 1f;
	}

	public void Close()
	{
		_targetPosition = 0f;
	}

	protected void HandleMovement(ITimeStep step)
	{
		if (_currentPosition != _targetPosition)
		{
			// With an OpeningTime of 2 s and a 0.02 s step, the hatch moves 0.01 per step and
			// takes 100 steps to travel fully.
			float change = step.DeltaTime / OpeningTime * (float)((_targetPosition == 1f) ? 1 : (-1));
			float newPosition = UnityEngine.Mathf.Clamp01(_currentPosition + change);
			// Once clamped at an end, the position stops changing and the subclass callback is no
			// longer called.
			if (newPosition != _currentPosition)
			{
				UpdateHatchObjectPosition(newPosition);
				_currentPosition = newPosition;
			}
		}
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		if (SeltaVel.Core.Constants.Get.IsInGame)
		{
			InitHatchObjects();
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(HandleMovement);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(HandleMovement);
		}
	}
}
