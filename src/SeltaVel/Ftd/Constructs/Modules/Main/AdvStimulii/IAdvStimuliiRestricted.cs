/*
 * Registers and removes AdvStimuliiModule blocks, raises an enumStimulus, reads a bool GetLast per
 * stimulus, and exposes the module list, three float values and an AdvStimuliiControlSet of
 * Drives.
 */
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Modding;
using System.Collections.Generic;

namespace SeltaVel.Ftd.Constructs.Modules.Main.AdvStimulii
{
	public interface IAdvStimuliiRestricted : IRestrictedModuleInterface
	{
		void AddControllableBlock(AdvStimuliiModule b);

		void RemoveControllableBlock(AdvStimuliiModule b);

		void Stimulus(enumStimulus stim);

		bool GetLast(enumStimulus stim);

		List<AdvStimuliiModule> AdvStimuliiModules { get; }

		float Primary { get; }

		float Secondary { get; }

		float Tertiary { get; }

		AdvStimuliiControlSet Drives { get; }
	}
}
