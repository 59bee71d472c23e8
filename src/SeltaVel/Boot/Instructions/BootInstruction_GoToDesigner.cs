/*
 * Requests an immediate switch to the designer with SpawnVanilla off; the command-line reader
 * queues it before a vehicle load for blueprint files.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Ftd.Modes.Changing;

namespace SeltaVel.Boot.Instructions
{
	public class BootInstruction_GoToDesigner : IBootInstruction
	{
		public InstructionState Run()
		{
			ModeChanger.Instance.InitiateChangeSequence(new DesignerLoadRequest
			{
				SpawnVanilla = false
			}, new BasicOptions
			{
				ImmediateChange = true
			});
			return InstructionState.Done;
		}
	}
}
