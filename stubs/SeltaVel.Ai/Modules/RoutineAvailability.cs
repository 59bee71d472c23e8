// Replacement for the framework's RoutineAvailability, written from its callers.

namespace SeltaVel.Ai.Modules
{
	/// <summary>
	/// How many AI routines the mainframe's components allow (Available, counted up by them) and how
	/// many it holds (InUse); more held than allowed is exceeded.
	/// </summary>
	public class RoutineAvailability
	{
		public uint Available { get; set; } = 1u;

		public uint InUse { get; set; }

		public bool IsExceeded
		{
			get { return InUse > Available; }
		}
	}
}
