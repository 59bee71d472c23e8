/*
 * Turns a condition's settings into the matching assessment object, choosing the
 * ConditionAssessment subclass by ConditionType and passing on the same settings, instance and
 * assessment type unchanged. Each call builds a new object, so every caller gets an assessment of
 * its own.
 */
using SeltaVel.Core.Collections;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;


namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
    public static class ConditionAssesser
    {
        public static ConditionAssessment AssessCondition(ConditionSettings condition, InstanceSpecification instance, AssessmentType type)
        {
            // Stays null when ConditionType matches no case, and that null is what the caller
            // receives.
            ConditionAssessment conditionAssessment = null;
            switch (condition.ConditionType)
            {
                case enumConditionType.playerdead:
                    conditionAssessment = new ConditionAssessment_AnyPlayerDead(condition, instance, type);
                    break;
                case enumConditionType.allplayersoffactiondead:
                    conditionAssessment = new ConditionAssessment_AllPlayersDeadOfAFaction(condition, instance, type);
                    break;
                case enumConditionType.allplayersnotoffactionaredead:
                    conditionAssessment = new ConditionAssessment_AllPlayersNotOfThisFactionAreDead(condition, instance, type);
                    break;
                case enumConditionType.forcehealthbelow:
                    conditionAssessment = new ConditionAssessment_ForceHealthBelow(condition, instance, type);
                    break;
                // The none type still gets an object, one whose status is never met, so a
                // condition set to none never passes.
                case enumConditionType.none:
                    conditionAssessment = new ConditionAssessment_None(condition, instance, type);
                    break;
                case enumConditionType.elapsedtime:
                    conditionAssessment = new ConditionAssessment_ElapsedTime(condition, instance, type);
                    break;
                case enumConditionType.captureforce:
                    conditionAssessment = new ConditionAssessment_CaptureForce(condition, instance, type);
                    break;
                // The heartstone assessment also passes when the force is missing or has been
                // captured, not only when its heartstone count reaches zero.
                case enumConditionType.noheartstone:
                    conditionAssessment = new ConditionAssessment_NoHeartStone(condition, instance, type);
                    break;
                case enumConditionType.markerReached:
                    conditionAssessment = new ConditionAssessment_MarkerReached(condition, instance, type);
                    break;
                // The pumped-volume assessment compares the summed air pump volume of a live,
                // in-play force with the condition's first argument.
                case enumConditionType.pumpedVolumeAbove:
                    conditionAssessment = new ConditionAssessment_PumpedVolumeAbove(condition, instance, type);
                    break;
                case enumConditionType.enginePowerAbove:
                    conditionAssessment = new ConditionAssessment_EnginePowerAbove(condition, instance, type);
                    break;
                case enumConditionType.laserPowerAbove:
                    conditionAssessment = new ConditionAssessment_LaserPowerAbove(condition, instance, type);
                    break;
                case enumConditionType.forceHealthAbove:
                    conditionAssessment = new ConditionAssessment_ForceHealthAbove(condition, instance, type);
                    break;
                // Enum values are matched one to one, so a type without a case here yields null
                // rather than an assessment.
                case enumConditionType.lostAllTerritory:
                    conditionAssessment = new ConditionAssessment_LostAllTerritory(condition, instance, type);
                    break;
            }
            return conditionAssessment;
        }
    }
}
