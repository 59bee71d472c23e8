// Replacement for the framework's BuildOrder, written from its callers.
using SeltaVel.Core.Id;
using SeltaVel.StrategicAi.Building;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// An order to build a design: by a builder unit, or (when Dead) as a dead blueprint placed
	/// as the spawn information says.
	/// </summary>
	public struct BuildOrder
	{
		public ObjectId Id;

		public BuilderUnit BuilderUnit;

		public BuildableItemSpec ItemToBuild;

		public bool Dead;

		public DeadBlueprintsSpawnInfo DeadBlueprintsSpawnInfo;
	}
}
