/*
 * Passes once RespawnManager.PrimaryPlayerDeaths reports one or more deaths, and fails otherwise.
 * The text comes from a localisation file loaded in the static constructor.
 */
using SeltaVel.Ftd.Avatar.Respawning;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	public class ConditionAssessment_AnyPlayerDead : ConditionAssessment
	{
		public static ILocFile _locFile;

		public ConditionAssessment_AnyPlayerDead(ConditionSettings condition, InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}

		public override string GetDescription()
		{
			return _locFile.Get("Return_Description", "Any player dead");
		}

		protected override AssessmentReturn GetCurrentStatus()
		{
			// A count of 1 or more passes and 0 fails. Nothing is latched, so the result follows
			// the count at each call.
			if (RespawnManager.PrimaryPlayerDeaths() >= 1)
			{
				return new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Get("Return_PlayerDied", "Player died...")
				};
			}
			return new AssessmentReturn(met: false)
			{
				DescriptionOfState = _locFile.Get("Return_PlayersAlive", "Players alive and well!")
			};
		}

		/// <summary>
		/// Runs before the type is first used, so _locFile is set before any text is built.
		/// </summary>
		static ConditionAssessment_AnyPlayerDead()
		{
			_locFile = Loc.GetFile("VictoryConditions_Assessments_AnyPlayerDead");
		}
	}
}
