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
			int i = this.Settings.Count;
			int num = 0;
			while (num < i)
			{
				if (this.Settings[num].Apply(time))
				{
					this.Settings.RemoveAt(num);
					num--;
					i--;
				}
				num++;
			}
		}
	}
}
