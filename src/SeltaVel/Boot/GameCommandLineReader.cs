/*
 * Builds a boot script from the command line. Only a single extra argument that names an existing
 * file is interpreted, and only by its extension.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Boot.Instructions;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;

namespace SeltaVel.Boot
{
	public static class GameCommandLineReader
	{
		public static BootScript GenerateBootScript()
		{
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			AdvLogger.LogInfo("Command line args are: " + Strings.CommaSeparate<string>(commandLineArgs, (string s) => s, true), LogOptions.None);
			if (commandLineArgs.Length == 1)
			{
				return null;
			}
			if (commandLineArgs.Length == 2)
			{
				List<IBootInstruction> list = new List<IBootInstruction>();
				GameCommandLineReader.InterpretSingleArg(commandLineArgs[1], list);
				BootScript bootScript = new BootScript();
				bootScript.AddSteps(list);
				return bootScript;
			}
			// Two or more extra arguments yield no script.
			return null;
		}
		private static void InterpretSingleArg(string s, List<IBootInstruction> instructions)
		{
			// A missing file or an unmatched extension leaves the list empty, so the returned
			// script has no steps and is unhooked on its first tick.
			if (System.IO.File.Exists(s))
			{
				// Takes the text after the last '.'; e.g. "C:/ships/a.blueprint" gives
				// "blueprint", and a name without a dot gives the whole string.
				string text = s.Split(new char[]
				{
					'.'
				})[s.Split(new char[]
				{
					'.'
				}).Length - 1];
				if (text.Contains("blueprint"))
				{
					instructions.Add(new BootInstruction_GoToDesigner());
					instructions.Add(new BootInstruction_LoadVehicle
					{
						FileToLoad = s
					});
					return;
				}
				if (text.Contains("txt"))
				{
					instructions.Add(new BootInstruction_OpenLog
					{
						FileToLoad = s
					});
					return;
				}
			}
		}
	}
}
