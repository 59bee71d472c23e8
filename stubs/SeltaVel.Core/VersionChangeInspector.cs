// Replacement for the framework's VersionChangeInspector (how a saved version stands against the running one), written from its callers.
using System;

namespace SeltaVel.Core
{
	/// <summary>Compares the version something was saved with (old) against the version running now (new).</summary>
	public class VersionChangeInspector<T> where T : IComparable<T>
	{
		public readonly T OldVersion;
		public readonly T NewVersion;

		public VersionChangeInspector(T oldVersion, T newVersion)
		{
			OldVersion = oldVersion;
			NewVersion = newVersion;
		}

		/// <summary>
		/// Entered when the old version lies from the given version up to the new one; None when it is
		/// older than the given version or newer than the new one.
		/// </summary>
		public VersionChecks HasEntered(T version)
		{
			if (OldVersion.CompareTo(version) < 0 || OldVersion.CompareTo(NewVersion) > 0)
			{
				return VersionChecks.None;
			}
			return VersionChecks.Entered;
		}
	}
}
