/*
 * Lets one process prepare a boot script for another copy of the game. The script is built in
 * memory, saved beside the executable and passed as the child's only argument. It counts as
 * consumed once the child has loaded it and renamed it away. Afterwards the child's output file is
 * read back and moved to a backup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SeltaVel.Boot.OutputLogs;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Logger.Consumers;
using Newtonsoft.Json;

namespace SeltaVel.Boot
{
	public class BootScriptWriter
	{
		private readonly BootPaths _paths;
		/// <summary>
		/// Shared by all instances; Interlocked keeps the suffix distinct even for writers created
		/// on several threads within the same timestamp.
		/// </summary>
		private static int _instanceCount = 0;
		public BootScript BootScript { get; } = new BootScript();
		public BootScriptWriter(string path)
		{
			string bootScriptPath = string.Format("BootScripts/BootScript_{0}_{1}.json", DateTime.Now.ToString(WrittenLogHelper.Format), Interlocked.Increment(ref BootScriptWriter._instanceCount));
			this._paths = new BootPaths(path, bootScriptPath);
		}
		public void Save()
		{
			// TypeNameHandling.Auto writes type names so interface-typed settings and instructions
			// come back as their concrete classes.
			Helper.Write(this._paths.BootScriptPath, this.BootScript, TypeNameHandling.Auto, Formatting.Indented, PreserveReferencesHandling.None, DefaultValueHandling.Include);
		}
		public bool HasBeenConsumed()
		{
			// The child renames the script to a backup right after reading it, so the file's
			// absence is the consumption signal.
			return !File.Exists(this._paths.BootScriptPath);
		}
		public Process BootAnotherGame()
		{
			if (!File.Exists(this._paths.ExecutablePath))
			{
				throw new Exception("The executable (" + this._paths.ExecutablePath + ") does not exist");
			}
			if (!Directory.Exists(this._paths.ExecutableDirectory))
			{
				throw new Exception("The executable directory (" + this._paths.ExecutableDirectory + ") does not exist");
			}
			Process process = new Process();
			process.StartInfo.FileName = this._paths.ExecutablePath;
			// The quoted full path contains ".json", which makes the child's BootHelper adopt it
			// as its script path.
			process.StartInfo.Arguments = "\"" + this._paths.BootScriptPath + "\"";
			process.StartInfo.WorkingDirectory = this._paths.ExecutableDirectory;
			process.StartInfo.CreateNoWindow = false;
			process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			process.StartInfo.UseShellExecute = false;
			process.Start();
			process.PriorityBoostEnabled = true;
			process.PriorityClass = ProcessPriorityClass.RealTime;
			return process;
		}
		public async Task WaitUntilConsumed(int interval = 100)
		{
			while (!this.HasBeenConsumed())
			{
				await Task.Delay(interval);
			}
		}
		public GameOutput ReadOutputFile()
		{
			if (!File.Exists(this._paths.GameOutputPath))
			{
				return null;
			}
			GameOutput result = Helper.Convert<GameOutput>(this._paths.GameOutputPath, TypeNameHandling.Auto, PreserveReferencesHandling.None, null);
			// Moving the output away means a later call returns null until the child writes a new
			// file.
			BootHelper.MakeBackupOfFileAndDeleteOriginal(this._paths.GameOutputPath);
			return result;
		}
	}
}
