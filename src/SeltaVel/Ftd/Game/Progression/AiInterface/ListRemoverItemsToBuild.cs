/*
 * Removes buildable item specs whose StillNeeded flag is false from a TeamInventory, with
 * ListRemover first collecting each such spec and then removing them one at a time.
 */
using SeltaVel.StrategicAi.Teams;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{
	public class ListRemoverItemsToBuild : ListRemover<BuildableItemSpec, TeamInventory>
	{
		protected override bool NotNeeded(BuildableItemSpec thing)
		{
			return !thing.StillNeeded;
		}

		protected override void Remove(BuildableItemSpec thing, TeamInventory handler)
		{
			handler.Remove(thing);
		}
	}
}
