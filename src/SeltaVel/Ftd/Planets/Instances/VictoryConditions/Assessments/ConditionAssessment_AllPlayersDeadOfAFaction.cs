/*
 * Condition assessment that is met when MultiplayerManager reports all players dead for the
 * condition's FactionId, or, while disconnected, when the primary player has died. GetDescription
 * and GetCurrentStatus both branch on SpecificFaction, which is true only when that FactionId
 * appears valid. Each status is an AssessmentReturn whose constructor flag marks the condition as
 * met or unmet and whose DescriptionOfState is a localised message.
 */
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Avatar.Respawning;
using SeltaVel.Core;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	using Localisation;

	public class ConditionAssessment_AllPlayersDeadOfAFaction : ConditionAssessment
	{
		public ConditionAssessment_AllPlayersDeadOfAFaction(ConditionSettings condition,
			InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}
		
		public static ILocFile _locFile = Loc.GetFile("VictoryConditions_Assessments_AllPlayersDeadOfAFaction");

		public override string GetDescription()
		{
			// A valid faction puts its abbreviated name into the text, and otherwise the generic
			// wording is used.
			if (SpecificFaction)
			{
				return _locFile.Format("Return_DescriptionFaction", "All {0} players dead", FactionName);
			}
			else
			{
				return _locFile.Get("Return_DescriptionAll", "All players dead",true);
			}
		}
		
		private bool SpecificFaction
		{
			get => this.Condition.FactionId.AppearsValid;
		}

		private string FactionName
		{
			// Resolved through FactionSpec on every read. In this class it is only read inside
			// SpecificFaction branches, where the ID appears valid.
			get => this.Condition.FactionId.FactionSpec().AbreviatedName;
		}

		protected override AssessmentReturn GetCurrentStatus()
		{
			// While disconnected, the faction setting is ignored. A death count of 1 or more for
			// the primary player meets the condition, and 0 leaves it unmet.
			if (Net.IsDisconnected)
			{
				if (RespawnManager.PrimaryPlayerDeaths() >= 1)
				{
					return new AssessmentReturn(true)
					{
						DescriptionOfState = _locFile.Get("Return_PlayerDiedDisconnected", "Player died...",true)
					};
				}
				return new AssessmentReturn(false)
				{
					DescriptionOfState = _locFile.Get("Return_PlayersAliveDisconnected", "Players alive and well!",true)
				};
			}

			if (SpecificFaction)
			{
				var status = MultiplayerManager.Instance.Players.AreAllPlayersDead(this.Condition.FactionId);
				if (status)
				{
					var outState = new AssessmentReturn(true)
					{
						DescriptionOfState = _locFile.Format("Return_PlayerDiedSpecific", "All {0} players died", FactionName)
					};
	                                
					return outState;
				}
		            
				var playersAliveState = new AssessmentReturn(false)
				{
					DescriptionOfState = _locFile.Format("Return_PlayersAliveSpecific", "{0} players alive and well!",FactionName)
				};

				return playersAliveState;
			}
			else
			{
				// Both branches make the same AreAllPlayersDead call with the condition's
				// FactionId and differ only in the message attached to the result.
				var status = MultiplayerManager.Instance.Players.AreAllPlayersDead(this.Condition.FactionId);
				if (status)
				{
					return new AssessmentReturn(true)
					{
						DescriptionOfState = _locFile.Get("Return_PlayerDiedAll", "All players died",true)
					};
				}
	            
				return new AssessmentReturn(false)
				{
					DescriptionOfState = _locFile.Get("Return_PlayersAliveAll", "Players alive and well!",true)
				};	
			}
		}
	}
}
