// Replacement for the framework's LogSection (which part of the game a log line is about), written from its callers.
namespace SeltaVel.Core.Logger
{
	public enum LogSection
	{
		General,
		Ae
	}
}
