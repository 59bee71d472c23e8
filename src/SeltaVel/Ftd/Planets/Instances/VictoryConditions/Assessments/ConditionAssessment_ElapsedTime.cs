/*
 * Passes once the instance's game time exceeds FirstArguement seconds. Until then it reports time
 * endured and time remaining, both rounded by Rounding.R1.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	public class ConditionAssessment_ElapsedTime : ConditionAssessment
	{
		public static ILocFile _locFile;

		public ConditionAssessment_ElapsedTime(ConditionSettings condition, InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}

		public override string GetDescription()
		{
			return _locFile.Format("Return_Endure", "Endure for {0} seconds", Condition.FirstArguement);
		}

		protected override AssessmentReturn GetCurrentStatus()
		{
			// The comparison is strictly greater. With FirstArguement 60, a GameTime of exactly 60
			// still fails, reporting 60 endured and 0 remaining.
			if (Instance.Progression.GameTime > Condition.FirstArguement)
			{
				return new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Format("Return_Endured", "You have endured for more than {0} seconds!", Condition.FirstArguement)
				};
			}
			// Remaining time is FirstArguement minus GameTime. For example, 100 and 37.25 give
			// 62.75 before rounding.
			return new AssessmentReturn(met: false)
			{
				DescriptionOfState = _locFile.Format("Return_EnduredButNotDone", "You have endured for {0} seconds, but must last another {1}!", Rounding.R1(Instance.Progression.GameTime), Rounding.R1(Condition.FirstArguement - Instance.Progression.GameTime))
			};
		}

		static ConditionAssessment_ElapsedTime()
		{
			_locFile = Loc.GetFile("VictoryConditions_Assessments_ElapsedTime");
		}
	}
}
