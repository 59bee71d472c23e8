/*
 * Base class for AI sensor blocks that find hostile constructs and incoming munitions, and that
 * report what they find to the mainframe node they are linked to. Subclasses supply
 * PerformDetection and the field of regard. RunEachEnemyThroughTheDetectionCode walks every live
 * hostile construct and works out the direction and range to its centre of mass and to a random
 * block. RequirementsChecking then gates each construct before calling the overridable
 * RunDetectionOnThisVehicle. RegisterTargetAsDetectable takes a DetectionMaker from a shared pool
 * and records it both on the node and in OurDetections. DetectMunitions is driven by a static job
 * and queues at most one warning per call to a SoundCallback created in ComponentStart; that
 * callback later calls SoundWarning.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Id;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Timing;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Constructs.Modules.Main.Settings;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ftd.Detection.Datas
{
	public abstract class AiDetectionComponent : AIComponent, IDetectionComponent
	{
		public abstract void PerformDetection();

		/// <summary>
		/// Used by CanSeeThisDirection and by the InFieldOfView branch of RequirementsChecking to
		/// test whether a world point lies inside the sensor's coverage.
		/// </summary>
		public abstract DetectionFieldOfRegard GetFieldOfRegardInfo();

		public override void Unlatch()
		{
			base.Unlatch();
			// Passes this sensor's makers to the shared pool's ClearOutThisList once the component
			// is unlatched.
			DetectionThread.DetectionMakersPool.ClearOutThisList(OurDetections);
		}

		protected override int ConnectionType
		{
			get
			{
				return 5;
			}
		}

		protected virtual bool IsVisual
		{
			get
			{
				return false;
			}
		}

		protected virtual bool IsLaser
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Holds the makers this component registered. The same objects are also added to
		/// Node.DetectionMakers. Their count drives ConstructsDetected and the tooltip's target
		/// list.
		/// </summary>
		public List<DetectionMaker> OurDetections { get; private set; } = new List<DetectionMaker>();

		public virtual string ErrorStringFlowdown
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Origin for the enemy vectors, for DetectionMaker setup and for smoke sampling.
		/// DetectMunitions and CanSeeThisDirection use GameWorldPosition instead, so an override
		/// changes only the construct-detection path.
		/// </summary>
		public virtual Vector3 PositionOfSensor
		{
			get
			{
				return GameWorldPosition;
			}
		}

		/// <summary>
		/// Supplies OnOff, DetectionType and the error and period values read by the tooltip, the
		/// tech info and the weight properties.
		/// </summary>
		public DetectionParametersAndMaths ParametersAndMaths { get; set; } = new DetectionParametersAndMaths(0u);

		/// <summary>
		/// A factor of zero disables that kind of munition sensing. A nonzero factor scales the
		/// munition's own detection range in DetectMunitions.
		/// </summary>
		protected virtual float ActiveMunitionDetectionFactor
		{
			get
			{
				return 0f;
			}
		}

		protected virtual float PassiveMissileDetectionFactor
		{
			get
			{
				return 0f;
			}
		}

		protected virtual float ActiveTorpedoDetectionFactor
		{
			get
			{
				return 0f;
			}
		}

		protected virtual float PassiveTorpedoDetectionFactor
		{
			get
			{
				return 0f;
			}
		}

		/// <summary>
		/// Only the missile factors count here. The torpedo factors are checked separately by
		/// IsTorpedoDetector.
		/// </summary>
		protected bool IsMunitionsDetector
		{
			get
			{
				return ActiveMunitionDetectionFactor > 0f || PassiveMissileDetectionFactor > 0f;
			}
		}

		protected bool IsTorpedoDetector
		{
			get
			{
				return ActiveTorpedoDetectionFactor > 0f || PassiveTorpedoDetectionFactor > 0f;
			}
		}

		/// <summary>
		/// Collapses each specific DetectionType into a band. The band picks which transmission
		/// flag LineOfSightObstructed tests and whether DefenseStrength samples smoke. Any type not
		/// listed falls to Other.
		/// </summary>
		public GlobalDetectionType TypeOfDetection
		{
			get
			{
				switch (ParametersAndMaths.DetectionType)
				{
					case DetectionType.Active_Radar:
					case DetectionType.Passive_Radar:
					case DetectionType.Tracking_Radar:
						return GlobalDetectionType.Radar;
					case DetectionType.Retroreflection:
					case DetectionType.Tracking_Range_Finder:
					case DetectionType.Visual_Camera:
					case DetectionType.Tracking_Visual_Camera:
					case DetectionType.Coincidence_Rangefinder:
						return GlobalDetectionType.Visual;
					case DetectionType.Active_Sonar:
					case DetectionType.Passive_Sonar:
						return GlobalDetectionType.Sonar;
					case DetectionType.IR_Camera:
					case DetectionType.Tracking_IR_Camera:
						return GlobalDetectionType.IR;
					default:
						return GlobalDetectionType.Other;
				}
			}
		}

		/// <summary>
		/// A detector exactly at zero altitude is neither underwater nor above water, so
		/// DetectMunitions treats it as watching neither.
		/// </summary>
		public bool IsDetectorUnderwater()
		{
			return AltitudeAboveWaves < 0f;
		}

		public bool IsDetectorAbovewater()
		{
			return AltitudeAboveWaves > 0f;
		}

		public virtual bool CanSeeThisDirection(Vector3 directionToEnemyCom)
		{
			// Adds the offset to GameWorldPosition to form a world point. The offset need not be
			// normalised: DetectMunitions passes raw offsets, so the point tested is the
			// munition's actual position.
			return GetFieldOfRegardInfo().IsInFieldOfView(GameWorldPosition + directionToEnemyCom);
		}

		/// <summary>
		/// Visits every construct that is not destroyed, is not this construct and is hostile under
		/// AttackLogic.
		/// </summary>
		protected virtual void RunEachEnemyThroughTheDetectionCode(DetectionCheckRequirements requirements = DetectionCheckRequirements.None)
		{
			for (int i = 0; i < StaticConstructablesManager.constructables.Count; i++)
			{
				MainConstruct mainConstruct = StaticConstructablesManager.constructables[i];
				if (!mainConstruct.Destroyed && mainConstruct != MainConstruct && GAME_STATE.AttackLogic(GetTeam(), mainConstruct.GetTeam()))
				{
					Vector3 gcom = mainConstruct.PartPhysicsRestricted.TotalMassInterface.GCOM;
					Vector3 toEnemyCom = gcom - PositionOfSensor;
					float distanceToEnemyCom = toEnemyCom.magnitude;
					Vector3 directionToEnemyCom = toEnemyCom / distanceToEnemyCom;
					// A construct whose random child position is not Valid is skipped entirely,
					// even when requirements is None.
					IPositionReturn randomChildPositionGetter = mainConstruct.GetRandomChildPositionGetter();
					if (randomChildPositionGetter.Valid)
					{
						Vector3 toEnemyBlock = randomChildPositionGetter.Position - PositionOfSensor;
						float distanceToEnemyBlock = toEnemyBlock.magnitude;
						Vector3 directionToEnemyBlock = toEnemyBlock / distanceToEnemyBlock;
						RequirementsChecking(requirements, mainConstruct, PositionOfSensor, gcom, directionToEnemyCom, distanceToEnemyCom, directionToEnemyBlock, distanceToEnemyBlock);
					}
				}
			}
		}

		/// <summary>
		/// A sensor asks for power exactly when it is switched on.
		/// </summary>
		public virtual bool NeedsPower()
		{
			return ParametersAndMaths.OnOff;
		}

		/// <summary>
		/// Casts 200 units against this sensor's own construct only. It reports whether one of the
		/// construct's own blocks blocks the sensor's band. For the four named bands, the first hit
		/// block that does not transmit that band makes the result true. For Other, any hit at all
		/// counts.
		/// </summary>
		protected bool LineOfSightObstructed(Vector3 globalPosition, Vector3 direction)
		{
			// Created lazily and shared with RequirementsChecking. The caster is built around
			// _ourReturn, so both paths fill the same return object.
			if (_ourCaster == null)
			{
				_ourCaster = new GridCasting(_ourReturn);
			}
			_ourReturn.Setup(globalPosition, direction, 200f, 20);
			GridCastReturn gridCastReturn = _ourCaster.OneConstruct(MainConstruct);
			bool result = false;
			switch (TypeOfDetection)
			{
				case GlobalDetectionType.Visual:
					foreach (GridCastHit hit in gridCastReturn.SortedHits)
					{
						if (!hit.BlockHit.item.ExtraSettings.AllowsVisibleBandTransmission)
						{
							result = true;
							break;
						}
					}
					break;
				case GlobalDetectionType.IR:
					foreach (GridCastHit hit in gridCastReturn.SortedHits)
					{
						if (!hit.BlockHit.item.ExtraSettings.AllowsIrBandTransmission)
						{
							result = true;
							break;
						}
					}
					break;
				case GlobalDetectionType.Radar:
					foreach (GridCastHit hit in gridCastReturn.SortedHits)
					{
						if (!hit.BlockHit.item.ExtraSettings.AllowsRadarBandTransmission)
						{
							result = true;
							break;
						}
					}
					break;
				case GlobalDetectionType.Sonar:
					foreach (GridCastHit hit in gridCastReturn.SortedHits)
					{
						if (!hit.BlockHit.item.ExtraSettings.AllowsSonarBandTransmission)
						{
							result = true;
							break;
						}
					}
					break;
				default:
					if (gridCastReturn.HitSomething)
					{
						result = true;
					}
					break;
			}
			// Runs on every path after the switch, so the return is released before the result
			// goes back.
			gridCastReturn.FinishedWithForNow();
			return result;
		}

		/// <summary>
		/// Handles three requirement values. LineOfSightToARandomBlock and None are checked first,
		/// and any other value besides InFieldOfView does nothing.
		/// </summary>
		protected virtual void RequirementsChecking(DetectionCheckRequirements requirements, IMainConstructBlock C, Vector3 ourP, Vector3 enemyCom, Vector3 directionToEnemyCom, float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
		{
			if (requirements == DetectionCheckRequirements.LineOfSightToARandomBlock)
			{
				// The cast runs from the sensor to the chosen random block and is exactly as long
				// as the range to that block.
				_ourReturn.Setup(ourP, directionToEnemyBlock, rangeToEnemyBlock, 1);
				// _ourCaster is created lazily here as well as inside LineOfSightObstructed.
				if (_ourCaster == null)
				{
					_ourCaster = new GridCasting(_ourReturn);
				}
				_ourCaster.AllConstructs(StaticConstructablesManager.constructables, null);
				// Detection goes ahead only if the first block hit belongs to the target. If
				// another construct, including this one, is nearer along the ray, the target is
				// not run.
				if (_ourReturn.HitSomething && _ourReturn.FirstHit.BlockHit.GetConstructable() == C)
				{
					RunDetectionOnThisVehicle(C, directionToEnemyCom, rangeToEnemyCom, directionToEnemyBlock, rangeToEnemyBlock);
				}
				// Releases the shared return before the early return, as LineOfSightObstructed
				// also does.
				_ourReturn.FinishedWithForNow();
				return;
			}
			if (requirements == DetectionCheckRequirements.None)
			{
				RunDetectionOnThisVehicle(C, directionToEnemyCom, rangeToEnemyCom, directionToEnemyBlock, rangeToEnemyBlock);
				return;
			}
			// The field-of-view test uses the enemy's centre of mass, not the random block chosen
			// earlier.
			if (requirements == DetectionCheckRequirements.InFieldOfView && GetFieldOfRegardInfo().IsInFieldOfView(enemyCom))
			{
				RunDetectionOnThisVehicle(C, directionToEnemyCom, rangeToEnemyCom, directionToEnemyBlock, rangeToEnemyBlock);
			}
		}

		/// <summary>
		/// Lets subclasses turn a target and its detection chance into a pooled DetectionMaker. If
		/// the pool hands back a maker already in use, an error is logged but the maker is still
		/// set up and used.
		/// </summary>
		protected void RegisterTargetAsDetectable(IMainConstructBlock T, Pdet chance)
		{
			try
			{
				DetectionMaker detectionMaker = DetectionThread.DetectionMakersPool.Acquire();
				if (detectionMaker.InUse)
				{
					AdvLogger.LogError("Detection maker should not already be in use.", LogOptions.ConsoleFullReport);
				}
				// The defence strength is computed for this sensor's type at registration time and
				// passed into the maker.
				detectionMaker.Setup(MainConstruct, ParametersAndMaths, T, chance, PositionOfSensor, DefenseStrength(T));
				Node.DetectionMakers.Add(detectionMaker);
				OurDetections.Add(detectionMaker);
			}
			catch (NullReferenceException ex)
			{
				// A null reference here is logged at info level with the node's state rather than
				// rethrown, so a node torn down mid-call does not crash detection.
				AdvLogger.Log(LogPriority.Info, string.Format("Null ref caught- presumed to be because node was killed in another thread (Node : {0}) (Node.IsDeleted : {1})", Node, Node?.IsDeleted ?? true), ex, LogOptions.None);
			}
		}

		/// <summary>
		/// Active and tracking radar return the target's chaff error. Visual-band sensors return a
		/// smoke error measured along the line to a random block. Every other type, including
		/// passive radar, returns 0.
		/// </summary>
		protected virtual float DefenseStrength(IMainConstructBlock T)
		{
			DetectionType detectionType = ParametersAndMaths.DetectionType;
			if (detectionType == DetectionType.Active_Radar || detectionType == DetectionType.Tracking_Radar)
			{
				return T.ChaffRestricted.GetChaffError();
			}
			if (!(TypeOfDetection == GlobalDetectionType.Visual))
			{
				return 0f;
			}
			// The predicate accepts every block. When none is returned, the target's centre of
			// mass is used instead.
			Block randomBlock = T.AllBasicsRestricted.AliveAndDead.GetRandomBlock((Block _t) => true);
			Vector3 b = (randomBlock == null) ? T.PartPhysicsRestricted.TotalMassInterface.GCOM : randomBlock.GameWorldPosition;
			float fog = LaserDamageHelper.TotalSmokeBetweenPoints(PositionOfSensor, b, MainConstruct.GetTeam());
			return DetectionParametersAndMaths.SmokeError(fog);
		}

		/// <summary>
		/// Returns early when the sensor is not linked, or when neither the above-water missile
		/// role nor the underwater torpedo role applies at its current altitude.
		/// </summary>
		public void DetectMunitions()
		{
			if (!LinkedUp)
			{
				return;
			}
			// Only the first newly detected munition in a call queues a sound. Later ones are
			// still reported to the warning manager.
			bool warningQueued = false;
			bool watchesAboveWater = IsMunitionsDetector && IsDetectorAbovewater();
			bool watchesUnderwater = IsTorpedoDetector && IsDetectorUnderwater();
			if (!watchesAboveWater && !watchesUnderwater)
			{
				return;
			}
			Vector3 gameWorldPosition = GameWorldPosition;
			ObjectId team = GetTeam();
			MissileWarningManager mwm = MainConstruct.MWM;
			for (int i = 0; i < Objects.Instance.Missiles.Objects.Count; i++)
			{
				Missile missile = Objects.Instance.Missiles.Objects[i];
				if (!missile)
				{
					continue;
				}
				if (!mwm.BotherChecking(missile))
				{
					continue;
				}
				if (!GAME_STATE.AttackLogic(missile.Team, team))
				{
					continue;
				}
				Vector3 missilePosition = missile.SafePosition;
				float detectionRange = 0f;
				// Which factors apply depends on the munition's height and this sensor's factors,
				// not on the sensor's own altitude. A munition with y between 0 and 0.75 gets
				// neither branch, keeps range 0 and is skipped.
				if (missilePosition.y < 0f && IsTorpedoDetector)
				{
					// Worked example: passive range 1000 with factor 0.5 gives 500, and active
					// range 800 with factor 0.8 gives 640. The larger value, 640, is used.
					detectionRange = Mathf.Max(missile.PassiveDetectionRange * PassiveTorpedoDetectionFactor, missile.ActiveDetectionRange * ActiveTorpedoDetectionFactor);
				}
				else if (missilePosition.y > 0.75 && IsMunitionsDetector)
				{
					detectionRange = Mathf.Max(missile.PassiveDetectionRange * PassiveMissileDetectionFactor, missile.ActiveDetectionRange * ActiveMunitionDetectionFactor);
				}
				if (detectionRange == 0f)
				{
					continue;
				}
				Vector3 toMissile = missilePosition - gameWorldPosition;
				// Compares squared lengths so no square root is needed.
				if (toMissile.sqrMagnitude > detectionRange * detectionRange)
				{
					continue;
				}
				if (!CanSeeThisDirection(toMissile))
				{
					continue;
				}
				// MissileDetected is evaluated before the flag, so every munition that passes the
				// checks is reported to the manager, even after a warning has been queued.
				if (mwm.MissileDetected(missile) && !warningQueued)
				{
					warningQueued = true;
					// Only munitions below the surface reach here through the torpedo branch, so
					// those get the sonar warning.
					_callback.Enqueue((missilePosition.y <= 0f) ? WarningType.MissileDetectedWithSonar : WarningType.MissileDetected);
				}
			}
			// Shell scanning needs a positive active munition factor and a sensor above water.
			// Passive and torpedo factors play no part in it.
			if (ActiveMunitionDetectionFactor <= 0f || !IsDetectorAbovewater())
			{
				return;
			}
			CramProjectilePool cramPool = Pooler.GetPool<CramProjectilePool>();
			for (int j = 0; j < cramPool.PoolSize; j++)
			{
				PooledCramProjectile pooledCramProjectile = cramPool.PoolArray[j];
				// Shells with an ActiveDetectionRange under 5 are ignored. Unlike missiles, the
				// range used is the shell's own, unscaled by any factor.
				if (pooledCramProjectile.IsActive && !(pooledCramProjectile.ActiveDetectionRange < 5f))
				{
					if (!mwm.BotherChecking(pooledCramProjectile))
					{
						continue;
					}
					if (!GAME_STATE.AttackLogic(pooledCramProjectile.Team, team))
					{
						continue;
					}
					Vector3 shellPosition = pooledCramProjectile.SafePosition;
					// Shells deeper than 10 units below the surface are skipped.
					if (shellPosition.y < -10f)
					{
						continue;
					}
					Vector3 toShell = shellPosition - gameWorldPosition;
					if (toShell.sqrMagnitude > pooledCramProjectile.ActiveDetectionRange * pooledCramProjectile.ActiveDetectionRange)
					{
						continue;
					}
					if (!CanSeeThisDirection(toShell))
					{
						continue;
					}
					if (mwm.MissileDetected(pooledCramProjectile) && !warningQueued)
					{
						warningQueued = true;
						_callback.Enqueue(WarningType.ShellDetected);
					}
				}
			}
			// Advanced projectiles go through the same filters as the shells above and raise the
			// same ShellDetected warning.
			AdvProjectilePool advProjectilePool = Pooler.GetPool<AdvProjectilePool>();
			for (int k = 0; k < advProjectilePool.PoolSize; k++)
			{
				AdvPooledProjectile advPooledProjectile = advProjectilePool.PoolArray[k];
				if (advPooledProjectile.IsActive && !(advPooledProjectile.ActiveDetectionRange < 5f))
				{
					if (!mwm.BotherChecking(advPooledProjectile))
					{
						continue;
					}
					if (!GAME_STATE.AttackLogic(advPooledProjectile.Team, team))
					{
						continue;
					}
					Vector3 projectilePosition = advPooledProjectile.SafePosition;
					if (projectilePosition.y < -10f)
					{
						continue;
					}
					Vector3 toProjectile = projectilePosition - gameWorldPosition;
					if (toProjectile.sqrMagnitude > advPooledProjectile.ActiveDetectionRange * advPooledProjectile.ActiveDetectionRange)
					{
						continue;
					}
					if (!CanSeeThisDirection(toProjectile))
					{
						continue;
					}
					if (mwm.MissileDetected(advPooledProjectile) && !warningQueued)
					{
						warningQueued = true;
						_callback.Enqueue(WarningType.ShellDetected);
					}
				}
			}
		}

		public override void PrepForDelete()
		{
			base.PrepForDelete();
			// Empties the list only; unlike Unlatch, it does not hand the makers to the pool.
			OurDetections.Clear();
		}

		/// <summary>
		/// Fires the construct's projectile-warning event for every type. It then maps the warning
		/// to a settings toggle and a sound key. Unmapped types return after the event has fired.
		/// </summary>
		public void SoundWarning(WarningType warningType)
		{
			MainConstruct.EventsRestricted.ProjectileWarning.Happened(1f);
			WarningSoundToggles toggle;
			string soundName;
			switch (warningType)
			{
				case WarningType.MissileSonarPingReceived:
					toggle = WarningSoundToggles.SonarPing;
					soundName = "#missilesonarping";
					break;
				case WarningType.MissileRadarPingReceived:
					toggle = WarningSoundToggles.RadarPing;
					soundName = "#missileradarping";
					break;
				case WarningType.MissileDetectedWithSonar:
					toggle = WarningSoundToggles.TorpedoHeard;
					soundName = "#missilewarningsonar";
					break;
				case WarningType.MissileDetected:
					toggle = WarningSoundToggles.MissileSeen;
					soundName = "#missilewarning";
					break;
				case WarningType.ShellDetected:
					toggle = WarningSoundToggles.ShellSeen;
					soundName = "#shellwarning";
					break;
				default:
					return;
			}
			// The sound plays only if the construct's warning-sound settings enable this toggle
			// and a request is found. The construct's warning regulator is attached to the request
			// before playback.
			if (!MainConstruct.SettingsRestricted.WarningSounds.CheckFlag(toggle))
			{
				return;
			}
			SoundRequest request = new SoundFinder().GetRequest(GameWorldPosition, soundName);
			if (request != null)
			{
				request.Regulator = MainConstruct.WarningEventRegulator;
				Pooler.GetPool<AdvSoundManager>().PlaySound(request);
			}
		}

		/// <summary>
		/// Hook for subclasses. In this base it does nothing, so construct detection has no effect
		/// unless a subclass overrides it.
		/// </summary>
		protected virtual void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 directionToEnemyCom, float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
		{
		}

		/// <summary>
		/// Checks in order: a missing node, then the switch being off, then any subclass-specific
		/// message.
		/// </summary>
		public string ErrorString
		{
			get
			{
				if (Node == null)
				{
					return _locFile.Get("Error_NoMainframeConnection", "No mainframe connection", true);
				}
				if (!ParametersAndMaths.OnOff)
				{
					return _locFile.Get("Error_NotTurned", "Not turned on", true);
				}
				return ErrorStringFlowdown;
			}
		}
		public ToolTip GetToolTip()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(_locFile.Get("Tip_InstrumentStandardErrors", "<b>Instrument standard errors</b>", true)).AppendLine().AppendLine();
			stringBuilder.Append(_locFile.Format("Tip_AngularError", "The angular error in the bearing to the target is {0}{1}", ParametersAndMaths.BasicBearingError, "°")).AppendLine().AppendLine();
			stringBuilder.Append(_locFile.Format("Tip_RangeErrorIs", "Range error is {0}%", ParametersAndMaths.RangeErrorFraction * 100f)).AppendLine().AppendLine();
			// Rate is the inverse of the period, rounded. Example: a period of 0.25 gives 4
			// detections per second.
			stringBuilder.Append(_locFile.Format("Tip_DetectionTimesPer", "Creates a detection {0} times per second", Mathf.Round(1f / ParametersAndMaths.BasicDetectionPeriod))).AppendLine().AppendLine();
			stringBuilder.Append(_locFile.Format("Tip_RelativeDetectionRange", "Instrument has a relative detection range of {0} in comparison to other similar sensors", ParametersAndMaths.InstrumentProbabilityFactor));
			return new ToolTip(stringBuilder.ToString(), 200f)
			{
				TipWidth = new ScaledSizing(300f, Dimension.Width)
			};
		}

		/// <summary>
		/// Reports 0 while unlinked, even if OurDetections still holds makers.
		/// </summary>
		public int ConstructsDetected
		{
			get
			{
				if (!LinkedUp)
				{
					return 0;
				}
				return OurDetections.Count;
			}
		}
		/// <summary>
		/// Inverse-square weighting. Example: RangeErrorFraction 0.1 gives 1 / (0.01 × 1000) = 0.1.
		/// A zero fraction divides by zero.
		/// </summary>
		public float BaseRangeWeight
		{
			get
			{
				return 1f / (Mathf.Pow(ParametersAndMaths.RangeErrorFraction, 2f) * 1000f);
			}
		}
		/// <summary>
		/// Example: a bearing error of 2 gives 1/4 = 0.25.
		/// </summary>
		public float BaseBearingWeight
		{
			get
			{
				return 1f / Mathf.Pow(ParametersAndMaths.BasicBearingError, 2f);
			}
		}

		public override void Secondary(Transform T)
		{
			if (!LinkedUp)
			{
				return;
			}
			// The tracking UI opens only when the sensor is linked to a node.
			new TargetTrackingUi(this, MainConstruct).ActivateGui(GuiActivateType.FullyActivated);
		}

		public override string GetConnectionInstructions()
		{
			return _locFile.Get("Return_Connect", "Connect to connection point on a detection component, a wireless receiver or a connector that connects to a mainframe or directly to a mainframe.", true);
		}

		public override void FeelerFlowDown(AiFeeler feeler)
		{
			base.FeelerFlowDown(feeler);
			// Registers this sensor with the node reached by the feeler, after the base class has
			// handled the feeler.
			Node.AddDetectionComponent(this);
		}

		public bool IsActive
		{
			get
			{
				return LinkedUp && ParametersAndMaths.OnOff;
			}
		}

		public override void ComponentStart()
		{
			base.ComponentStart();
			// DetectMunitions enqueues into this callback, so ComponentStart must run before any
			// munition scan.
			_callback = new SoundCallback(this);
		}

		public override void CheckStatus(IStatusUpdate updater)
		{
			base.CheckStatus(updater);
			if (!ParametersAndMaths.OnOff)
			{
				updater.FlagError(this, _locFile.Get("Error_Turned", "Turned off", true));
			}
		}

		/// <summary>
		/// Sensors with any munition or torpedo factor join one static MunitionDetectionJob,
		/// created on first use. All sensors join the construct's DetectionComponents registry when
		/// they become available to the construct and leave it when lost.
		/// </summary>
		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			if (change.IsAvailableToConstruct)
			{
				if (IsMunitionsDetector || IsTorpedoDetector)
				{
					if (Job == null)
					{
						Job = new MunitionDetectionJob(GameEvents.Pool, 2);
					}
					Job.Add(this);
				}
				MainConstruct.iBlockTypeStorage.DetectionComponents.Add(this);
				return;
			}
			if (change.IsLostToConstructOrConstructLost)
			{
				if (IsMunitionsDetector || IsTorpedoDetector)
				{
					Job.Remove(this);
				}
				MainConstruct.iBlockTypeStorage.DetectionComponents.Remove(this);
			}
		}

		/// <summary>
		/// Reads this class's entry after the base data. With at least three elements, the first
		/// two floats are skipped and the third value sets OnOff. With fewer than three, OnOff is
		/// left unchanged.
		/// </summary>
		public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
		{
			base.SetExtraInfo(v);
			v.FindDelimiterAndSpoolToIt(DelimiterType.ExtraInfoEntry);
			int elementCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.ExtraInfoEntry);
			if (elementCount >= 3)
			{
				v.GetNextFloat();
				v.GetNextFloat();
				ParametersAndMaths.OnOff.Us = v.GetNextBool();
			}
		}

		public override BlockTechInfo GetTechInfo()
		{
			BlockTechInfo techInfo = base.GetTechInfo();
			techInfo.AddStatement(_locFile.Format("TechInfo_AngularError", "The angular error in the bearing to the target is {0}{1}", ParametersAndMaths.BasicBearingError, "°"));
			techInfo.AddStatement(_locFile.Format("TechInfo_RangeErrorIs", "Range error is {0}%", ParametersAndMaths.RangeErrorFraction * 100f));
			techInfo.AddStatement(_locFile.Format("TechInfo_DetectionTimesPer", "Creates a detection {0} times per second", Mathf.Round(1f / ParametersAndMaths.BasicDetectionPeriod)));
			techInfo.AddStatement(_locFile.Format("TechInfo_GeneralProcessingPower", "Requires {0} units of general processing power", ParametersAndMaths.ProcessingRequired));
			techInfo.AddStatement(_locFile.Format("TechInfo_RelativeDetectionRange", "Instrument has a relative detection range of {0} in comparison to other similar sensors", ParametersAndMaths.InstrumentProbabilityFactor));
			// Each munition role is listed only when its factor is positive, shown as a rounded
			// percentage. Example: 0.35 shows as 35.
			if (ActiveMunitionDetectionFactor > 0f)
			{
				techInfo.AddStatement(_locFile.Format("TechInfo_ActiveMunitionDetector", "Can detect missiles and shells with a range factor of {0}%", Mathf.Round(100f * ActiveMunitionDetectionFactor)));
			}
			if (PassiveMissileDetectionFactor > 0f)
			{
				techInfo.AddStatement(_locFile.Format("TechInfo_PassiveMissileDetector", "Can detect missile propulsion with a range factor of {0}%", Mathf.Round(100f * PassiveMissileDetectionFactor)));
			}
			if (ActiveTorpedoDetectionFactor > 0f)
			{
				techInfo.AddStatement(_locFile.Format("TechInfo_ActiveTorpedoDetector", "Can detect torpedoes and underwater mines with a range factor of {0}%", Mathf.Round(100f * ActiveTorpedoDetectionFactor)));
			}
			if (PassiveTorpedoDetectionFactor > 0f)
			{
				techInfo.AddStatement(_locFile.Format("TechInfo_PassiveTorpedoDetector", "Can detect torpedo propulsion and active sonar seekers with a range factor of {0}%", Mathf.Round(100f * PassiveTorpedoDetectionFactor)));
			}
			// IR-band sensors advertise hot-block aimpoints. The listed visual, radar and active
			// sonar types advertise cluster aimpoints instead, and any other type advertises
			// neither.
			if (TypeOfDetection == GlobalDetectionType.IR)
			{
				techInfo.AddStatement(_locFile.Get("TechInfo_AimpointHotBlocks", "Enables the Hot Blocks aimpoint type.", true));
			}
			else if (ParametersAndMaths.DetectionType == DetectionType.Coincidence_Rangefinder || ParametersAndMaths.DetectionType == DetectionType.Visual_Camera || ParametersAndMaths.DetectionType == DetectionType.Tracking_Visual_Camera || ParametersAndMaths.DetectionType == DetectionType.Active_Radar || ParametersAndMaths.DetectionType == DetectionType.Tracking_Radar || ParametersAndMaths.DetectionType == DetectionType.Active_Sonar)
			{
				techInfo.AddStatement(_locFile.Get("TechInfo_AimpointCluster", "Enables the block cluster aimpoint type.", true));
			}
			return techInfo;
		}

		protected override void AppendToolTip(ProTip tip)
		{
			AppendCommonLines(tip, 500, true, false);
			if (ParametersAndMaths.OnOff)
			{
				tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CurrentlyActive", "Currently <<Active>>", true)), Position.EndOfLastLine);
			}
			else
			{
				tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CurrentlyDisabled", "Currently <!Disabled!>", true)), Position.EndOfLastLine);
			}
			ProTipSegment_LinesOfText linesOfText = new ProTipSegment_LinesOfText(500);
			linesOfText.AddExtraLine(_locFile.Get("Tip_Targets", "<<Targets>>", true));
			// The count includes every maker, but the lines below skip makers whose target is
			// destroyed, so the count can exceed the number of lines listed.
			linesOfText.AddExtraLine(_locFile.Format("Tip_CurrentlyTrackingTargets", "Currently tracking {0} targets", OurDetections.Count));
			foreach (DetectionMaker detectionMaker in OurDetections)
			{
				if (!detectionMaker.Them.Destroyed)
				{
					linesOfText.AddExtraLine(_locFile.Format("Tip_DetectionChance", "Tracking {0} with a detection chance of {1}", detectionMaker.Them.GetForce().Name, detectionMaker.ProbabilityOfDetection));
				}
			}
			tip.Add(linesOfText, Position.EndOfLastLine);
			if (LinkedUp)
			{
				// The reduced-rate bar appears only when the node reports less than the full
				// processing fraction. Example: 0.6 shows as 60%.
				float processingFractionAvailable = Node.GetProcessingFractionAvailable();
				if (processingFractionAvailable < 1f)
				{
					tip.Add(new ProTipSegment_BarWithTextOnIt(500, _locFile.Format("Tip_DetectionRateReduced", "<b>Mainframe does not have enough processing power so detection rate reduced to {0}%</b>", processingFractionAvailable * 100f), processingFractionAvailable, true), Position.EndOfLastLine);
				}
			}
		}

		/// <summary>
		/// Shared by every detection component. It is created once in StateChanged with
		/// GameEvents.Pool and 2.
		/// </summary>
		private static MunitionDetectionJob Job;

		/// <summary>
		/// Loaded once in the static constructor and used for every localised string in this class.
		/// </summary>
		public static ILocFile _locFile;

		private SeltaVel.GridCasts.GridCasting _ourCaster;

		private SoundCallback _callback;

		/// <summary>
		/// Single return object reused by both cast paths and released after each use.
		/// </summary>
		private GridCastReturn _ourReturn = new GridCastReturn();

		static AiDetectionComponent()
		{
			_locFile = Loc.GetFile("Detection_Component");
		}

		/// <summary>
		/// Carries a queued WarningType back to its component. DetectMunitions enqueues the warning
		/// instead of playing it directly, and ApplyTo then calls SoundWarning.
		/// </summary>
		public class SoundCallback : Core.Threading.Callbacks.CallbackWithObject<AiDetectionComponent, WarningType>
		{
			public SoundCallback(AiDetectionComponent obj) : base(obj)
			{
			}

			protected override void ApplyTo(AiDetectionComponent obj, WarningType toApply)
			{
				obj.SoundWarning(toApply);
			}
		}
	}
}
