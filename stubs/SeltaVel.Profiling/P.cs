// Replacement for the framework's P, written from its callers.
namespace SeltaVel.Profiling
{
	/// <summary>
	/// Whether profiling is switched on. Callers time their work only while Active is true.
	/// </summary>
	public static class P
	{
		public static bool Active { get; set; }
	}
}
