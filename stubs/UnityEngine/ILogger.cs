// Stand-in for the engine's ILogger, written from its callers: the console logger that Debug writes through.
namespace UnityEngine
{
	public interface ILogger
	{
		bool logEnabled { get; set; }
		LogType filterLogType { get; set; }
		void Log(LogType logType, object message);
	}
}
