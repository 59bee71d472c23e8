// Stand-in for the engine's Debug, written from its callers: messages go to Application.logMessageReceived and the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		private sealed class ConsoleLogger : ILogger
		{
			public bool logEnabled { get; set; } = true;
			public LogType filterLogType { get; set; } = LogType.Log;

			public void Log(LogType logType, object message)
			{
				Exception exception = message as Exception;
				// The log message event is raised before logEnabled is checked, and filterLogType
				// is never read, so every message reaches it here; Unity's logger drops disabled
				// or filtered messages before they are logged or reported.
				Application.RaiseLogMessage(exception != null ? exception.GetType().Name + ": " + exception.Message : message == null ? "Null" : message.ToString(),
					exception != null ? exception.StackTrace ?? "" : "", logType);
				if (!logEnabled)
				{
					return;
				}
				string text = message == null ? "Null" : message.ToString();
				if (logType == LogType.Log)
				{
					Console.Out.WriteLine(text);
				}
				else
				{
					Console.Error.WriteLine(logType + ": " + text);
				}
			}
		}

		private static readonly ILogger s_Logger = new ConsoleLogger();

		public static ILogger unityLogger
		{
			get { return s_Logger; }
		}

		/// <summary>
		/// Fixed at false here; Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message)
		{
			s_Logger.Log(LogType.Log, message);
		}

		public static void Log(object message, Object context)
		{
			s_Logger.Log(LogType.Log, message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			s_Logger.Log(LogType.Log, string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			s_Logger.Log(LogType.Warning, message);
		}

		public static void LogWarning(object message, Object context)
		{
			s_Logger.Log(LogType.Warning, message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			s_Logger.Log(LogType.Warning, string.Format(format, args));
		}

		public static void LogError(object message)
		{
			s_Logger.Log(LogType.Error, message);
		}

		public static void LogError(object message, Object context)
		{
			s_Logger.Log(LogType.Error, message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			s_Logger.Log(LogType.Error, string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			s_Logger.Log(LogType.Exception, exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			s_Logger.Log(LogType.Exception, exception);
		}

		public static void Assert(bool condition)
		{
			if (!condition)
			{
				s_Logger.Log(LogType.Assert, "Assertion failed");
			}
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition)
			{
				s_Logger.Log(LogType.Assert, message);
			}
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}

		public static void Break()
		{
		}
	}
}
