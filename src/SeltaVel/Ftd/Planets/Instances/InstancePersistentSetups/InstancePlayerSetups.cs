/*
 * Holds the player's purchased resources, starting at 10000 material, and the chosen spawn point
 * id, unlinked by default.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups
{
	public class InstancePlayerSetups
	{
		public ResourcePacket ResourcesBought { get; set; } = new ResourcePacket
		{
			Material = 10000f
		};

		public ObjectId SpawnPointSelection { get; set; } = ObjectId.NoLinkage;
	}
}
