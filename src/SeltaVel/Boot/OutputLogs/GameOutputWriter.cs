/*
 * Keeps this process's single output collection and rewrites the whole output file after each
 * added entry. The file therefore always lists every entry so far for
 * BootScriptWriter.ReadOutputFile.
 */
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using Newtonsoft.Json;

namespace SeltaVel.Boot.OutputLogs
{
	public static class GameOutputWriter
	{
		public static GameOutput OurOutput = new GameOutput();
		public static void AddOutput(IGameOutput output)
		{
			GameOutputWriter.OurOutput.Outputs.Add(output);
			GameOutputWriter.Write();
		}
		public static void Write()
		{
			Helper.Write(BootHelper.Paths.GameOutputPath, GameOutputWriter.OurOutput, TypeNameHandling.Auto, Formatting.Indented, PreserveReferencesHandling.None, DefaultValueHandling.Include);
		}
	}
}
