/*
 * Tracks one detected projectile for missile defences. It forwards the projectile's position,
 * velocity and size, records when the projectile was last spotted, and latches defences onto
 * itself until CleanUp marks it lost and releases them.
 */
using SeltaVel.Ai.Interfaces;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Game.Pools;
using UnityEngine;

public class MissileWarning : IProjectileWarning
{
	public IProjectile P { get; private set; }

	public bool WarningLost { get; private set; }

	public MissileWarning(IProjectile P)
	{
		this.P = P;
		this.LastSpotted.Now();
		// Latching a defence points that defence's MissileLatch at this warning; unlatching clears
		// it.
		this.EngagerLatch = new GenericLatchWithMany<IMissileDefence>(delegate(IMissileDefence I)
		{
			I.MissileLatch.LatchToThis(this);
		}, delegate(IMissileDefence I)
		{
			I.MissileLatch.Unlatch();
		});
	}

	public GenericLatchWithMany<IMissileDefence> EngagerLatch { get; private set; }

	public void Spotted()
	{
		this.LastSpotted.Now();
	}

	public bool IsValid
	{
		get
		{
			return !this.WarningLost && ((this.P != null) && this.P.IsActive);
		}
	}

	public Vector3 Position
	{
		get
		{
			return this.P.SafePosition;
		}
	}

	public Vector3 Velocity
	{
		get
		{
			return this.P.Velocity;
		}
	}

	public float VelocityMagnitude
	{
		get
		{
			return this.Velocity.magnitude;
		}
	}

	public int ShellsFiredAtThreat { get; set; }

	public AimingInfo AntiMissileCannonControllerSolution { get; set; }

	public float Length
	{
		get
		{
			return this.P.Length;
		}
	}

	public float Diameter
	{
		get
		{
			return this.P.Diameter;
		}
	}

	public void CleanUp()
	{
		this.WarningLost = true;
		this.EngagerLatch.UnlatchAll();
		// After this IsValid is false, and the properties that read through P can no longer be
		// used.
		this.P = null;
	}

	public GameTime LastSpotted { get; } = new GameTime();
}
