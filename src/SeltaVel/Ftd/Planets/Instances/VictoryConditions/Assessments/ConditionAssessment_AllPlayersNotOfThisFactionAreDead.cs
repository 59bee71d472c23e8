/*
 * Condition assessment that is met when every player outside a given faction is dead. When
 * connected, it asks MultiplayerManager whether all players are dead while ignoring the
 * condition's FactionId. While disconnected, it works from the local team and the primary player's
 * death count. Descriptions use the faction's abbreviated name when the FactionId appears valid
 * and generic wording otherwise.
 */
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Avatar.Respawning;
using SeltaVel.Core;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	using Localisation;

	public class ConditionAssessment_AllPlayersNotOfThisFactionAreDead : ConditionAssessment
	{
		public ConditionAssessment_AllPlayersNotOfThisFactionAreDead(ConditionSettings condition,
			InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}
		
		public static ILocFile _locFile = Loc.GetFile("VictoryConditions_Assessments_AllPlayersDeadNotOfAFaction");

		public override string GetDescription()
		{
			if (SpecificFaction)
			{
				return _locFile.Format("Return_DescriptionFaction", "All non-{0} players killed in action", FactionName);
			}
			else
			{
				return _locFile.Get("Return_DescriptionAll", "All players killed in action",true);
			}
		}

		private bool SpecificFaction
		{
			get => this.Condition.FactionId.AppearsValid;
		}

		private string FactionName 
		{
			get => this.Condition.FactionId.FactionSpec().AbreviatedName;
		}

		protected override AssessmentReturn GetCurrentStatus()
		{
			if (Net.IsDisconnected)
			{
				// While disconnected, the condition stays unmet if the configured faction is the
				// local team, because the local player is then the one excluded. It also stays
				// unmet if the primary player has no deaths. For example, a condition set for some
				// other faction becomes met after the primary player's first death.
				if (Condition.FactionId == GAME_STATE.MyTeam || RespawnManager.PrimaryPlayerDeaths() == 0)
				{
					return new AssessmentReturn(false)
					{
						DescriptionOfState = _locFile.Format("Return_PlayersAliveDisconnected", "Non-{0} players alive and well!", FactionName)
					};
				}
				return new AssessmentReturn(true)
				{
					DescriptionOfState = _locFile.Format("Return_PlayerDiedDisconnected", "All non-{0} players killed in action", FactionName)
				};
			}

			if (SpecificFaction)
			{
				// AreAllPlayersDeadIgnoring receives the faction to leave out of the check.
				var status = MultiplayerManager.Instance.Players.AreAllPlayersDeadIgnoring(this.Condition.FactionId);
	            if (status)
	            {
		            return new AssessmentReturn(true)
		            {
			            DescriptionOfState = _locFile.Format("Return_PlayerDiedSpecific", "All non-{0} players died", FactionName)
		            };
	            }
	            
	            return new AssessmentReturn(false)
	            {
		            DescriptionOfState = _locFile.Format("Return_PlayersAliveSpecific", "Non-{0} players alive and well!",FactionName)
	            };
			}
			else
			{
				// Same call as the specific branch, made with a FactionId that does not appear
				// valid. Only the messages differ.
				var status = MultiplayerManager.Instance.Players.AreAllPlayersDeadIgnoring(this.Condition.FactionId);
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
