/*
 * Defines the base for victory-condition checks. Each subclass judges pass or fail in
 * GetCurrentStatus, and callers go through GetStatus, which can store the first pass on the
 * condition's settings and return it from then on. AssessmentReturn carries the outcome and its
 * state text. Helper_GetForce sorts the linked force into a lifecycle state for subclasses to
 * branch on.
 */
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using JetBrains.Annotations;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	[System.Serializable]
	public class AssessmentReturn
	{
		public string DescriptionOfState { get; set; }

		public bool ConditionMet { get; private set; }

		public AssessmentReturn(bool met)
		{
			ConditionMet = met;
		}
	}

	public abstract class ConditionAssessment
	{
		[NotNull]
		protected ConditionSettings Condition { get; private set; }

		public InstanceSpecification Instance { get; }

		public AssessmentType AssessmentType { get; }

		protected ConditionAssessment(ConditionSettings condition, InstanceSpecification instance, AssessmentType assessmentType)
		{
			Condition = condition;
			Instance = instance;
			AssessmentType = assessmentType;
		}

		/// <summary>
		/// Subclasses override this to true when a pass, once seen, must stick even if the measured
		/// value later drops.
		/// </summary>
		protected virtual bool LatchAPass => false;

		public AssessmentReturn GetStatus()
		{
			if (LatchAPass)
			{
				// The stored pass lives on ConditionSettings, not on this object, so any
				// assessment built over the same settings instance returns it.
				if (Condition.LatchedPass != null)
				{
					return Condition.LatchedPass;
				}
				AssessmentReturn currentStatus = GetCurrentStatus();
				// Only a pass is stored. A failure is returned but judged again on the next call.
				if (currentStatus.ConditionMet)
				{
					Condition.LatchedPass = currentStatus;
				}
				return currentStatus;
			}
			return GetCurrentStatus();
		}

		/// <summary>
		/// The checks run in order. A missing world-state force gives DoesntExist, and a spawned,
		/// non-deleted force gives Alive. A force that has spawned but has no live instance gives
		/// Dead, and anything else gives NotSpawned.
		/// </summary>
		protected ForceAndState Helper_GetForce()
		{
			WorldStateForce force = Instance.Factions.GetForce(Condition.ForceId);
			if (force == null)
			{
				return new ForceAndState(null, ForceLifecycleState.DoesntExist, force);
			}
			global::Force spawnedForce = force.SpawnedForce;
			if (spawnedForce != null && !spawnedForce.Deleted)
			{
				return new ForceAndState(spawnedForce, ForceLifecycleState.Alive, force);
			}
			if (force.Spawned)
			{
				return new ForceAndState(null, ForceLifecycleState.Dead, force);
			}
			return new ForceAndState(null, ForceLifecycleState.NotSpawned, force);
		}

		protected abstract AssessmentReturn GetCurrentStatus();

		public abstract string GetDescription();
	}
}
