// Replacement for the framework's SaveCriteria (what a save is for: the clipboard, a multiplayer transfer, or both), written from its callers.
namespace SeltaVel.Core.Serialisation.AsDouble
{
	public enum SaveCriteria
	{
		Both,
		ClipBoard,
		multiplayer
	}
}
