/*
 * Judges whether a linked force's health stays above FirstArguement, read as a fraction and shown
 * as a percentage. The logic splits on AssessmentType. For ActiveInstance it compares the spawned
 * force's ZENLELIX.StateOfRepairAccountingForExtraDamage with the threshold. For other types it
 * only checks that the force exists and has not been captured. GetDescription follows the same
 * branches so the goal text matches what is judged.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	public class ConditionAssessment_ForceHealthAbove : ConditionAssessment
	{
		public static ILocFile _locFile;

		public ConditionAssessment_ForceHealthAbove(ConditionSettings condition, InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}

		public override string GetDescription()
		{
			// FirstArguement is a fraction: 0.5 becomes R0(50) and shows as 50%.
			string text = $"{Rounding.R0(Condition.FirstArguement * 100f)}%";
			WorldStateForce force = Instance.Factions.GetForce(Condition.ForceId);
			switch (AssessmentType)
			{
			case AssessmentType.ActiveInstance:
			{
				if (force == null)
				{
					return _locFile.Format("Return_NoForceIs", "Force [destroyed] health above {0}", text);
				}
				global::Force spawnedForce = force.SpawnedForce;
				if (spawnedForce != null && !spawnedForce.Deleted)
				{
					// A spawned force whose faction differs from the world-state force's faction
					// has been captured, so it gets the captured wording.
					if (spawnedForce.FactionId == force.FactionId)
					{
						return _locFile.Format("Return_ForceHealthAbove", "Force ({0}) health above {1}", force.Name, text);
					}
					return _locFile.Format("Return_ForceCapturedAbove", "Force ({0}) [captured] health above {1}", force.Name, text);
				}
				if (force.Spawned)
				{
					return _locFile.Format("Return_ForceDeadHealthAbove", "Force ({0}) [dead] health above {1}!", force.Name, text);
				}
				// Before spawning, capture counts only when Condition.FactionId AppearsValid and
				// differs from the force's own FactionId.
				if (Condition.FactionId.AppearsValid && force.FactionId != Condition.FactionId)
				{
					return _locFile.Format("Return_ForceCapturedAbove", "Force ({0}) [captured] health above {1}", force.Name, text);
				}
				return _locFile.Format("Return_ForceNotYetSpawnedHealthAbove", "Force ({0}) [not yet spawned] health above {1}", force.Name, text);
			}
			default:
				if (force == null)
				{
					return _locFile.Format("Return_ForceDestroyedHealthAbove", "Force [destroyed] health above {0}", text);
				}
				if (Condition.FactionId.AppearsValid && force.FactionId != Condition.FactionId)
				{
					return _locFile.Format("Return_ForceCapturedAbove", "Force ({0}) [captured] health above {1}", force.Name, text);
				}
				if (force.Spawned)
				{
					return _locFile.Format("Return_ForceOKAbove", "Force ({0}) health above {1}", force.Name, text);
				}
				return _locFile.Format("Return_ForceOKAbove", "Force ({0}) health above {1}", force.Name, text);
			}
		}

		protected override AssessmentReturn GetCurrentStatus()
		{
			WorldStateForce force = Instance.Factions.GetForce(Condition.ForceId);
			switch (AssessmentType)
			{
			case AssessmentType.ActiveInstance:
			{
				// A missing world-state force is treated as destroyed and fails.
				if (force == null)
				{
					return new AssessmentReturn(met: false)
					{
						DescriptionOfState = _locFile.Get("Return_ForceDestroyed", "Force destroyed!")
					};
				}
				global::Force spawnedForce = force.SpawnedForce;
				if (spawnedForce != null && !spawnedForce.Deleted)
				{
					// A mismatch between the spawned force's faction and the world-state force's
					// faction fails as captured before health is read.
					if (spawnedForce.FactionId == force.FactionId)
					{
						// The comparison is strictly greater. With FirstArguement 0.5, a repair
						// state of exactly 0.5 fails and 0.51 passes.
						if (spawnedForce.ZENLELIX.StateOfRepairAccountingForExtraDamage > Condition.FirstArguement)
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
					return new AssessmentReturn(met: false)
					{
						DescriptionOfState = _locFile.Format("Return_ForceCaptured", "Force ({0}) captured!", force.Name)
					};
				}
				// A force that has spawned before but has no live instance now is dead, and that
				// fails.
				if (force.Spawned)
				{
					return new AssessmentReturn(met: false)
					{
						DescriptionOfState = _locFile.Format("Return_ForceDead", "Force ({0}) dead!", force.Name)
					};
				}
				// An unspawned force is checked for capture against Condition.FactionId only when
				// that id AppearsValid.
				if (Condition.FactionId.AppearsValid && force.FactionId != Condition.FactionId)
				{
					return new AssessmentReturn(met: false)
					{
						DescriptionOfState = _locFile.Format("Return_ForceCaptured", "Force ({0}) captured!", force.Name)
					};
				}
				// A force that is neither spawned nor captured passes, so the condition holds
				// until the force appears.
				return new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Format("Return_ForceNotYetSpawned", "Force ({0}) not yet spawned", force.Name)
				};
			}
			// For assessment types other than ActiveInstance, health is never read. A present,
			// uncaptured force passes whether or not it has spawned.
			default:
				if (force == null)
				{
					return new AssessmentReturn(met: false)
					{
						DescriptionOfState = _locFile.Get("Return_ForceDestroyed", "Force destroyed!")
					};
				}
				// Here the capture check comes before the spawned check, the reverse of the
				// ActiveInstance order.
				if (Condition.FactionId.AppearsValid && force.FactionId != Condition.FactionId)
				{
					return new AssessmentReturn(met: false)
					{
						DescriptionOfState = _locFile.Format("Return_ForceCaptured", "Force ({0}) captured!", force.Name)
					};
				}
				if (force.Spawned)
				{
					return new AssessmentReturn(met: true)
					{
						DescriptionOfState = _locFile.Format("Return_ForceOK", "Force ({0}) alive", force.Name)
					};
				}
				return new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Format("Return_ForceOK", "Force ({0}) alive", force.Name)
				};
			}
		}

		static ConditionAssessment_ForceHealthAbove()
		{
			_locFile = Loc.GetFile("VictoryConditions_Assessments_ForceHealthAbove");
		}
	}
}
