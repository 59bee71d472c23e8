/*
 * Works out, once per process, the executable path and the boot script and game output paths
 * beside it. It also renames a file that has been read to a backup, so its original path becomes
 * free again.
 */
using System;
using System.IO;
using SeltaVel.Core.Logger;

namespace SeltaVel.Boot
{
	public static class BootHelper
	{
		public static BootPaths Paths { get; }
		static BootHelper()
		{
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			string bootScriptPath = "BootScript.json";
			// Only a second argument containing ".json" replaces the default, so a blueprint or
			// log path given alone keeps "BootScript.json".
			if (commandLineArgs.Length > 1 && commandLineArgs[1].Contains(".json"))
			{
				bootScriptPath = commandLineArgs[1];
			}
			Paths = new BootPaths(commandLineArgs[0], bootScriptPath);
		}

		public static void MakeBackupOfFileAndDeleteOriginal(string path)
		{
			string destFileName = path + "_backup";
			// An existing backup is removed first because File.Move fails when the destination
			// exists; e.g. "BootScript.json" becomes "BootScript.json_backup".
			if (File.Exists(destFileName))
			{
				File.Delete(destFileName);
			}
			File.Move(path, destFileName);
		}
	}
	public class BootPaths
	{
		public readonly string ExecutablePath;
		public readonly string ExecutableDirectory;
		public readonly string BootScriptPath;
		public readonly string GameOutputPath;
		public BootPaths(string executablePath, string bootScriptPath = "BootScript.json")
		{
			ExecutablePath = executablePath;
			ExecutableDirectory = Path.GetDirectoryName(executablePath);
			// Path.Combine returns a rooted second path unchanged, so a full script path passed on
			// the command line is kept as given.
			BootScriptPath = Path.Combine(ExecutableDirectory, bootScriptPath);
			GameOutputPath = Path.Combine(ExecutableDirectory, "GameOutput.json");
			AdvLogger.LogInfo(string.Concat(new string[]
			{
				this.ExecutablePath,
				"\n",
				this.ExecutableDirectory,
				"\n",
				this.BootScriptPath,
				"\n",
				this.GameOutputPath
			}), LogOptions.None);
		}
	}
}
