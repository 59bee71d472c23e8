/*
 * Checks that the linked force's laser power reaches FirstArguement rounded by Rounding.R0. Laser
 * power is the sum of GetTotalEnergyAvailable over the node of each block in
 * LaserMultipurposeStore. Helper_GetForce supplies the force state. LatchAPass is not overridden,
 * so the check runs again on every call, and a pass can turn back into a fail.
 */
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	public class ConditionAssessment_LaserPowerAbove : ConditionAssessment
	{
		public static ILocFile _locFile;

		public ConditionAssessment_LaserPowerAbove(ConditionSettings condition, InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}

		public override string GetDescription()
		{
			float f = Rounding.R0(Condition.FirstArguement);
			// The goal text is handed to ForceAndState.FormDescription, which builds the final
			// description from the force and its state.
			return Helper_GetForce().FormDescription(_locFile.Format("String_LaserPowerOutputAbove", "laser power output above {0}", f));
		}

		protected override AssessmentReturn GetCurrentStatus()
		{
			float f = Rounding.R0(Condition.FirstArguement);
			ForceAndState forceAndState = Helper_GetForce();
			AssessmentReturn assessmentReturn;
			if (forceAndState.State == ForceLifecycleState.Alive)
			{
				// The sum is recomputed on each call. For example, two blocks with 300 and 450
				// available give 750, which passes a threshold of 700. With no blocks the sum is
				// 0.
				float laserPower = forceAndState.Force.C.iBlockTypeStorage.LaserMultipurposeStore.Blocks.Sum((LaserMultipurpose t) => t.Node.GetTotalEnergyAvailable());
				// The comparison is >=, so power equal to the rounded threshold passes. Both
				// outcomes report the same power text.
				assessmentReturn = ((!(laserPower >= f)) ? new AssessmentReturn(met: false)
				{
					DescriptionOfState = _locFile.Format("Return_ForceLaserPower", "Force ({0}) laser power {1}.", forceAndState.Force.Name, laserPower)
				} : new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Format("Return_ForceLaserPower", "Force ({0}) laser power {1}.", forceAndState.Force.Name, laserPower)
				});
			}
			else if (forceAndState.State == ForceLifecycleState.DoesntExist)
			{
				// No linked force is an automatic pass, re-evaluated on each call rather than
				// stored.
				assessmentReturn = new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Format("Return_NoLinkedForce", "No linked force so requirement to create laser power is automatically passed.")
				};
			}
			else if (forceAndState.State == ForceLifecycleState.Dead)
			{
				// A dead force and a not-yet-spawned force both fail.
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

		static ConditionAssessment_LaserPowerAbove()
		{
			_locFile = Loc.GetFile("VictoryConditions_Assessments_LaserPowerAbove");
		}
	}
}
