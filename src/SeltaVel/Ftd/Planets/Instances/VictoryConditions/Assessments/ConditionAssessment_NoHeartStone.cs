/*
 * Assesses whether a chosen force has lost its heartstone, and also treats a missing or captured
 * force as a pass. GetCurrentStatus returns met or unmet with a state line, and GetDescription
 * gives the matching goal text, both following the same order of checks. For an active instance
 * they look at the live spawned force first and then the stored force record; otherwise they use
 * only the stored record and its ZENLELIX heartstone figure.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;


namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
    public class ConditionAssessment_NoHeartStone : ConditionAssessment
    {
        /// <summary>
        /// Loaded once by the static constructor and shared by every instance of this assessment.
        /// </summary>
        public static ILocFile _locFile;

        static ConditionAssessment_NoHeartStone()
        {
            _locFile = Loc.GetFile("VictoryConditions_Assessments_NoHeartStone");
        }

        public ConditionAssessment_NoHeartStone(ConditionSettings condition, InstanceSpecification instance, AssessmentType type)
            : base(condition, instance, type)
        {
        }

        public override string GetDescription()
        {
            WorldStateForce specifiedForce = Instance.Factions.GetForce(Condition.ForceId);
            // The description branches mirror GetCurrentStatus, so the goal text names the same
            // case the status reports: missing, captured, live, dead or not yet spawned.
            if (AssessmentType == AssessmentType.ActiveInstance)
            {
                if (specifiedForce == null)
                {
                    return _locFile.Get("Return_NoForceIsDestroyed", "Force [destroyed] heartstone destroyed", true);
                }
				Force spawnedForce = specifiedForce.SpawnedForce;
                // Capture needs a valid FactionId on the condition and either a stored faction
                // that differs from it, or a live, undeleted force whose faction differs from the
                // stored one; with an invalid FactionId, capture is never checked.
                if (Condition.FactionId.AppearsValid && (Condition.FactionId != specifiedForce.FactionId || (spawnedForce != null && !spawnedForce.Deleted && spawnedForce.FactionId != specifiedForce.FactionId)))
                {
                    return _locFile.Format("Return_CapturedDestroyed", "Force ({0}) [captured] heartstone destroyed", specifiedForce.Name);
                }
                // A live, undeleted force gets the plain goal text, which is also the wording of
                // the non-active fallback.
                if (spawnedForce != null && !spawnedForce.Deleted)
                {
                    return _locFile.Format("Return_ForceHeartstoneDestroyed", "Force ({0}) heartstone destroyed", specifiedForce.Name);
                }
                // A force that spawned but is no longer live gets the dead wording; one that never
                // spawned gets the not-yet-spawned wording.
                if (specifiedForce.Spawned)
                {
                    return _locFile.Format("Return_ForceDeadHeartstoneDestroyed", "Force ({0}) [dead] heartstone destroyed!", specifiedForce.Name);
                }
                return _locFile.Format("Return_ForceNotYetSpawnedHeartstoneDestroyed", "Force ({0}) [not yet spawned] heartstone destroyed", specifiedForce.Name);
            }
            // Outside an active instance only the stored force record is consulted, so dead and
            // not-yet-spawned cases are not told apart.
            if (specifiedForce == null)
            {
                return _locFile.Get("Return_NoForceIsDestroyed", "Force [destroyed] heartstone destroyed", true);
            }
            if (Condition.FactionId.AppearsValid && Condition.FactionId != specifiedForce.FactionId)
            {
                return _locFile.Format("Return_CapturedDestroyed", "Force ({0}) [captured] heartstone destroyed", specifiedForce.Name);
            }
            return _locFile.Format("Return_ForceHeartstoneDestroyed", "Force ({0}) heartstone destroyed", specifiedForce.Name);
        }

        protected override AssessmentReturn GetCurrentStatus()
        {
            // A missing force passes before anything else is read, and capture is checked before
            // heartstones, so a captured force passes even while its heartstone stands.
            WorldStateForce specifiedForce = Instance.Factions.GetForce(Condition.ForceId);
            if (AssessmentType == AssessmentType.ActiveInstance)
            {
                if (specifiedForce == null)
                {
                    return new AssessmentReturn(true)
                    {
                        DescriptionOfState = _locFile.Get("String_ForceDestroyed", "Force destroyed!", true)
                    };
                }
                Force spawnedForce = specifiedForce.SpawnedForce;
                if (Condition.FactionId.AppearsValid && (Condition.FactionId != specifiedForce.FactionId || (spawnedForce != null && !spawnedForce.Deleted && spawnedForce.FactionId != specifiedForce.FactionId)))
                {
                    return new AssessmentReturn(true)
                    {
                        DescriptionOfState = _locFile.Format("Return_Captured", "Force ({0}) captured!", specifiedForce.Name)
                    };
                }
                // A live construct is counted directly from its heartstone blocks, so zero blocks
                // passes even if the cached ZENLELIX figure has not yet updated.
                if (spawnedForce != null && spawnedForce.C != null)
                {
                    // A live construct is decided here alone; the stored spawn state below is
                    // reached only when there is no force or no construct.
                    if (spawnedForce.C.iBlockTypeStorage.HeartstoneStore.Count == 0)
                    {
                        return new AssessmentReturn(true)
                        {
                            DescriptionOfState = _locFile.Format("Return_ForceHeartstoneHas", "Force ({0}) Heartstone has been destroyed", spawnedForce.Name)
                        };
                    }
                    return new AssessmentReturn(met: false)
                    {
                        DescriptionOfState = _locFile.Format("Return_ForceStillHas", "Force ({0}) still has its Heartstone.", spawnedForce.Name)
                    };
                }
                // Reached with no live construct: a spawned force that is gone or deleted counts
                // as dead and passes.
                if (specifiedForce.Spawned)
                {
                    if (spawnedForce == null || spawnedForce.Deleted)
                    {
                        return new AssessmentReturn(true)
                        {
                            DescriptionOfState = _locFile.Format("Return_ForceDead", "Force ({0}) dead!", specifiedForce.Name)
                        };
                    }
                    // This reads the stored ZENLELIX figure as an exact float zero, so any fractional
                    // value left over still counts as having a heartstone.
                    if (spawnedForce.ZENLELIX.HeartStones == 0f)
                    {
                        // An undeleted force with no construct falls back to the stored ZENLELIX
                        // heartstone figure.
                        return new AssessmentReturn(true)
                        {
                            DescriptionOfState = _locFile.Format("Return_ForceHeartstoneHas2", "Force ({0}) Heartstone has been destroyed!", specifiedForce.Name)
                        };
                    }
                    return new AssessmentReturn(met: false)
                    {
                        DescriptionOfState = _locFile.Format("Return_ForceStillHas", "Force ({0}) still has its Heartstone.", specifiedForce.Name)
                    };
                }
                // A force that has not spawned yet cannot have lost its heartstone, so the
                // condition stays unmet.
                return new AssessmentReturn(met: false)
                {
                    DescriptionOfState = _locFile.Format("Return_ForceNotYetSpawned", "Force ({0}) not yet spawned", specifiedForce.Name)
                };
            }
            // Outside an active instance a missing force still passes, using the same rule as the
            // active path.
            if (specifiedForce == null)
            {
                return new AssessmentReturn(true)
                {
                    DescriptionOfState = _locFile.Get("Return_NoForceIs", "Force destroyed!", true)
                };
            }
            if (Condition.FactionId.AppearsValid && Condition.FactionId != specifiedForce.FactionId)
            {
                return new AssessmentReturn(true)
                {
                    DescriptionOfState = _locFile.Format("Return_Captured2", "Force ({0}) captured", specifiedForce.Name)
                };
            }
            // Here the stored ZENLELIX figure is the only evidence, since no live construct is
            // read.
            if (specifiedForce.ZENLELIX.HeartStones == 0f)
            {
                return new AssessmentReturn(true)
                {
                    DescriptionOfState = _locFile.Format("Return_ForceHeartstoneHas2", "Force ({0}) Heartstone has been destroyed!", specifiedForce.Name)
                };
            }
            return new AssessmentReturn(met: false)
            {
                DescriptionOfState = _locFile.Format("Return_ForceStillHas", "Force ({0}) still has its Heartstone.", specifiedForce.Name)
            };
        }
    }
}
