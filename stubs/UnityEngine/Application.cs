// Stand-in for the engine's Application, written from its callers: the data, persistent and streaming paths are
// real folders under a root that the program's start sets with SetRootFolder.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		private static string s_Root = Path.Combine(AppContext.BaseDirectory, "data-root");

		// Sets the folder under which dataPath, persistentDataPath, streamingAssetsPath and temporaryCachePath lie.
		public static void SetRootFolder(string root)
		{
			s_Root = Path.GetFullPath(root);
		}

		public static string RootFolder
		{
			get { return s_Root; }
		}

		private static string Folder(params string[] parts)
		{
			string path = s_Root;
			foreach (string part in parts)
			{
				path = Path.Combine(path, part);
			}
			Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}

		public static string dataPath
		{
			get { return Folder("Data"); }
		}

		public static string streamingAssetsPath
		{
			get { return Folder("Data", "StreamingAssets"); }
		}

		public static string persistentDataPath
		{
			get { return Folder("Persistent"); }
		}

		public static string temporaryCachePath
		{
			get { return Folder("Temp"); }
		}

		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					return RuntimePlatform.WindowsPlayer;
				}
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
				{
					return RuntimePlatform.OSXPlayer;
				}
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static string version { get; set; } = "0.0.0";

		public static string productName { get; set; } = "Game";

		public static string companyName { get; set; } = "";

		public static string unityVersion
		{
			get { return "stand-in"; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isBatchMode
		{
			// Always true here; Unity gives true only when run in batch mode.
			get { return true; }
		}

		public static bool isFocused
		{
			get { return true; }
		}

		public static bool runInBackground { get; set; }

		public static int targetFrameRate { get; set; } = -1;

		public static SystemLanguage systemLanguage
		{
			// Fixed to English; Unity reports the operating system's language.
			get { return SystemLanguage.English; }
		}

		public static bool IsQuitting { get; private set; }

		public static event Action quitting;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Raised for each message the engine logs (Debug and the exceptions that behaviours throw).</summary>
		public static event LogCallback logMessageReceived;

		internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}

		public static void Quit()
		{
			if (IsQuitting)
			{
				return;
			}
			IsQuitting = true;
			FrameLoop.Quit();
			if (quitting != null)
			{
				quitting();
			}
		}

		public static void Quit(int exitCode)
		{
			// exitCode is ignored; Unity hands it to the process as its exit code.
			Quit();
		}

		public static void OpenURL(string url)
		{
			// Only logs the link; Unity opens it with the system's handler.
			Debug.Log("OpenURL: " + url);
		}
	}
}
