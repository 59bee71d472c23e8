// Replacement for the framework's ExecutionManagerVersionOnly, written from its callers.
using System;

namespace SeltaVel.StrategicAi
{
	/// <summary>
	/// Reads only the version a saved strategic AI state was written with, so it can be checked
	/// before the whole state is loaded.
	/// </summary>
	public class ExecutionManagerVersionOnly
	{
		public Version SavedVersion { get; set; }
	}
}
