/*
 * Base for missile seekers that score every visible target's signal and pass an aim point to the
 * missile's target manager. Run caches the missile position and calls FindTarget, which checks the
 * water rule and drops a dead or misplaced current target via CheckTarget. It then either rechecks
 * the current target or scans all potential targets through GetSignalData, and hands the winner to
 * ChangeTarget. ChangeTarget picks an aim point through FindAimPoint and its search helpers, each
 * ending in SendTargetToMissile. The cached position, forward, team and IFF fields are set in
 * FindTarget and read by GetSignalData, the alert methods and the validity lambdas. Subclasses
 * supply the detection type, angle limits, water rule, aim point strategy and alerts.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
	public abstract class MissileUniversalSeeker : MissileComponent, ISeeker
	{
		/// <summary>
		/// Shared by every seeker instance; supplies the localised target labels shown for aim
		/// points.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Missile_UniversalSeeker");

		/// <summary>
		/// Copied from the missile on each FindTarget pass that gets past the laser check, and used
		/// by GetSignalData to tell friend from foe.
		/// </summary>
		protected Core.Id.ObjectId _team = Core.Id.ObjectId.NoLinkage;

		/// <summary>
		/// Stays zero until the first FindTarget pass that gets past the laser check; GetSignalData
		/// measures target angles from it.
		/// </summary>
		protected UnityEngine.Vector3 _myForward = UnityEngine.Vector3.zero;

		protected UnityEngine.Vector3 _myPosition = UnityEngine.Vector3.zero;

		/// <summary>
		/// Null means no lock; CheckTarget clears it when the target or its aim point stops being
		/// usable.
		/// </summary>
		protected SeekerTarget _currentTarget;

		/// <summary>
		/// Stamped on every successful acquisition; FindTarget wipes the missile's target only once
		/// the time since this exceeds MaintainLockTime, so a short signal loss keeps the old
		/// target.
		/// </summary>
		protected SeltaVel.Core.Widgets.GameTime _lastHadTarget = new SeltaVel.Core.Widgets.GameTime();

		protected bool _hasIFF;

		/// <summary>
		/// Counts rechecks of the current target; each time its value before increment is a
		/// multiple of 5, a full scan runs instead.
		/// </summary>
		protected int _searchAllCounter;

		/// <summary>
		/// Upper cone limit in GetSignalData, and also the divisor in GetAngleModifier.
		/// </summary>
		public abstract float MaximumAngleOffNose { get; }

		/// <summary>
		/// GetSignalData raises angles to at least 0.1 before comparing with this, so the default
		/// of 0 excludes nothing.
		/// </summary>
		public virtual float MinimumAngleOffNose
		{
			get
			{
				return 0f;
			}
		}

		/// <summary>
		/// Set once per seeker and passed to the radar aim points built in FindRadarTarget.
		/// </summary>
		public UnityEngine.Vector3 ErrorSeed { get; }

		public virtual float MinDecoyStrengthMultiplier
		{
			get
			{
				return 0.1f;
			}
		}

		public virtual float MaxDecoyStrengthMultiplier
		{
			get
			{
				return 1f;
			}
		}

		/// <summary>
		/// GetSignalData rejects signals whose strength after falloff is below this, and FindTarget
		/// also requires the raw R50 strength to exceed it.
		/// </summary>
		public virtual float BaseSignalStrengthThreshold
		{
			get
			{
				return 100f;
			}
		}

		/// <summary>
		/// When true and the missile is laser damaged, FindTarget stops after CheckTarget, and the
		/// validity function reports the target as invalid.
		/// </summary>
		protected abstract bool AffectedByLaser { get; }

		public virtual enumSignalType SignalType
		{
			get
			{
				return enumSignalType.Heat;
			}
		}

		/// <summary>
		/// True makes ChangeTarget pick a fresh aim point every time the same target wins; false
		/// keeps the stored one.
		/// </summary>
		protected abstract bool NewAimPointEachIteration { get; }

		protected abstract float MaintainLockTime { get; }

		protected abstract WaterFunctionalityRequirement WaterFunctionality { get; }

		/// <summary>
		/// Chooses which aim point helper FindAimPoint calls for constructs.
		/// </summary>
		protected abstract MissileSeekerAimPointSearchType AimPointSearchType { get; }

		protected MissileUniversalSeeker(MissileSize size, UIParameterBag bag)
			: base(size, bag)
		{
			ErrorSeed = MissileGuidance.GetErrorSeed();
		}

		/// <summary>
		/// The position must be cached first, because GetSignalData and the alert methods read
		/// _myPosition.
		/// </summary>
		public virtual void Run()
		{
			_myPosition = base.Position;
			FindTarget();
		}

		protected virtual void FindTarget()
		{
			// Wrong side of the water for this seeker: drop the lock and search nothing.
			if (WaterFunctionality == WaterFunctionalityRequirement.Below && !Missile.IsUnderWater(IndexInMissile))
			{
				WipeTarget();
				return;
			}
			if (WaterFunctionality == WaterFunctionalityRequirement.Above && Missile.IsUnderWater(IndexInMissile))
			{
				WipeTarget();
				return;
			}
			// Runs before the laser check, so a destroyed target is dropped even while the seeker
			// is blinded.
			CheckTarget();
			// Returns without wiping, so the missile keeps its current target while the laser
			// damage lasts.
			if (AffectedByLaser && Missile.IsLaserDamaged())
			{
				return;
			}
			_myForward = Missile.SafeForward;
			_team = Missile.Team;
			_hasIFF = Missile.HasIFF;
			SignalData signal;
			SignalData bestSignal = SignalData.InvalidSignal;
			I_Targetable iT = null;
			I_Targetable candidate = null;
			// Counter values 1 to 4 recheck only the current target; value 0, then 5, 10 and so
			// on, fall through to a full scan. The current target is kept only if its score has
			// not dropped below the stored score.
			if (_currentTarget != null && _searchAllCounter++ % 5 != 0)
			{
				signal = GetSignalData(_currentTarget.Target);
				if (signal.Score >= _currentTarget.Score && signal.SignalStrength > BaseSignalStrengthThreshold)
				{
					iT = _currentTarget.Target;
					bestSignal = signal;
				}
			}
			// Strict comparison against a best score starting at 0 means zero-score candidates,
			// such as those outside the cone, never win, and ties keep the earlier candidate.
			if (iT == null)
			{
				List<I_Targetable> potentialTargets = Missile.TargetManager.GetPotentialTargets();
				for (int i = 0; i < potentialTargets.Count; i++)
				{
					candidate = potentialTargets[i];
					signal = GetSignalData(candidate);
					if (signal.Score > bestSignal.Score && signal.SignalStrength > BaseSignalStrengthThreshold)
					{
						iT = candidate;
						bestSignal = signal;
					}
				}
			}
			if (iT != null)
			{
				// The timestamp is taken before ChangeTarget so the lock timer restarts on every
				// success.
				_lastHadTarget.Now();
				ChangeTarget(iT, bestSignal);
				AlertIfApplicable(iT);
			}
			else if (_lastHadTarget.Since > MaintainLockTime)
			{
				// Reached only after no target was found for longer than MaintainLockTime.
				WipeTarget();
			}
		}

		/// <summary>
		/// Only a target this seeker supplied is replaced, so targets set at another priority are
		/// left alone.
		/// </summary>
		protected virtual void WipeTarget()
		{
			if (Missile.TargetManager.Target.Priority == MissileTargetPriority.SeekerProvided)
			{
				Missile.TargetManager.SetDefaultTarget(_locFile.Get("Target_TargetWiped", "Target wiped- aiming straight ahead"), MissileTargetPriority.PriorityManoeuvre, MissileTargetPriorityUse.ApplyRegardless);
			}
		}

		/// <summary>
		/// For the same target, the stored score is updated and becomes the bar the next recheck in
		/// FindTarget must meet.
		/// </summary>
		protected virtual void ChangeTarget(I_Targetable newTarget, SignalData signal)
		{
			if (_currentTarget != null && _currentTarget.Target == newTarget)
			{
				_currentTarget.Score = signal.Score;
				if (NewAimPointEachIteration)
				{
					FindAimPoint(newTarget, signal.SignalStrength);
				}
				else if (Missile.TargetManager.Target.Priority != MissileTargetPriority.SeekerProvided && _currentTarget.AimPoint != null && _currentTarget.AimPoint.Valid)
				{
					// The manager's target was displaced by another priority, so the still-valid
					// stored aim point is sent again.
					SendTargetToMissile(_currentTarget.AimPoint, _locFile.Format("Target_AimPointOn", "aim point on {0}", _currentTarget.Target.GetName()));
				}
			}
			else
			{
				// A new target starts with no aim point; if FindAimPoint sends none, CheckTarget
				// drops it on the next pass.
				_currentTarget = new SeekerTarget(newTarget, signal.Score);
				FindAimPoint(newTarget, signal.SignalStrength);
			}
		}

		/// <summary>
		/// Clears the current target if it no longer exists, has no aim point or an invalid one, or
		/// its aim point is on the wrong side of height zero for the water rule.
		/// </summary>
		protected virtual void CheckTarget()
		{
			if (_currentTarget != null)
			{
				if (_currentTarget.Target == null || !_currentTarget.Target.Exists)
				{
					_currentTarget = null;
				}
				else if (_currentTarget.AimPoint == null)
				{
					_currentTarget = null;
				}
				else if (!_currentTarget.AimPoint.Valid)
				{
					_currentTarget = null;
				}
				else if (WaterFunctionality == WaterFunctionalityRequirement.Above && _currentTarget.AimPoint.Position.y < 0f)
				{
					_currentTarget = null;
				}
				else if (WaterFunctionality == WaterFunctionalityRequirement.Below && _currentTarget.AimPoint.Position.y > 0f)
				{
					_currentTarget = null;
				}
			}
		}

		protected abstract void AlertIfApplicable(I_Targetable iT);

		/// <summary>
		/// For constructs only, each AI node's first passive radar component above height zero that
		/// can see the missile reports it through MissileDetected, and sounds a warning if that
		/// returns true. The break ends the search in that node after the first component that sees
		/// the missile.
		/// </summary>
		protected void AlertPassiveRadar(I_Targetable TO)
		{
			if (TO.GetTargetableType() != enumTargetableType.Constructable)
			{
				return;
			}
			MainConstruct mainConstruct = (MainConstruct)TO;
			foreach (AiNode node in mainConstruct.NodeSetsRestricted.AiNodes.Nodes)
			{
				foreach (IDetectionComponent detectionComponent in node.DetectionComponents)
				{
					if (detectionComponent.ParametersAndMaths.DetectionType == DetectionType.Passive_Radar && ((IBlock)detectionComponent).GameWorldPosition.y > 0f)
					{
						Vector3 dir = _myPosition - ((IBlock)detectionComponent).GameWorldPosition;
						if (detectionComponent.CanSeeThisDirection(dir))
						{
							if (mainConstruct.MWM.MissileDetected(Missile))
							{
								detectionComponent.SoundWarning(WarningType.MissileRadarPingReceived);
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sonar counterpart of AlertPassiveRadar: only passive sonar components below height zero
		/// are checked, and the first one in each node that can see the missile ends that node's
		/// search.
		/// </summary>
		protected void AlertPassiveSonar(I_Targetable iT)
		{
			if (iT.GetTargetableType() != enumTargetableType.Constructable)
			{
				return;
			}
			MainConstruct mainConstruct = (MainConstruct)iT;
			foreach (AiNode node in mainConstruct.NodeSetsRestricted.AiNodes.Nodes)
			{
				int i = 0;
				while (i < node.DetectionComponents.Count)
				{
					IDetectionComponent detectionComponent = node.DetectionComponents[i];
					if (detectionComponent.ParametersAndMaths.DetectionType != DetectionType.Passive_Sonar || ((IBlock)detectionComponent).GameWorldPosition.y >= 0f)
					{
						i++;
						continue;
					}
					Vector3 dir = _myPosition - ((IBlock)detectionComponent).GameWorldPosition;
					if (detectionComponent.CanSeeThisDirection(dir))
					{
						if (mainConstruct.MWM.MissileDetected(Missile))
						{
							detectionComponent.SoundWarning(WarningType.MissileSonarPingReceived);
						}
						break;
					}
					i++;
				}
			}
		}

		/// <summary>
		/// Example: R50 300 at range 2000 gives 300 × 1/3 = 100, which passes the threshold of 100.
		/// At 10 degrees with a 30 degree cone, the modifier is 1/(1 + 9 × 10/30) = 0.25, so the
		/// score is 25.
		/// </summary>
		protected virtual SignalData GetSignalData(I_Targetable iT)
		{
			if (!iT.Exists)
			{
				return SignalData.InvalidSignal;
			}
			float score;
			// Without IFF, friendly targets are still scored like any other.
			bool isFriendly = !GAME_STATE.AttackLogic(_team, iT.GetTeam());
			if (_hasIFF && isFriendly)
			{
				return SignalData.InvalidSignal;
			}
			Vector3 centreOfMass = iT.CentreOfMass;
			Vector3 toTarget = centreOfMass - _myPosition;
			float range = toTarget.magnitude;
			Vector3 dirNorm = toTarget / range;
			float angle = Vector3.Angle(_myForward, dirNorm);
			Pdet pdet = UseDetectionType(iT, dirNorm, range);
			float strengthAtRange = pdet.R50 * GetFalloffAtRange(range);
			// Decoy signals are scaled by the missile's per-serial signal processor strength
			// before the threshold check.
			MissileDecoySignals missileDecoySignals = iT as MissileDecoySignals;
			if (missileDecoySignals != null)
			{
				strengthAtRange *= Missile.SignalProcessorStrengths[missileDecoySignals.Serial];
			}
			if (strengthAtRange < BaseSignalStrengthThreshold)
			{
				return SignalData.InvalidSignal;
			}
			// Within 100 of a non-friendly target whose bounds contain the missile, the angle is
			// forced small, so a target the missile is inside is not rejected for being off the
			// nose.
			if (range < 100f && angle > 10f && !isFriendly && iT.InBoundsGlobal(_myPosition))
			{
				angle = 0.1f;
			}
			// Vector3.Angle gives degrees; a dead-ahead target is scored as if it were at 0.1
			// degrees.
			angle = Mathf.Max(angle, 0.1f);
			// Outside the cone, the signal keeps its strength but scores 0, so it cannot win
			// FindTarget's scan.
			if (angle > MaximumAngleOffNose || angle < MinimumAngleOffNose)
			{
				score = 0f;
			}
			else
			{
				score = strengthAtRange * GetAngleModifier(angle);
			}
			return new SignalData(pdet.R50, strengthAtRange, score);
		}

		protected abstract Pdet UseDetectionType(I_Targetable iT, Vector3 dirNorm, float range);

		protected virtual Pdet PdetIr(I_Targetable iT, Vector3 dirNorm, float range)
		{
			Pdet pdet = iT.AssessIrBand(dirNorm, range, 1f);
			return pdet;
		}

		/// <summary>
		/// Uses whichever of active and passive radar has the higher R50; ties go to passive.
		/// </summary>
		protected virtual Pdet PdetRadar(I_Targetable iT, Vector3 dirNorm, float range)
		{
			Pdet active = iT.AssessActiveRadar(dirNorm, range, 1f);
			Pdet passive = iT.AssessPassiveRadar(dirNorm, range, 1f);
			return (!(active.R50 > passive.R50)) ? passive : active;
		}

		protected virtual Pdet PdetSonar(I_Targetable iT, Vector3 dirNorm, float range)
		{
			Pdet active = iT.AssessActiveSonar(dirNorm, range, 1f);
			Pdet passive = iT.AssessPassiveSonar(dirNorm, range, 1f);
			return (!(active.R50 > passive.R50)) ? passive : active;
		}

		/// <summary>
		/// Targets that are not constructs, such as flares, use their random child position getter,
		/// labelled by type name; if that getter is invalid, nothing is sent.
		/// </summary>
		public virtual void FindAimPoint(I_Targetable iT, float signalStrength)
		{
			if (iT.GetTargetableType() == enumTargetableType.Constructable)
			{
				MainConstruct mainConstruct = (MainConstruct)iT;
				if (AimPointSearchType == MissileSeekerAimPointSearchType.Sonar)
				{
					FindSonarTarget(mainConstruct, signalStrength);
				}
				else if (AimPointSearchType == MissileSeekerAimPointSearchType.Radar)
				{
					FindRadarTarget(mainConstruct, signalStrength);
				}
				else if (AimPointSearchType == MissileSeekerAimPointSearchType.HotAndCamera || AimPointSearchType == MissileSeekerAimPointSearchType.Hot)
				{
					FindTargetBlock(mainConstruct);
				}
				else
				{
					FindTargetBlockRandom(mainConstruct);
				}
			}
			else
			{
				IPositionReturn randomChildPositionGetter = iT.GetRandomChildPositionGetter();
				if (randomChildPositionGetter.Valid)
				{
					SendTargetToMissile(randomChildPositionGetter, iT.GetTargetableType().ToString());
				}
			}
		}

		/// <summary>
		/// Each alive decoy whose draw chance beats the current best and passes a random roll
		/// competes, and the highest chance wins. Otherwise up to 10 random alive blocks are tried
		/// for one above height zero, then any block, alive or dead. Example: chances 0.6 and 0.3
		/// with a roll of 0.5 for the first pick the first; the second is never rolled because 0.3
		/// is not above 0.6.
		/// </summary>
		protected virtual void FindRadarTarget(MainConstruct C, float signalStrength)
		{
			Block block = null;
			float bestDrawChance = 0f;
			// The chaff error is read once for the label, and the same function is passed to the
			// aim point.
			Func<float> validationFunction = () => C.ChaffRestricted.GetChaffError();
			float chaffError = validationFunction();
			foreach (RadarDecoy decoy in C.iBlockTypeStorage.RadarDecoyStore.Blocks)
			{
				float drawChance = decoy.DrawChance(signalStrength);
				if (drawChance > bestDrawChance && decoy.IsAlive && drawChance >= Aux.Rnd.NextFloat(0f, 1f))
				{
					block = decoy;
					bestDrawChance = drawChance;
				}
			}
			if (block != null)
			{
				SendTargetToMissile(new PositionReturnBlock(block, PositionReturnBlockValidRequirement.Existance, ErrorSeed, validationFunction), (chaffError > 0f) ? _locFile.Format("Target_ComponentOfName_chaff", "{0} of {1} (chaff error: {2})", block.Name, C.GetName(), Rounding.R1(chaffError)) : _locFile.Format("Target_ComponentOfName", "{0} of {1}", block.Name, C.GetName()));
				return;
			}
			for (int i = 0; i < 10; i++)
			{
				Block randomBlock = C.AllBasicsRestricted.AliveAndDead.GetRandomBlock((Block t) => t.IsAlive);
				if (randomBlock != null && randomBlock.GameWorldPosition.y > 0f)
				{
					block = randomBlock;
					break;
				}
			}
			if (block == null)
			{
				block = C.AllBasicsRestricted.AliveAndDead.GetRandomBlock((Block t) => true);
			}
			if (block != null)
			{
				SendTargetToMissile(new PositionReturnBlock(block, PositionReturnBlockValidRequirement.Existance, ErrorSeed, validationFunction), (chaffError > 0f) ? _locFile.Format("Target_ComponentOfName_chaff", "{0} of {1} (chaff error: {2})", block.Name, C.GetName(), Rounding.R1(chaffError)) : _locFile.Format("Target_ComponentOfName_2", "{0} of {1}", block.Name, C.GetName()));
			}
		}

		/// <summary>
		/// Sonar version of FindRadarTarget: it uses sonar decoys, prefers blocks below height
		/// zero, has no chaff error, and rolls before comparing chances.
		/// </summary>
		protected virtual void FindSonarTarget(MainConstruct C, float signalStrength)
		{
			Block block = null;
			float bestDrawChance = 0f;
			foreach (SonarDecoy decoy in C.iBlockTypeStorage.SonarDecoyStore.Blocks)
			{
				float drawChance = decoy.DrawChance(signalStrength);
				if (drawChance >= Aux.Rnd.NextFloat(0f, 1f) && drawChance > bestDrawChance && decoy.IsAlive)
				{
					block = decoy;
					bestDrawChance = drawChance;
				}
			}
			if (block != null)
			{
				SendTargetToMissile(new PositionReturnBlock(block), _locFile.Format("Target_ComponentOfName", "{0} of {1}", block.Name, C.GetName()));
				return;
			}
			for (int i = 0; i < 10; i++)
			{
				Block randomBlock = C.AllBasicsRestricted.AliveAndDead.GetRandomBlock((Block t) => t.IsAlive);
				if (randomBlock != null && randomBlock.GameWorldPosition.y < 0f)
				{
					block = randomBlock;
					break;
				}
			}
			if (block == null)
			{
				block = C.AllBasicsRestricted.AliveAndDead.GetRandomBlock((Block t) => true);
			}
			if (block != null)
			{
				SendTargetToMissile(new PositionReturnBlock(block), _locFile.Format("Target_ComponentOfName_2", "{0} of {1}", block.Name, C.GetName()));
			}
		}

		/// <summary>
		/// Needs a non-null _currentTarget. The target is applied only at higher or equal priority,
		/// so a higher-priority target in the manager stays.
		/// </summary>
		protected void SendTargetToMissile(IPositionReturn aimPoint, string name)
		{
			_currentTarget.AimPoint = aimPoint;
			Missile.TargetManager.SetTarget(new MissileTarget(name, aimPoint, MissileTargetPriority.SeekerProvided, GetValidityFn()), MissileTargetPriorityUse.ApplyIfHigherOrSamePriority);
		}

		/// <summary>
		/// Valid radius for the hot block: 0 for a stationary construct, 1 up to a squared speed of
		/// 40, and 3 above. For example, speed 5 gives 25, so radius 1; speed 10 gives 100, so
		/// radius 3.
		/// </summary>
		protected virtual void FindTargetBlock(MainConstruct C)
		{
			Block hotTarget = C.HotObjectsRestricted.GetHotTarget();
			if ((bool)hotTarget)
			{
				float sqrMagnitude = C.Velocity.sqrMagnitude;
				float validRadius = ((!(sqrMagnitude > 0f)) ? 0f : ((!(sqrMagnitude > 40f)) ? 1f : 3f));
				PositionReturnBlock aimPoint = new PositionReturnBlock(hotTarget, PositionReturnBlockValidRequirement.Existance, validRadius);
				SendTargetToMissile(aimPoint, _locFile.Format("Target_HotTarget", "Hot target ({0}) of {1}", hotTarget.Name, C.GetName()));
			}
			else
			{
				FindTargetBlockRandom(C);
			}
		}

		/// <summary>
		/// Sends nothing when the construct has no alive blocks, which leaves the new target
		/// without an aim point.
		/// </summary>
		protected virtual void FindTargetBlockRandom(MainConstruct C)
		{
			if (C.AllBasicsRestricted.GetNumberAliveBlocks() <= 0)
			{
				return;
			}
			Block randomBlock = C.AllBasicsRestricted.AliveAndDead.GetRandomBlock((Block t) => t.IsAlive);
			if (randomBlock != null)
			{
				SendTargetToMissile(new PositionReturnBlock(randomBlock), _locFile.Format("Target_RandomBlock", "{0} (random block of {1})", randomBlock.Name, C.GetName()));
			}
		}

		/// <summary>
		/// The lambdas read _myPosition, which Run refreshes, so validity tracks the missile's
		/// latest height, not the target's. Returns null when neither the water rule nor laser
		/// damage applies.
		/// </summary>
		private Func<bool> GetValidityFn()
		{
			if (WaterFunctionality == WaterFunctionalityRequirement.Above)
			{
				if (AffectedByLaser)
				{
					return () => !Missile.IsLaserDamaged() && _myPosition.y > 0f;
				}
				return () => _myPosition.y > 0f;
			}
			if (WaterFunctionality == WaterFunctionalityRequirement.Below)
			{
				if (AffectedByLaser)
				{
					return () => !Missile.IsLaserDamaged() && _myPosition.y < 0f;
				}
				return () => _myPosition.y < 0f;
			}
			if (AffectedByLaser)
			{
				return () => !Missile.IsLaserDamaged();
			}
			return null;
		}

		/// <summary>
		/// Example: range 0 gives 1, range 1000 gives 0.5, and range 3000 gives 0.25.
		/// </summary>
		public float GetFalloffAtRange(float range)
		{
			return 1f / (1f + range / 1000f);
		}

		public float GetAngleModifier(float angle)
		{
			// Example: an angle equal to MaximumAngleOffNose gives 0.1; 0.1 degrees in a 30 degree
			// cone gives about 0.97.
			return 1f / (1f + 9f * angle / MaximumAngleOffNose);
		}

		/// <summary>
		/// SignalStrength holds the raw R50, StrengthAtRange adds falloff and decoy scaling, and
		/// Score adds the angle modifier. InvalidSignal, all zeros, means no signal and is also the
		/// starting best in FindTarget.
		/// </summary>
		protected struct SignalData
		{
			public static readonly SignalData InvalidSignal = new SignalData(0f, 0f, 0f);

			public float SignalStrength { get; }

			public float StrengthAtRange { get; }

			public float Score { get; }

			public SignalData(float signalStrength, float strengthAtRange, float score)
			{
				SignalStrength = signalStrength;
				StrengthAtRange = strengthAtRange;
				Score = score;
			}
		}
	}
}
