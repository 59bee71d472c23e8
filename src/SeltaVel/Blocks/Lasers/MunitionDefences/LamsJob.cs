/*
 * Pooled task that runs laser munition defence targeting and firing for one node per call. Each
 * call refreshes the node's smoke state at most every 0.2 s. It then keeps or replaces the latched
 * missile warning by scoring candidates on size, angle and distance, and fires continuous and
 * pulsed shots from the node's laser energy. Hits are resolved inside the task, while beam and
 * pulse visuals are dispatched to the main thread. The _continuousFired flag links Fire to
 * PerformOnObject, so the continuous beam is hidden on calls that did not fire it.
 */
using System;
using UnityEngine;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Help;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Profiling;
using SeltaVel.Core.Pooling;
using SeltaVel.Effects.Pools.Lasers;
using SeltaVel.Ftd.Obscuration_System;

namespace SeltaVel.Blocks.Lasers.MunitionDefences
{
	public class LamsJob : AbstractPooledTask<LaserMissileDefence>
	{
		public LamsJob(IThreadPooler pooler, int phase) : base(pooler, phase)
		{
			// Configures the damage helper once per job; every shot made in Fire goes through it.
			this._damageHelper.SetTypes(false, true, false);
		}

		protected override void PerformOnObject(ITimeStep dt, LaserMissileDefence lamsNode)
		{
			if (P.Active)
			{
				LaserProfiler.Instance.LamsFire.Start();
			}
			// Smoke coverage is refreshed only when more than 0.2 s have passed since the last
			// check; Fire reads the cached IsUnderSmoke.
			if (lamsNode.LastCheckedSmoke.Since > 0.2f)
			{
				this.CheckSmoke(lamsNode);
			}
            //  Then do the shooting
            _continuousFired = false;
			if (this.SelectTarget(lamsNode))
			{
				this.Fire(lamsNode);
			}
			// The flag was reset before targeting, so the beam is switched off whenever this call
			// made no continuous shot, including when no target was selected.
			if (!_continuousFired)
				GameEvents.Callbacks.DispatchToMainThread(delegate
				{
					lamsNode.CWBeam.gameObject.SetActive(false);
				});
			if (P.Active)
			{
				LaserProfiler.Instance.LamsFire.Finish(-1f);
			}
		}

        /// <summary>
        /// Static, so it is shared by every job; Fire applies it to the aim vector through
        /// AdjustForAccuracy.
        /// </summary>
        public static float Accuracy = LaserConstants.LamsNodeAccuracy;


        /// <summary>
        /// Set by Fire and read at the end of PerformOnObject within the same call.
        /// </summary>
        private bool _continuousFired;

		/// <summary>
		/// Keeps the current latch when IsCurrentTargetValid accepts it; otherwise it scores every
		/// valid warning on the construct and latches the best one. It returns whether the node
		/// ends up latched, so an old latch that is still valid stays in place when no candidate
		/// scores above zero.
		/// </summary>
		private bool SelectTarget(LaserMissileDefence lamsNode)
		{
			if (!lamsNode.LinkedUp)
			{
				return false;
			}
			if (this.IsCurrentTargetValid(lamsNode))
			{
				return true;
			}
			LmdData data = lamsNode.Data;
			Vector3 gameWorldForwards = lamsNode.GameWorldForwards;
			Vector3 gameWorldPosition = lamsNode.GameWorldPosition;
			float bestScore = 0f;
			float targetLastDistance = float.PositiveInfinity;
			MissileWarning bestWarning = null;
			for (int i = 0; i < lamsNode.MainConstruct.MWM.Warnings.Count; i++)
			{
				MissileWarning warning = lamsNode.MainConstruct.MWM.Warnings[i];
				if (warning != null && warning.IsValid)
				{
					// Diameter is rounded to whole millimetres before the inclusive min/max check;
					// for example, 0.1234 becomes 123.
					float diameterMm = Mathf.Round(warning.P.Diameter * 1000f);
					if (diameterMm >= data.MinDiameterToEngage && diameterMm <= data.MaxDiameterToEngage)
					{
						// AltitudeFlag 0 accepts any height, 1 only y >= 0, and -1 only y <= 0; a
						// warning exactly at y = 0 passes either way.
						if ((data.AltitudeFlag <= 0 || warning.Position.y >= 0f) && (data.AltitudeFlag >= 0 || warning.Position.y <= 0f))
						{
							// TargetFlag 0 takes everything, 1 keeps only missiles and 2 keeps
							// only non-missile projectiles.
							if (data.TargetFlag != 0)
							{
								bool isMissile = warning.P.ProjectileType == enumProjectileType.missile;
								if ((isMissile && data.TargetFlag != 1) || (!isMissile && data.TargetFlag != 2))
								{
									continue;
								}
							}
							Vector3 offset = warning.Position - gameWorldPosition;
							float angle = Vector3.Angle(gameWorldForwards, offset);
							float distance = offset.magnitude;
							if (angle < data.AngleToEngage && distance < data.RangeToEngage)
							{
								// A multiplier of exactly 1 skips the size weighting.
								float diameterFactor = (data.DiameterMultiplier == 1f) ? 1f : this.GetDiameterPriorityMultiplier(warning, data.DiameterMultiplier);
								// The score falls with the square root of the angle and the square
								// of the distance. For example, angle 4 and distance 100 give 1 ×
								// 1000 / (2 × 10000) = 0.05.
								float score = diameterFactor * 1000f / (Mathf.Sqrt(angle) * distance * distance);
								// A warning already latched by another engager gets half the
								// score, unless it is this node's own latch, so this node prefers
								// threats nobody has engaged.
								if (warning.EngagerLatch.IsLatched && lamsNode.MissileLatch.Them != warning)
								{
									score /= 2f;
								}
								// bestScore starts at 0, so only positive scores can be chosen.
								if (score > bestScore)
								{
									bestScore = score;
									bestWarning = warning;
									targetLastDistance = distance;
								}
							}
						}
					}
				}
			}
			// An invalid old latch is dropped and this call returns false even if a new best was
			// found; the scan runs again on the next call.
			if (lamsNode.MissileLatch.IsLatched && !lamsNode.MissileLatch.Them.IsValid)
			{
				lamsNode.MissileLatch.Unlatch();
				return false;
			}
			if (bestWarning != null)
			{
				lamsNode.MissileLatch.LatchToThis(bestWarning);
				// Storing the distance at latch time lets IsCurrentTargetValid reject the target
				// once it moves away.
				lamsNode.TargetLastDistance = targetLastDistance;
			}
			return lamsNode.MissileLatch.IsLatched;
		}

