/*
 * Checks that the linked force's ZENLELIX.EnginePower reaches FirstArguement rounded by
 * Rounding.R0. Helper_GetForce sorts the force into a lifecycle state, and each state gets its own
 * result. LatchAPass is on, so once a pass is seen, GetStatus keeps returning it.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	public class ConditionAssessment_EnginePowerAbove : ConditionAssessment
	{
		public static ILocFile _locFile;

		public ConditionAssessment_EnginePowerAbove(ConditionSettings condition, InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}

		public override string GetDescription()
		{
			float f = Rounding.R0(Condition.FirstArguement);
			// The goal text is handed to ForceAndState.FormDescription, which builds the final
			// description from the force and its state.
			return Helper_GetForce().FormDescription(_locFile.Format("Return_EngineMax", "engine max. power above {0}", f));
		}

		/// <summary>
		/// A pass sticks: if power later falls below the threshold, or the force dies, GetStatus
		/// still returns the stored pass.
		/// </summary>
		protected override bool LatchAPass => true;

		protected override AssessmentReturn GetCurrentStatus()
		{
			// The comparison uses this rounded value, not the raw FirstArguement.
			float f = Rounding.R0(Condition.FirstArguement);
			ForceAndState forceAndState = Helper_GetForce();
			AssessmentReturn assessmentReturn;
			if (forceAndState.State == ForceLifecycleState.Alive)
			{
				float enginePower = forceAndState.Force.ZENLELIX.EnginePower;
				// The comparison is >=, so power exactly equal to the rounded threshold passes.
				// Both branches report the same power text.
				assessmentReturn = ((!(enginePower >= f)) ? new AssessmentReturn(met: false)
				{
					DescriptionOfState = _locFile.Format("Return_ForcePower", "Force ({0}) power {1}.", forceAndState.Force.Name, enginePower)
				} : new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Format("Return_ForcePower", "Force ({0}) power {1}.", forceAndState.Force.Name, enginePower)
				});
			}
			else if (forceAndState.State == ForceLifecycleState.DoesntExist)
			{
				// No linked force counts as an automatic pass, and that pass is latched like any
				// other.
				assessmentReturn = new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Format("Return_CreatePowerIsAutomaticallyPassed", "No linked force so requirement to create power is automatically passed.")
				};
			}
			else if (forceAndState.State == ForceLifecycleState.Dead)
			{
				// A dead force and a not-yet-spawned force both fail. Failures are not latched, so
				// a force that spawns later can still pass.
				assessmentReturn = new AssessmentReturn(met: false)
				{
					DescriptionOfState = _locFile.Format("Return_ForceIsDead", "Force ({0} is dead.", forceAndState.Force.Name)
				};
			}
			else
			{
				assessmentReturn = null;
				if (forceAndState.State == ForceLifecycleState.NotSpawned)
				{
					assessmentReturn = new AssessmentReturn(met: false)
					{
						DescriptionOfState = _locFile.Format("Return_ForceNotSpawnedYet", "Force ({0}) not spawned yet.", forceAndState.Force.Name)
					};
				}
			}
			return assessmentReturn;
		}

		static ConditionAssessment_EnginePowerAbove()
		{
			_locFile = Loc.GetFile("VictoryConditions_Assessments_EnginePowerAbove");
		}
	}
}
