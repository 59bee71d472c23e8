/*
 * Opens the log viewer on the single file named by FileToLoad, wrapped in a one-item list, and
 * finishes in one tick.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Examples.Log;

namespace SeltaVel.Boot.Instructions
{
	public class BootInstruction_OpenLog : AbstractBootInstruction
	{
		public string FileToLoad { get; set; } = "";
		public override InstructionState Run()
		{
			LogUi logUi = new LogUi(new LogFinderList(new List<FileInfo>
			{
				new FileInfo(this.FileToLoad)
			}));
			logUi.ActivateGui(GuiActivateType.Single);
			return InstructionState.Done;
		}
	}
}