		/// <summary>
		/// Missiles above 0.55 get the multiplier, those below 0.45 get its inverse, and those in
		/// between get 1; with multiplier 2, a 0.6 diameter gives 2 and a 0.4 diameter gives 0.5.
		/// Shells of diameter 1 or more use Interp.TwoPoints over the CramConstants gauge range
		/// with end values 1 and the multiplier. Smaller shells use 0 to 0.5 with end values
		/// 1/multiplier and 1.
		/// </summary>
		protected float GetDiameterPriorityMultiplier(MissileWarning warning, float diameterMultiplier)
		{
			bool isMissile = warning.P.ProjectileType == enumProjectileType.missile;
			float diameter = warning.Diameter;
			if (isMissile)
			{
				if (diameter > 0.55f)
				{
					return diameterMultiplier;
				}
				if (diameter < 0.45f)
				{
					return 1f / diameterMultiplier;
				}
				return 1f;
			}
			else
			{
				if (diameter >= 1f)
				{
					return Interp.TwoPoints(CramConstants.MinGauge, CramConstants.MaxGauge, 1f, diameterMultiplier, diameter);
				}
				return Interp.TwoPoints(0f, 0.5f, 1f / diameterMultiplier, 1f, diameter);
			}
		}

		/// <summary>
		/// Re-checks a latched target for validity, altitude, angle and range (limits inclusive
		/// here, strict in the scan), and requires that its distance not exceed the last recorded
		/// one. On success it stores the new distance, so each call compares against the previous
		/// one. Diameter and projectile-type filters are not applied again.
		/// </summary>
		protected bool IsCurrentTargetValid(LaserMissileDefence lamsNode)
		{
			if (!lamsNode.MissileLatch.IsLatched)
			{
				return false;
			}
			MissileWarning them = lamsNode.MissileLatch.Them;
			if (!them.IsValid)
			{
				return false;
			}
			LmdData data = lamsNode.Data;
			bool altitudeOk = (data.AltitudeFlag <= 0 || them.Position.y >= 0f) && (data.AltitudeFlag >= 0 || them.Position.y <= 0f);
			if (!altitudeOk)
			{
				return false;
			}
			Vector3 gameWorldForwards = lamsNode.GameWorldForwards;
			Vector3 gameWorldPosition = lamsNode.GameWorldPosition;
			Vector3 offset = them.Position - gameWorldPosition;
			float angle = Vector3.Angle(gameWorldForwards, offset);
			float distance = offset.magnitude;
			if (angle > data.AngleToEngage || distance > data.RangeToEngage)
			{
				return false;
			}
			if (distance > lamsNode.TargetLastDistance)
			{
				return false;
			}
			lamsNode.TargetLastDistance = distance;
			return true;
		}

