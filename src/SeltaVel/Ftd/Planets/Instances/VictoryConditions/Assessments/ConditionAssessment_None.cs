/*
 * Assessment for a condition whose type is none: it describes itself as having no condition set
 * and reports that status as never met.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;


namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
    public class ConditionAssessment_None : ConditionAssessment
    {
        public static ILocFile _locFile;

        static ConditionAssessment_None()
        {
            _locFile = Loc.GetFile("VictoryConditions_Assessments_None");
        }

        public ConditionAssessment_None(ConditionSettings condition, InstanceSpecification instance, AssessmentType type)
            : base(condition, instance, type)
        {
        }

        public override string GetDescription()
        {
            return _locFile.Get("Return_NoConditionSet", "No condition set", true);
        }

        /// <summary>
        /// Always returns unmet, so a condition of this type cannot complete on its own; the state
        /// text differs from the description only by its full stop.
        /// </summary>
        protected override AssessmentReturn GetCurrentStatus()
        {
            return new AssessmentReturn(met: false)
            {
                DescriptionOfState = _locFile.Get("Return_NoConditionSet2", "No condition set.", true)
            };
        }
    }
}
