/*
 * Builds autosave requests for the player's constructs and writes the blueprints on a dedicated
 * thread. A recurring game event calls ConsiderRunning, which either runs AutosaveCleaner and
 * returns, or, in designer sessions with autosave on, passes every construct to ConsiderCandidate.
 * Each accepted construct is queued as a request and the thread's wait handle is set. Update then
 * drains the queue, saves each blueprint and blocks until the handle is set again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.Main.Settings;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Special.InfoStore;

namespace SeltaVel.Ftd.Autosave
{
	//takes constructs, decides whether there are eligible for saving, assembles FileInfo, sends it for saving
	public class VehicleAutosave : DedicatedThread
	{
		public static ILocFile _locFile;

		static VehicleAutosave()
		{
			_locFile = Loc.GetFile("Game_Autosave");
		}

		/// <summary>
		/// Keyed by blueprint name, so constructs sharing a name share the save timers. Change
		/// counters inside are tracked per UniqueId.
		/// </summary>
		private Dictionary<string, AutoSaveInfo> _dictionary = new Dictionary<string, AutoSaveInfo>();

		/// <summary>
		/// Used both to build file names and by AutosaveCleaner to parse them back. Files named
		/// under a different format are ignored by the cleaner.
		/// </summary>
		static public string DateFormatCode = "(yyyy-MM-dd) (HH_mm)";


		private MVehicleAutosave _options;
		static private VehicleAutosave _instance = null;

		static public VehicleAutosave Instance
		{
			get
			{
				return _instance ?? (_instance = new VehicleAutosave());
			}
		}

		/// <summary>
		/// A concurrent queue is used because ConsiderAll enqueues on the caller's thread while
		/// Update dequeues on the dedicated thread.
		/// </summary>
		private ConcurrentQueue<AutosaveRequest> _autosaveRequests = new ConcurrentQueue<AutosaveRequest>();
		private RealTime CleanTimer = new RealTime();

		private VehicleAutosave() : base("Vehicle autosave")
		{
			TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Last, TearDown);
			GameEvents.Twelve_Minute.RegWithEvent(ConsiderRunning);
			_options = ProfileManager.Instance.GetModule<MVehicleAutosave>();

		}

		private void TearDown()
		{
			_instance = null;
			GameEvents.Twelve_Minute.UnregWithEvent(ConsiderRunning);
		}


		/// <summary>
		/// Each request's exception is logged so one failed save does not stop the rest. WaitOne
		/// then sleeps until the next Set.
		/// </summary>
		protected override void Update()
		{
			while (_autosaveRequests.TryDequeue(out var request))
			{
				try
				{
					SaveThis(request);
				}
				catch (Exception e)
				{
					AdvLogger.LogException("Autosave exception", e, SeltaVel.Core.Logger.LogOptions.FileOnly | SeltaVel.Core.Logger.LogOptions.NoStackTrace);
				}
			}

			WaitHandle.WaitOne();

		}

		public void ConsiderRunning(ITimeStep dt)
		{
			// When the clean timer has run past 300, the call cleans and returns without
			// considering any saves.
			if (CleanTimer.Since > 60f * 5f)
			{
				CleanTimer.Now();
				var cleaner = new AutosaveCleaner();
				var numberCleanedUp = cleaner.Clean();
				AdvLogger.LogEvent($"Cleaned {numberCleanedUp} autosaves");
				return;
			}

			if (_options.Mode == AutosaveMode.Off)
				return;

			if (!InstanceSpecification.i.Header.IsSinglePlayerDesigner && InstanceSpecification.i.Header.CommonSettings.DesignerOptions != DesignerOptions.MultiplayerDesigner)
				return;

			var folder = Assets.Scripts.Persistence.GameFolders.GetPlayerAutosaveSource(false);

			ConsiderAll(StaticConstructablesManager.constructables);

		}

		public void ConsiderAll(List<MainConstruct> allConstructs)
		{
			foreach (var construct in allConstructs)
            {
                	if (ConsiderCandidate(construct, out string name, out string folderName))
					{
						var request = new AutosaveRequest(construct, name, folderName);
						_autosaveRequests.Enqueue(request);
						WaitHandle.Set();
					}


			}
		}


		private void SaveThis(AutosaveRequest request)
		{
			var blueprint = BlueprintConverter.Convert(request.MainConstruct, true);

			var folder = Assets.Scripts.Persistence.GameFolders.GetPlayerBlueprintAutosaveFolder(false).CreateFolder(request.FolderName);
			var file = folder.GetFile(request.Name, true);
			// An existing file with the same name is left untouched. Names only go down to the
			// minute, so a second save in the same minute is skipped.
			if (!file.Exists)
			{
				file.Save(blueprint);
			}


		}

		/// <summary>
		/// Checks run in order: player team, not a drone, spawned more than 60 ago, options allow
		/// it, design changed for this UniqueId, last save more than 70 ago, and the design not
		/// seen unchanged within the last 30.
		/// </summary>
		public bool ConsiderCandidate(MainConstruct construct, out string name, out string folderName)
		{
			name = null;
			folderName = null;

			if (construct.GetTeam() != GAME_STATE.MyTeam)
				return false;

			if (construct.GetForce().MothershipAndDrone.IsDrone)
				return false;

			//Don't try to maintain autosaves right from the block spawn-in
			if (construct.SpawnTime.Since <= 60)
				return false;

			if (!OptionsAreConfiguredToSave(_options.Mode, construct.Settings.AutosaveOptIn))
				return false;


			var id = construct.GetBlueprintName();

			if (!_dictionary.TryGetValue(id, out var info))
			{
				info = new AutoSaveInfo(construct.SpawnTime.Last);
				_dictionary.Add(id, info);
			}

			var dateTime = DateTime.Now;
			// An unchanged design refreshes LastTimeDesignWasTheSame, which holds off the 30 check
			// after the next change.
			if (construct.DesignChangeCounter <= info.GetChangeCounter(construct.UniqueId))
			{
				info.LastTimeDesignWasTheSame.Now();
				return false;
			}

			if (info.LastSave.Since <= 70)
				return false;

			if (info.LastTimeDesignWasTheSame.Since <= 30)
				return false;

			// Timers and counter are updated before the request is queued, so a save that fails is
			// not retried until the design changes again.
			info.LastSave.Now();
			info.SetChangeCounter(construct.UniqueId, construct.DesignChangeCounter);

			name = FileNameGen(id, dateTime);

			folderName = GetFolderName(id);

			InfoStore.Add(_locFile.Format("Info_Autosaving", "Autosaving {0}", name));

			return true;
		}

		private bool OptionsAreConfiguredToSave(AutosaveMode global, AutosaveOptIn construct)
		{
			switch (global)
			{
				case AutosaveMode.ConstructAuto:
					// ConstructAuto accepts any opt-in value above zero, ConstructManual accepts
					// only MyTeam, and an unknown mode throws.
					return (int)construct > 0;
				case AutosaveMode.ConstructManual:
					return construct == AutosaveOptIn.MyTeam;
				case AutosaveMode.Off:
					return false;
				default:
					throw new ArgumentOutOfRangeException(nameof(global), global, null);
			}
		}


		public static string FileNameGen(string blueprint, DateTime dateTime)
		{
			string blerp = Strings.CleanStringFilenameNoFullStop(blueprint);

			if (blerp.Length > 48)
			{
				blerp = blerp.ShortenString(48, "");
			}

			return blerp + " " + dateTime.ToString(DateFormatCode);

		}

		public static string GetFolderName(string blueprint)
		{
			string blerp = Strings.CleanStringDirectoryFileName(blueprint);

			// Names over 36 characters are shortened with a hash string passed as the suffix
			// argument, so long names sharing a prefix get different folders.
			if (blerp.Length > 36)
			{
				string hash = GetHashString(blerp);
				return blerp.ShortenString(36 - hash.Length, hash);
			}

			return blerp;

		}

		public static byte[] GetHash(string inputString)
		{
			using (HashAlgorithm algorithm = SHA256.Create())
				return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
		}

		public static string GetHashString(string inputString)
		{
			byte[] data = GetHash(inputString);
			// Takes the first four bytes of the SHA-256 hash as a uint, modulo 1000000, which
			// gives at most six decimal digits.
			return (BitConverter.ToUInt32(data, 0) % 1000000u).ToString();
		}

	}
}