		/// <summary>
		/// Returns early when the node is unlinked, or when it is under smoke and FireUnderSmoke is
		/// off. Both shots share one aim direction and one smoke total along the line of fire, and
		/// neither is tried while the node must wait for charge. The continuous shot comes first,
		/// then the pulsed one, and each fires only when its energy return reports WorthFiring.
		/// </summary>
		protected void Fire(LaserMissileDefence lamsNode)
		{
			if (!lamsNode.LinkedUp)
				return;
			if (!lamsNode.Data.FireUnderSmoke && lamsNode.IsUnderSmoke)
				return;

            MissileWarning missileWarning = lamsNode.MissileLatch.Them;
            Vector3 gameWorldPosition = lamsNode.GameWorldPosition;
			Vector3 offset = missileWarning.Position - gameWorldPosition;
			float smoke = LaserDamageHelper.TotalSmokeBetweenPoints(gameWorldPosition, missileWarning.Position, lamsNode.GetTeam());
			Vector3 direction = offset.AdjustForAccuracy(Accuracy);
			LaserRequestReturn pulsedEnergyAvailable;
			LaserRequestReturn continuousReturn;

			if (!lamsNode.Node.HasToWaitForCharge())
			{

				continuousReturn = lamsNode.Node.GetCWEnergyAvailable(true);
				if (continuousReturn.WorthFiring)
				{
					continuousReturn.SetAttenuation(LaserConstants.LamsAttenuation);
					continuousReturn.SetSmoke(smoke);
					// The hit is resolved here; only the updates to the Unity beam object go to
					// the main thread, with hitPoint and the return captured by the closure.
					Vector3 hitPoint = this._damageHelper.HitMissile(gameWorldPosition, direction, continuousReturn, lamsNode.MainConstruct.GunnerReward, lamsNode.MainConstruct, missileWarning.P);
					GameEvents.Callbacks.DispatchToMainThread(delegate
					{
						lamsNode.CWBeam.gameObject.SetActive(true);
						lamsNode.CWBeam.SetRange(continuousReturn.Range);
						lamsNode.CWBeam.SetWidth(continuousReturn.Width);
						lamsNode.DrawBeam(lamsNode.CWBeam.LineRenderer, gameWorldPosition, direction, hitPoint);
					});
					// Tells PerformOnObject not to hide the beam on this call.
					_continuousFired = true;
				}
            //  The second shots
            pulsedEnergyAvailable = lamsNode.Node.GetPulsedEnergyAvailable(true);
				if (pulsedEnergyAvailable.WorthFiring)
				{
					//  Calculate the shot
					pulsedEnergyAvailable.SetAttenuation(LaserConstants.LamsAttenuation);
					pulsedEnergyAvailable.SetSmoke(smoke);
					Vector3 pulsedHitPoint = this._damageHelper.HitMissile(gameWorldPosition, direction, pulsedEnergyAvailable, lamsNode.MainConstruct.GunnerReward, lamsNode.MainConstruct, missileWarning.P);
					//  Play sound if needed
					this.PulseSound(lamsNode);
					//  Draw the beam //  Short circuit if there's no draw to do
					if (pulsedHitPoint != gameWorldPosition)
					{
						// Draws a pulse from the node to the hit point that fades over 0.2 s,
						// using the node's configured colour.
						GameEvents.Callbacks.DispatchToMainThread(delegate
						{
							Pooler.GetPool<LaserPulsePool>().ActivateHere(new LaserPulseSpecification(gameWorldPosition, pulsedHitPoint)
							{
								StartingWidth = pulsedEnergyAvailable.Width,
								FadeTime = 0.2f,
								Color = lamsNode.Data.Color.Us
							});
						});
					}
				}
			}
		}

		/// <summary>
		/// Requests sound index 0 at the node's position; a null request plays nothing.
		/// </summary>
		private void PulseSound(LaserMissileDefence lamsNode)
		{
			SoundRequest soundRequest = lamsNode.item.Sounds.CreateSoundRequest(0, lamsNode.GameWorldPosition);
			if (soundRequest != null)
			{
				Pooler.GetPool<AdvSoundManager>().PlaySound(soundRequest);
			}
		}

		/// <summary>
		/// Stamps the check time first. Then it marks the node under smoke if it lies strictly
		/// inside any smoke volume's radius, and the first match ends the search.
		/// </summary>
		private void CheckSmoke(LaserMissileDefence lamsNode)
		{
			lamsNode.LastCheckedSmoke.Now();
			for (int i = 0; i < SmokeVolume.Smokes.Count; i++)
			{
				SmokeVolume smokeVolume = SmokeVolume.Smokes[i];
				if (Vector3.Distance(smokeVolume.SafePosition, lamsNode.GameWorldPosition) < smokeVolume.Radius)
				{
					lamsNode.IsUnderSmoke = true;
					return;
				}
			}
			lamsNode.IsUnderSmoke = false;
		}

		/// <summary>
		/// Each job owns one helper, which Fire reuses for both shot types.
		/// </summary>
		private readonly LaserDamageHelper _damageHelper = new LaserDamageHelper();
	}
}
