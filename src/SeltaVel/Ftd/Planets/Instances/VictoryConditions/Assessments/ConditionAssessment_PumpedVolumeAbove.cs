/*
 * Checks whether a linked force is pumping at least a threshold volume of air. The threshold is
 * the condition's first argument passed through R0, and the force with its lifecycle state comes
 * from Helper_GetForce. GetCurrentStatus then sums the air pumps of a live, in-play force and
 * compares the total with the threshold.
 */
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;


namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
    public class ConditionAssessment_PumpedVolumeAbove : ConditionAssessment
    {
        public static ILocFile _locFile;

        static ConditionAssessment_PumpedVolumeAbove()
        {
            _locFile = Loc.GetFile("VictoryConditions_Assessments_PumpedVolumeAbove");
        }

        public ConditionAssessment_PumpedVolumeAbove(ConditionSettings condition, InstanceSpecification instance, AssessmentType type)
            : base(condition, instance, type)
        {
        }

        public override string GetDescription()
        {
            float threshold = Condition.FirstArguement.R0();
            ForceAndState forceAndState = Helper_GetForce();
            return forceAndState.FormDescription(_locFile.Format("String_AirPumpVolumeAbove", "air pump 0 above {0} meters cubed", threshold));
        }

        protected override AssessmentReturn GetCurrentStatus()
        {
            // The threshold is read again on every status check, so a changed first argument takes
            // effect at once.
            float threshold = Condition.FirstArguement.R0();
            ForceAndState forceAndState = Helper_GetForce();
            AssessmentReturn assessmentReturn = null;
            // Each lifecycle state maps to a fixed outcome: only a missing force passes
            // automatically, dead and not-spawned forces fail, and a state with no case leaves the
            // result null.
            switch (forceAndState.State)
            {
                case ForceLifecycleState.Alive:
                    // An alive force that is out of play fails without its pumps being read.
                    if (forceAndState.Force.IsInPlay)
                    {
                        // Each pump adds its buoyant volume minus its flooded volume; pumps giving
                        // 10-2 and 5-0 total 13, which meets a threshold of 12 because the test is
                        // at least, not strictly above.
                        float pumpedVolume = forceAndState.Force.C.iBlockTypeStorage.AirPumpStore.Blocks.Sum((AirPump t) => t.FullVolumeProvidingBuoyancy - t.FloodedVolume);
                        assessmentReturn = ((!(pumpedVolume >= threshold)) ? new AssessmentReturn(met: false)
                        {
                            DescriptionOfState = _locFile.Format("Return_ForceOnlyPumpingMetersCubed", "Force ({0}) only pumping {1} meters cubed.", forceAndState.Force.Name, pumpedVolume)
                        } : new AssessmentReturn(met: true)
                        {
                            DescriptionOfState = _locFile.Format("Return_ForcePumpingMetersCubed", "Force ({0}) pumping {1} meters cubed.", forceAndState.Force.Name, pumpedVolume)
                        });
                    }
                    else
                    {
                        assessmentReturn = new AssessmentReturn(met: false)
                        {
                            DescriptionOfState = _locFile.Format("Return_ForceNotPumping", "Force ({0}) not pumping as out of play.", forceAndState.Force.Name)
                        };
                    }
                    break;
                case ForceLifecycleState.DoesntExist:
                    // The automatic-pass message takes no arguments, so no force name is read from
                    // a force that does not exist.
                    assessmentReturn = new AssessmentReturn(met: true)
                    {
                        DescriptionOfState = _locFile.Format("Return_PumpAirIsAutomaticallyPassed", "No linked force so requirement to pump air is automatically passed.")
                    };
                    break;
                // Dead and not-spawned forces fail without any volume being summed.
                case ForceLifecycleState.Dead:
                    assessmentReturn = new AssessmentReturn(met: false)
                    {
                        DescriptionOfState = _locFile.Format("Return_ForceNotPumping2", "Force ({0}) not pumping as it is dead.", forceAndState.Force.Name)
                    };
                    break;
                case ForceLifecycleState.NotSpawned:
                    assessmentReturn = new AssessmentReturn(met: false)
                    {
                        DescriptionOfState = _locFile.Format("Return_ForceNotSpawnedYet", "Force ({0}) not spawned yet.", forceAndState.Force.Name)
                    };
                    break;
            }
            return assessmentReturn;
        }
    }
}
