/*
 * Checks whether the linked force has been taken by the condition's faction. A pass needs the
 * spawned force's team to equal FactionId and the team to be protected. GetDescription and
 * GetCurrentStatus each look up the force and faction afresh and walk the same spawned, dead and
 * not-spawned cases: the first to state the goal, the second to judge it.
 */
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	public class ConditionAssessment_CaptureForce : ConditionAssessment
	{
		public static ILocFile _locFile;

		public ConditionAssessment_CaptureForce(ConditionSettings condition, InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}

		public override string GetDescription()
		{
			// The null-faction check runs before the null-force check here, and GetCurrentStatus
			// checks them in the opposite order. Either way, a missing faction or force is an
			// instant pass.
			WorldStateForce force = Instance.Factions.GetForce(Condition.ForceId);
			FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(Condition.FactionId);
			if (faction == null)
			{
				return _locFile.Get("Return_NoCapturingFactionIsDefined", "No capturing faction is defined for this requirement, making it an instant pass.");
			}
			if (force == null)
			{
				return _locFile.Get("Return_NoForceIs", "No force is associated with this requirement, making it an instant pass.");
			}
			global::Force spawnedForce = force.SpawnedForce;
			// Only SpawnedForce being non-null is checked here, with no Deleted test, unlike
			// Helper_GetForce.
			if (spawnedForce != null)
			{
				return _locFile.Format("Return_ForceMust", "Force ({0}) must be captured and manned by  {1}", force.SpawnedForce.Name, faction.Name);
			}
			if (force.Spawned)
			{
				return _locFile.Format("Return_ForceDeadMust", "Force ({0}) [dead] must be captured and manned by {1}!", force.Name, faction.Name);
			}
			return _locFile.Format("Return_ForceNotYetSpawnedMust", "Force ({0}) [not yet spawned] must be captured and manned by {1}", force.Name, faction.Name);
		}

		protected override AssessmentReturn GetCurrentStatus()
		{
			WorldStateForce force = Instance.Factions.GetForce(Condition.ForceId);
			FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(Condition.FactionId);
			// With no linked force or no faction, the condition passes with an empty state text.
			if (force == null)
			{
				return new AssessmentReturn(met: true)
				{
					DescriptionOfState = ""
				};
			}
			if (faction == null)
			{
				return new AssessmentReturn(met: true)
				{
					DescriptionOfState = ""
				};
			}
			global::Force f = force.SpawnedForce;
			// Needs both a spawned force and its C member. If either is null, control falls
			// through to the dead and not-spawned checks.
			if (f != null && f.C != null)
			{
				// The owning team alone is not enough. If the team equals FactionId but
				// GetTeamProtected is false, the check still fails and the force is reported as
				// unprotected.
				if (f.C.GetTeam() == Condition.FactionId && f.C.GetTeamProtected())
				{
					return new AssessmentReturn(met: true)
					{
						DescriptionOfState = _locFile.Format("Return_ForceCaptured", "Force ({0}) captured and manned by {1}", force.SpawnedForce.Name, faction.Name)
					};
				}
				// The state text names the current owning team and whether it is protected.
				string text = FactionSpecifications.i.GetName(f.C.GetTeam());
				return new AssessmentReturn(met: false)
				{
					DescriptionOfState = _locFile.Format("Return_ForceStillOwned", "Force ({0}) still owned by {1}, and {2}.", force.SpawnedForce.Name, text, (!f.C.GetTeamProtected()) ? _locFile.Get("String_Unprotected", "unprotected") : _locFile.Get("String_Protected", "protected"))
				};
			}
			// A force that has spawned but has no spawned instance, or has a null C, is reported
			// dead and fails. A force that never spawned fails as not yet spawned.
			if (force.Spawned)
			{
				return new AssessmentReturn(met: false)
				{
					DescriptionOfState = _locFile.Format("Return_ForceDead", "Force ({0}) dead!", force.Name)
				};
			}
			return new AssessmentReturn(met: false)
			{
				DescriptionOfState = _locFile.Format("Return_ForceNotYetSpawned", "Force ({0}) not yet spawned", force.Name)
			};
		}

		static ConditionAssessment_CaptureForce()
		{
			_locFile = Loc.GetFile("VictoryConditions_Assessments_CaptureForce");
		}
	}
}
