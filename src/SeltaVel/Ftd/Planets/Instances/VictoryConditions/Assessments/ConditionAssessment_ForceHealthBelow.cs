/*
 * Judges whether a linked force's health has dropped below FirstArguement, read as a fraction and
 * shown as a percentage. For ActiveInstance it compares
 * ZENLELIX.StateOfRepairAccountingForExtraDamage with the threshold, and losing the force also
 * passes: destroyed, captured or dead. For other assessment types, only a destroyed or captured
 * force passes. GetDescription walks the same cases to pick the goal text.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	public class ConditionAssessment_ForceHealthBelow : ConditionAssessment
	{
		public static ILocFile _locFile;

		public ConditionAssessment_ForceHealthBelow(ConditionSettings condition, InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}

		public override string GetDescription()
		{
			// FirstArguement 0.3 becomes R0(30) and shows as 30%.
			string text = $"{Rounding.R0(Condition.FirstArguement * 100f)}%";
			WorldStateForce force = Instance.Factions.GetForce(Condition.ForceId);
			switch (AssessmentType)
			{
			case AssessmentType.ActiveInstance:
			{
				if (force == null)
				{
					return _locFile.Format("Return_NoForceIs", "Force [destroyed] health below {0}", text);
				}
				global::Force spawnedForce = force.SpawnedForce;
				if (spawnedForce != null && !spawnedForce.Deleted)
				{
					// Comparing the spawned force's faction with the world-state force's faction
					// picks the captured wording.
					if (spawnedForce.FactionId == force.FactionId)
					{
						return _locFile.Format("Return_ForceHealthBelow", "Force ({0}) health below {1}", force.Name, text);
					}
					return _locFile.Format("Return_ForceCapturedBelow", "Force ({0}) [captured] health below {1}", force.Name, text);
				}
				// For ActiveInstance, an unspawned force gets the not-yet-spawned text without any
				// FactionId check.
				if (force.Spawned)
				{
					return _locFile.Format("Return_ForceDeadHealthBelow", "Force ({0}) [dead] health below {1}!", force.Name, text);
				}
				return _locFile.Format("Return_ForceNotYetSpawnedHealthBelow", "Force ({0}) [not yet spawned] health below {1}", force.Name, text);
			}
			default:
				if (force == null)
				{
					return _locFile.Format("Return_ForceDestroyedBelow", "Force [destroyed] health below {0}", text);
				}
				if (Condition.FactionId.AppearsValid && force.FactionId != Condition.FactionId)
				{
					return _locFile.Format("Return_ForceCapturedBelow", "Force ({0}) [captured] health below {1}", force.Name, text);
				}
				if (force.Spawned)
				{
					return _locFile.Format("Return_ForceOKBelow", "Force ({0}) health below {1}", force.Name, text);
				}
				return _locFile.Format("Return_ForceOKBelow", "Force ({0}) health below {1}", force.Name, text);
			}
		}

		protected override AssessmentReturn GetCurrentStatus()
		{
			WorldStateForce force = Instance.Factions.GetForce(Condition.ForceId);
			switch (AssessmentType)
			{
			case AssessmentType.ActiveInstance:
			{
				// A missing world-state force passes, since a destroyed force counts as below any
				// threshold.
				if (force == null)
				{
					return new AssessmentReturn(met: true)
					{
						DescriptionOfState = _locFile.Get("String_ForceDestroyed", "Force destroyed!")
					};
				}
				global::Force spawnedForce = force.SpawnedForce;
				if (spawnedForce != null && !spawnedForce.Deleted)
				{
					if (spawnedForce.FactionId == force.FactionId)
					{
						// The comparison is strictly less. With FirstArguement 0.25, a repair
						// state of exactly 0.25 fails and 0.24 passes.
						if (spawnedForce.ZENLELIX.StateOfRepairAccountingForExtraDamage < Condition.FirstArguement)
						{
							return new AssessmentReturn(met: true)
							{
								DescriptionOfState = _locFile.Format("Return_ForceHealth", "Force ({0}) health at {1}", force.Name, force.SpawnedForce.ZENLELIX.StateOfRepairString())
							};
						}
						return new AssessmentReturn(met: false)
						{
							DescriptionOfState = _locFile.Format("Return_ForceHealth", "Force ({0}) health at {1}", force.Name, force.SpawnedForce.ZENLELIX.StateOfRepairString())
						};
					}
					// A spawned force whose faction differs from the world-state force's faction
					// has been captured, and that passes.
					return new AssessmentReturn(met: true)
					{
						DescriptionOfState = _locFile.Format("Return_ForceCaptured", "Force ({0}) captured!", force.Name)
					};
				}
				// A force that has spawned but has no live instance is dead, and that passes.
				if (force.Spawned)
				{
					return new AssessmentReturn(met: true)
					{
						DescriptionOfState = _locFile.Format("Return_ForceDead", "Force ({0}) dead!", force.Name)
					};
				}
				// A force not yet spawned fails. ActiveInstance does not check FactionId for it.
				return new AssessmentReturn(met: false)
				{
					DescriptionOfState = _locFile.Format("Return_ForceNotYetSpawned", "Force ({0}) not yet spawned", force.Name)
				};
			}
			default:
				if (force == null)
				{
					return new AssessmentReturn(met: true)
					{
						DescriptionOfState = _locFile.Get("String_ForceDestroyed", "Force destroyed!")
					};
				}
				// Capture counts only when Condition.FactionId AppearsValid and differs from the
				// force's faction. A captured force passes.
				if (Condition.FactionId.AppearsValid && force.FactionId != Condition.FactionId)
				{
					return new AssessmentReturn(met: true)
					{
						DescriptionOfState = _locFile.Format("Return_ForceCaptured", "Force ({0}) captured!", force.Name)
					};
				}
				// A present, uncaptured force fails whether or not it has spawned, because health
				// is not read for these types.
				if (force.Spawned)
				{
					return new AssessmentReturn(met: false)
					{
						DescriptionOfState = _locFile.Format("Return_ForceOK", "Force ({0}) alive", force.Name)
					};
				}
				return new AssessmentReturn(met: false)
				{
					DescriptionOfState = _locFile.Format("Return_ForceOK", "Force ({0}) alive", force.Name)
				};
			}
		}

		static ConditionAssessment_ForceHealthBelow()
		{
			_locFile = Loc.GetFile("VictoryConditions_Assessments_ForceHealthBelow");
		}
	}
}
