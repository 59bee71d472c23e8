/*
 * Base for rules that check every existing vehicle of every team each step. Each offender is
 * charged penalty points, either on the vehicle itself or on its team depending on
 * PointsCountType.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Modes.CustomBattleMode;

namespace SeltaVel.Ui.CustomBattleMode
{
	public abstract class ConstructFDRule : FDRule
	{
		protected sealed override void RunInternal(ITimeStep dt, CustomBattleModeState state)
		{
			float penaltyThisStep = PenaltyPointsPerSecond * dt.DeltaTime;
			foreach (CustomBattleTeam team in state.Teams)
			{
				foreach (CustomBattleVehicle existingVehicle in team.ExistingVehicles)
				{
					if (BreaksRule(existingVehicle, state))
					{
						if (state.Settings.Rules.PointsCountType == CustomBattleRules.PenaltyPointsCountType.PerForce)
						{
							existingVehicle.PenaltyPoints += penaltyThisStep;
							TryDisqualify(existingVehicle, state);
						}
						else
						{
							// Team points grow once per offending vehicle, so two offenders on one
							// team double the team's rate.
							team.PenaltyPoints += penaltyThisStep;
							TryDisqualify(team, state);
						}
					}
				}
			}
		}

		protected abstract bool BreaksRule(CustomBattleVehicle vehicle, CustomBattleModeState state);
	}
}
