// Replacement for the framework's TravelModes, written from its callers.
using System;

namespace SeltaVel.StrategicAi.WorkerObjectsAndInterfaces
{
	/// <summary>
	/// Where a worker can travel; a worker may have several.
	/// </summary>
	[Flags]
	public enum TravelModes
	{
		None = 0,
		Land = 1,
		Water = 2,
		Air = 4
	}
}
