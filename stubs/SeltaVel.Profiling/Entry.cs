// Replacement for the framework's profiling Entry, written from its callers.
namespace SeltaVel.Profiling
{
	/// <summary>
	/// The way into profiling: the collection of profiles now being recorded.
	/// </summary>
	public static class Entry
	{
		public static ProfileCollection CurrentProfile
		{
			get { return ProfileCollection.Main; }
		}
	}
}
