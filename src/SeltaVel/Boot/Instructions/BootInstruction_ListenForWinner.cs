/*
 * Blocks the instruction queue until the custom battle reports it has finished. It then records
 * the winning team index as game output, which is written to the output file at once.
 */
using SeltaVel.Boot.OutputLogs;
using SeltaVel.Ftd.Modes.CustomBattleMode;

namespace SeltaVel.Boot.Instructions
{
	public class BootInstruction_ListenForWinner : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			if (CustomBattleModeProgression.State._hasFinished)
			{
				GameOutputWriter.AddOutput(new GameOutput_SaltyBets
				{
					WinningTeam = CustomBattleModeProgression.State.WinningTeamIndex
				});
				return InstructionState.Done;
			}
			return InstructionState.InProgress;
		}
	}
}
