/*
 * Controls a missile's flight: sliding along the launch rail, seeker and guidance updates, thrust,
 * turning, fin-based velocity correction, magnets and MIRV release. The constructor sorts the
 * blueprint's components into typed lists and, for rail launches, records the missile's offset in
 * launch-pad space. Seekers and guidance are throttled by game-time tickers. ThrustAndManoeuvre
 * takes an aim point from guidance through ControlFins, or the target's position when guidance is
 * absent or inactive, and turns the rigidbody toward it. State is shared through the missile's
 * TargetManager and Rigidbody.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
	public class MissileMovementControl
	{
		private Missile _missile;

		private MissileOneTurn _oneTurn;

		private MissileGuidance _guidance;

		private readonly List<MissileMirvHolder> _mirvControllers = new List<MissileMirvHolder>();

		private List<ISeeker> _seekers;

		private List<MissilePropulsion> _propulsion;

		private List<MissileMagnet> _magnets;

		private bool _isRailLaunched;

		private Vector3 _railOffset;

		/// <summary>
		/// Limits the one-turn and seeker updates to at most one per 0.2 of game time.
		/// </summary>
		private Ticker_GameTime _seekerLastCalled = new Ticker_GameTime(0.2f);

		/// <summary>
		/// Limits guidance to at most one run per 0.1 of game time.
		/// </summary>
		private Ticker_GameTime _guidanceLastCalled = new Ticker_GameTime(0.1f);

		private List<MissileTurningThruster> _turningThrusters;

		/// <summary>
		/// Before the blueprint's guidance delay elapses, seekers are skipped and the target
		/// manager chooses targets by itself.
		/// </summary>
		private bool GuidanceActive => _missile.TimeSinceLaunch > _missile.Blueprint.GuidanceDelay;

		public MissileMovementControl(Missile missile)
		{
			_missile = missile;
			_propulsion = new List<MissilePropulsion>();
			_seekers = new List<ISeeker>();
			_magnets = new List<MissileMagnet>();
			_turningThrusters = new List<MissileTurningThruster>();
			// Type codes are matched first; everything else is sorted by runtime type, so a
			// component that fits several patterns goes to the first one listed.
			foreach (MissileComponent component in _missile.Blueprint.Components)
			{
				switch (component.componentType)
				{
				case enumMissileComponentType.OneTurn:
					_oneTurn = (MissileOneTurn)component;
					break;
				case enumMissileComponentType.Magnet:
					_magnets.Add((MissileMagnet)component);
					break;
				case enumMissileComponentType.MirvHolder:
					_mirvControllers.Add((MissileMirvHolder)component);
					break;
				default:
					switch (component)
					{
					case MissilePropulsion propulsion:
						_propulsion.Add(propulsion);
						break;
					case MissileTurningThruster turningThruster:
						_turningThrusters.Add(turningThruster);
						break;
					case ISeeker seeker:
						_seekers.Add(seeker);
						break;
					case MissileGuidance guidance:
						_guidance = guidance;
						break;
					}
					break;
				}
			}
			_isRailLaunched = IsRailLaunched();
			if (_isRailLaunched)
			{
				// Offset from pad to missile in pad-local space, so it stays valid while the pad
				// moves and rotates.
				_railOffset = Quaternion.Inverse(missile.LaunchPad.GameWorldRotation) * (_missile.Position - missile.LaunchPad.GameWorldPosition);
			}
		}

		public void SeekerRoutine(ITimeStep dt)
		{
			if (_seekerLastCalled.CheckAndReset())
			{
				if ((P.Active)) AbstractModule<MissileProfiler>.Instance.Seekers.Start();
				// One-turn runs even before guidance becomes active.
				_oneTurn?.Run();
				if (GuidanceActive)
				{
					for (int i = 0; i < _seekers.Count; i++)
					{
						_seekers[i].Run();
					}
				}
				if ((P.Active)) AbstractModule<MissileProfiler>.Instance.Seekers.Finish();
			}
		}

		public void GuidanceRoutine(ITimeStep dt)
		{
			if (_guidanceLastCalled.CheckAndReset())
			{
				if ((P.Active)) AbstractModule<MissileProfiler>.Instance.Guidance.Start();
				if (_guidance != null && GuidanceActive)
				{
					// Invalid targets are dropped before guidance runs, so it works on the cleaned
					// target list.
					_missile.TargetManager.WipeInvalidTargets();
					_guidance.Run();
				}
				else
				{
					_missile.TargetManager.TargetSelectionInAbsenseOfGuidanceOrBeforeGuidanceStarts(_missile.TimeSinceLaunch);
				}
				if ((P.Active)) AbstractModule<MissileProfiler>.Instance.Guidance.Finish();
			}
		}

		public void ThrustAndManoeuvre()
		{
			if ((P.Active)) AbstractModule<MissileProfiler>.Instance.MissileThrustAndManoeuvre.Start();
			// Full throttle only once the target manager has ever held a priority above
			// seeker-provided; until then the blueprint's pre-lock thrust is used.
			float throttle = ((_missile.TargetManager.HighestPriorityEver > MissileTargetPriority.SeekerProvided) ? 1f : _missile.Blueprint.PreLockThrust);
			// Reset on every call so that a value from an earlier call never carries over.
			_missile.ThrusterWantsGravityDisabled = false;
			for (int i = 0; i < _propulsion.Count; i++)
			{
				_propulsion[i].Run(throttle);
			}
			float angleToTargetPoint = 0f;
			if (_guidance != null && GuidanceActive)
			{
				_missile.TargetManager.GuidanceAimPoint = _guidance.ControlFins();
				angleToTargetPoint = RotationControl(_missile.TargetManager.GuidanceAimPoint);
			}
			else
			{
				angleToTargetPoint = RotationControl(_missile.TargetManager.GetPositionOfTarget());
			}
			// Fin correction applies only to blueprints that have fins.
			if (_missile.Blueprint.FinCount > 0)
			{
				ConvertVelocityWithFins(_missile, angleToTargetPoint);
			}
			if ((P.Active)) AbstractModule<MissileProfiler>.Instance.MissileThrustAndManoeuvre.Finish();
		}

		public void Magnets()
		{
			if ((P.Active)) AbstractModule<MissileProfiler>.Instance.Magnets.Start();
			for (int i = 0; i < _magnets.Count; i++)
			{
				_magnets[i].Run();
			}
			if ((P.Active)) AbstractModule<MissileProfiler>.Instance.Magnets.Finish();
		}

		public void Mirvs()
		{
			if (_mirvControllers.Count > 0)
			{
				// closeSense stays infinite unless the current target is valid with seeker, laser
				// or guidance-point priority; then it is the straight-line distance to that
				// target.
				float closeSense = float.PositiveInfinity;
				if (_missile.TargetManager.Target.IsValid())
				{
					switch (_missile.TargetManager.Target.Priority)
					{
					case MissileTargetPriority.SeekerProvided:
					case MissileTargetPriority.LaserPoint:
					case MissileTargetPriority.GuidancePoint:
						closeSense = (_missile.TargetManager.Target.GetPosition() - _missile.Position).magnitude;
						break;
					}
				}
				foreach (MissileMirvHolder mirvController in _mirvControllers)
				{
					mirvController.Run(closeSense, _missile.FlightTime, _missile.Position.y);
				}
			}
		}

		/// <summary>
		/// Only for rail launches: moves the missile along the pad's forward line until
		/// MoveDownALine returns true for the length plus 0.5, keeping the collider radius at 0.1
		/// meanwhile and restoring 1 once clear. MIRV drops stop here, and a missing or dead pad
		/// marks the missile clear at once.
		/// </summary>
		public void SlideOnLaunchPad()
		{
			if (!_isRailLaunched)
			{
				return;
			}
			if (_missile.HasClearedLP)
			{
				_missile.MissilePhysics.SetColliderRadius(1f);
				return;
			}
			if (_missile.DroppedFromMirv)
			{
				Debug.Log($"Not sliding missile {_missile.UniqueId} on launch pad as it is dropped from a mirv", _missile.gameObject);
				return;
			}
			if (_missile.LaunchPad == null || !_missile.LaunchPad.IsAlive)
			{
				Debug.Log($"Not sliding missile {_missile.UniqueId} on launch pad as the launchpad block is unowned", _missile.gameObject);
				_missile.HasClearedLP = true;
				_missile.MissilePhysics.SetColliderRadius(1f);
				return;
			}
			_missile.MissilePhysics.SetColliderRadius(0.1f);
			Vector3 moveAngleTo = _missile.Position;
			// The rail start is recomputed from the pad's current pose and the stored offset, so
			// the rail follows a moving pad.
			_missile.HasClearedLP = MoveAToB.MoveDownALine(_missile.LaunchPad.GameWorldPosition + _missile.LaunchPad.GameWorldRotation * _railOffset, _missile.LaunchPad.GameWorldRotation, ref moveAngleTo, _missile.Length + 0.5f);
			_missile.Rigidbody.MovePosition(moveAngleTo);
			if (_missile.LaunchPad.IsInverted)
			{
				_missile.Rigidbody.MoveRotation(Quaternion.LookRotation(-_missile.LaunchPad.GameWorldForwards, _missile.LaunchPad.GameWorldUp));
			}
			else
			{
				_missile.Rigidbody.MoveRotation(Quaternion.LookRotation(_missile.LaunchPad.GameWorldForwards, _missile.LaunchPad.GameWorldUp));
			}
			if (_missile.HasClearedLP)
			{
				_missile.MissilePhysics.SetColliderRadius(1f);
			}
		}

		/// <summary>
		/// Forward launches from a non-inverted pad use the rail; bombs do so only when the nose
		/// points within 85° of straight down.
		/// </summary>
		protected bool IsRailLaunched()
		{
			if (!_missile.IsForwardLaunched || _missile.LaunchPad.IsInverted)
			{
				return false;
			}
			if (!_missile.Blueprint.IsBomb)
			{
				return true;
			}
			return Vector3.Angle(Vector3.down, _missile.Forward) < 85f;
		}

		/// <summary>
		/// Strips roll from the current rotation, turns toward aimPoint by at most turnRate × the
		/// fixed step, and returns the full angle to the aim. E.g. turn rate 90 with a 0.02 step
		/// allows 1.8° on this call. A zero offset returns 0 with no rotation.
		/// </summary>
		public float RotationControl(Vector3 aimPoint)
		{
			Vector3 rotationVector = aimPoint - _missile.transform.position;
			if (rotationVector == Vector3.zero)
			{
				return 0f;
			}
			Quaternion lookRotation = Quaternion.LookRotation(rotationVector, Vector3.up);
			Quaternion missileRotation = Angles.RemoveRoll(_missile.Rigidbody.rotation);
			// The base rate depends on altitude and forward speed; turning thrusters add bonuses,
			// and the sum is scaled by manoeuvre health.
			float turnRate = _missile.Blueprint.MovementInfo.TurnRate(_missile.Position.y, _missile.VelocityForward);
			float angleRotated = Quaternion.Angle(lookRotation, missileRotation);
			if (_turningThrusters.Count > 0)
			{
				for (int i = 0; i < _turningThrusters.Count; i++)
				{
					turnRate += _turningThrusters[i].GetTurnBonus(angleRotated, aimPoint);
				}
			}
			turnRate *= _missile.GetHealthDependency(HealthDependency.Manoeuvre);
			_missile.LastTurnRate = turnRate;
			lookRotation = Quaternion.RotateTowards(missileRotation, lookRotation, Time.fixedDeltaTime * turnRate);
			// A NaN rotation is never applied.
			if (!float.IsNaN(lookRotation.x))
			{
				_missile.Rigidbody.MoveRotation(lookRotation);
			}
			return angleRotated;
		}

		private static void ConvertVelocityWithFins(Missile missile, float angleToTargetPoint)
		{
			float startingDeltaMultiplier = 1f;
			float timeSinceLaunch = missile.TimeSinceLaunch;
			if (!missile.IsForwardLaunched)
			{
				// Ramps in over 0.6 after a non-forward launch and over 0.4 after a forward one;
				// e.g. 0.2 after a forward launch gives 0.5.
				startingDeltaMultiplier = Mathf.Clamp01(timeSinceLaunch / 0.6f);
			}
			else
			{
				startingDeltaMultiplier = Mathf.Clamp01(timeSinceLaunch / 0.4f);
			}
			if (missile.Rigidbody.constraints == RigidbodyConstraints.None)
			{
				// With no rigidbody constraints, the effect also ramps back in over 2 after a
				// collision.
				startingDeltaMultiplier *= Mathf.Clamp01(missile.TimeSinceCollision / 2f);
			}
			// The speed factor is capped at 1 from speed 30 upward; Interp.TwoPoints combines it
			// with the nose-to-velocity angle to give result.
			float speed = Mathf.Clamp01(missile.Speed / 30f);
			float angle = Mathf.Abs(Vector3.Angle(missile.Forward, missile.Rigidbody.velocity));
			float result = Interp.TwoPoints(180f, 0f, 0f, speed, angle) * startingDeltaMultiplier;
			Vector3 lateralVelocity = Quaternion.AngleAxis(-90f, missile.Forward) * missile.VelocityNormalV;
			float lateralSpeed = lateralVelocity.magnitude;
			Vector3 lateralChange = lateralVelocity * result;
			Vector3 forwardChange = missile.Forward * (lateralSpeed * result);
			// Both forces are multiplied by mass, so the change does not depend on the missile's
			// mass.
			missile.Rigidbody.AddForce(lateralChange * missile.Rigidbody.mass);
			missile.Rigidbody.AddForce(forwardChange * missile.Rigidbody.mass);
			// The extra pull applies only when the aim is within 90°, speed is at least 100, a
			// priority above seeker-provided was ever held, and the target is within 200 (40000
			// squared).
			if (angleToTargetPoint > 90f || missile.Speed < 100f || missile.TargetManager.HighestPriorityEver <= MissileTargetPriority.SeekerProvided)
			{
				return;
			}
			Vector3 position = missile.TargetManager.Target.GetPosition();
			float sqrMagnitude = (missile.SafePosition - position).sqrMagnitude;
			if (sqrMagnitude > 40000f)
			{
				return;
			}
			Vector3 toTarget = (position - missile.Position).normalized;
			Vector3 normalized = missile.Forward.normalized;
			float alignment = Vector3.Dot(normalized, toTarget);
			Vector3 projected = alignment * toTarget;
			// This is minus the part of the nose direction perpendicular to the target line, so it
			// is zero when aligned; e.g. alignment 0.8 leaves a 0.6 component and a force of 3 ×
			// mass.
			Vector3 correction = projected - normalized;
			Vector3 force = 5f * correction * missile.Rigidbody.mass;
			missile.Rigidbody.AddForce(force);
		}
	}
}
