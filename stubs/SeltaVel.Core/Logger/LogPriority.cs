// Replacement for the framework's LogPriority (how serious a log line is), written from its callers.
namespace SeltaVel.Core.Logger
{
	public enum LogPriority
	{
		Info,
		Low,
		Medium,
		High
	}
}
