/*
 * Asks the mode changer for an immediate switch to custom battle mode and reports Done at once,
 * without waiting for the switch to complete.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Ftd.Modes.Changing;

namespace SeltaVel.Boot.Instructions
{
	public class BootInstruction_CustomBattle : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			ModeChanger.Instance.InitiateChangeSequence(new CustomBattleModeChangeSequence(), new BasicOptions
			{
				ImmediateChange = true
			});
			return InstructionState.Done;
		}
	}
}
