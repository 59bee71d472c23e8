// Replacement for the framework's AdvLogger (the game's log: a text file, the console, screen messages and popups), written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SeltaVel.Core.Logger
{
	public static class AdvLogger
	{
		static readonly object Sync = new object();
		static readonly HashSet<string> AlreadyLogged = new HashSet<string>();
		static Action<string> _hud;
		static Action<string, string, string, Exception> _popup;
		static bool _loud;
		static bool _email;

		/// <summary>The file the log is being written to.</summary>
		public static FileInfo CurrentLogFile { get; private set; } = new FileInfo(Path.Combine(Path.GetTempPath(), "game_log.txt"));

		/// <summary>How many errors and warnings have been logged this session.</summary>
		public static int WorryingLogs { get; private set; }

		public static void InitTextLog(string path, bool loudMode)
		{
			lock (Sync)
			{
				CurrentLogFile = new FileInfo(path);
				if (CurrentLogFile.Directory != null)
				{
					CurrentLogFile.Directory.Create();
				}
				_loud = loudMode;
				File.WriteAllText(CurrentLogFile.FullName, "Log started " + DateTime.Now + Environment.NewLine);
			}
		}

		public static void InitHud(Action<string> hud, bool loudMode)
		{
			_hud = hud;
			_loud |= loudMode;
		}

		public static void InitPopupHandling(Action<string, string, string, Exception> popup, bool loudMode)
		{
			_popup = popup;
			_loud |= loudMode;
		}

		public static void InitEmail(bool loudMode)
		{
			_email = true;
			_loud |= loudMode;
		}

		/// <summary>Engine log messages (errors and exceptions that behaviours throw among them) come to the log once registered.</summary>
		public static void RegisterWithUnityLogSystem()
		{
			UnityEngine.Application.logMessageReceived += (condition, stackTrace, type) =>
			{
				string level = type == UnityEngine.LogType.Log ? "INFO" : type == UnityEngine.LogType.Warning ? "WARNING" : type == UnityEngine.LogType.Exception ? "EXCEPTION" : "ERROR";
				Write(level, stackTrace.Length > 0 ? condition + Environment.NewLine + stackTrace : condition, null, default(LogOptions));
			};
		}

		public static void LogInfo(string message, LogOptions options = default(LogOptions))
		{
			Write("INFO", message, null, options);
		}

		public static void LogEvent(string message, LogOptions options = default(LogOptions))
		{
			Write("EVENT", message, null, options);
		}

		public static void LogWarning(this string message, LogOptions options = default(LogOptions))
		{
			Write("WARNING", message, null, options);
		}

		public static void LogError(string message, LogOptions options = default(LogOptions))
		{
			Write("ERROR", message, null, options);
		}

		public static void LogException(string message, Exception exception, LogOptions options = default(LogOptions))
		{
			Write("EXCEPTION", message, exception, options);
		}

		public static void LogFileSystemError(string message, LogOptions options = default(LogOptions))
		{
			Write("FILE SYSTEM ERROR", message, null, options);
		}

		public static void Log(LogPriority priority, string message, LogOptions options = default(LogOptions))
		{
			Write(priority.ToString().ToUpperInvariant(), message, null, options);
		}

		public static void Log(LogPriority priority, string message, Exception exception, LogOptions options = default(LogOptions))
		{
			Write(priority.ToString().ToUpperInvariant(), message, exception, options);
		}

		static void Write(string level, string message, Exception exception, LogOptions options)
		{
			string line;
			lock (Sync)
			{
				if (options.WriteOnlyOnce && !AlreadyLogged.Add(level + message))
				{
					return;
				}
				if (level == "WARNING" || level == "ERROR" || level == "EXCEPTION" || level == "FILE SYSTEM ERROR" || level == "HIGH")
				{
					WorryingLogs++;
				}
				StringBuilder sb = new StringBuilder();
				sb.Append(DateTime.Now.ToString("HH:mm:ss.fff")).Append(' ').Append(level).Append(": ").Append(message);
				if (exception != null)
				{
					sb.AppendLine().Append(exception);
				}
				if (options.AddsStackTrace)
				{
					sb.AppendLine().Append(Environment.StackTrace);
				}
				line = sb.ToString();
				if (options.WritesToFile || exception != null || level != "INFO")
				{
					try
					{
						File.AppendAllText(CurrentLogFile.FullName, line + Environment.NewLine);
					}
					catch (IOException)
					{
					}
					catch (UnauthorizedAccessException)
					{
					}
				}
				if (options.WritesToConsole || _loud)
				{
					Console.WriteLine(line);
				}
			}
			// A developers' message is shown only in the loud mode the game starts its logging in for developers (debug
			// builds and unit tests).
			bool shown = !options.DeveloperOnly || _loud;
			if (shown && options.WritesToScreen && _hud != null)
			{
				_hud(message);
			}
			if (shown && options.ShowsPopup && _popup != null)
			{
				_popup(level, message, exception != null ? exception.StackTrace : Environment.StackTrace, exception);
			}
		}
	}
}
