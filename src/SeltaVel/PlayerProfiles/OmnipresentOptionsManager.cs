using System;
using System.IO;
using Newtonsoft.Json;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Core.Constants;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Reads the options of the whole installation from the game's root folder the first time they
	/// are asked for, and writes them back when they change. A first start gets a new unique user id.
	/// </summary>
	public class OmnipresentOptionsManager
	{
		private const string FileName = "omnipresent.options";

		private static OmnipresentOptionsManager _instance;

		private readonly object _lock = new object();

		public static OmnipresentOptionsManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new OmnipresentOptionsManager();
				}
				return _instance;
			}
		}

		public OmnipresentOptions Options { get; private set; }

		private static string FilePath => Path.Combine(Get.PermanentPaths.RootDir().FullName, FileName);

		private OmnipresentOptionsManager()
		{
			Options = Load();
			if (string.IsNullOrEmpty(Options.UniqueUserId))
			{
				Options.UniqueUserId = Guid.NewGuid().ToString();
				SaveOptions();
			}
		}

		private static OmnipresentOptions Load()
		{
			string path = FilePath;
			if (File.Exists(path))
			{
				OmnipresentOptions read = JsonConvert.DeserializeObject<OmnipresentOptions>(File.ReadAllText(path));
				if (read != null)
				{
					return read;
				}
			}
			return new OmnipresentOptions();
		}

		public void SaveOptions()
		{
			lock (_lock)
			{
				string path = FilePath;
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, JsonConvert.SerializeObject(Options, Formatting.Indented));
			}
		}

		public void MapGeneratedPleaseSave(string planetGuid, string planetVersion)
		{
			Options.NoteMapGenerated(planetGuid, planetVersion);
			SaveOptions();
		}

		public void UpdateNoticesMadePleaseSave(V version)
		{
			Options.NoteNoticesVersion(version);
			SaveOptions();
		}
	}
}
