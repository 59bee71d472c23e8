/*
 * Holds a queue of instructions run in order, and a list of settings in which each setting is
 * dropped once it reports itself applied.
 */
using System.Collections.Generic;
using SeltaVel.Boot.Instructions;
using SeltaVel.Boot.Settings;

namespace SeltaVel.Boot
{
	public class BootScript
	{
		public List<IBootSetting> Settings { get; set; } = new List<IBootSetting>();
		public List<IBootInstruction> Instructions { get; set; } = new List<IBootInstruction>();
		public void AddSteps(List<IBootInstruction> instructions)
		{
			this.Instructions.AddRange(instructions);
		}
		public void AddStep(IBootInstruction instruction)
		{
			this.Instructions.Add(instruction);
		}
		public void AddSetting(IBootSetting setting)
		{
			this.Settings.Add(setting);
		}
		public void ApplySettings(SettingTime time)
		{
			int settingCount = this.Settings.Count;
			int index = 0;
			while (index < settingCount)
			{
				// A setting returning true is removed and the index stepped back, so the next one,
				// now shifted down, is not skipped; e.g. [A true, B false] keeps only B for a
				// later time.
				if (this.Settings[index].Apply(time))
				{
					this.Settings.RemoveAt(index);
					index--;
					settingCount--;
				}
				index++;
			}
		}
	}
}
