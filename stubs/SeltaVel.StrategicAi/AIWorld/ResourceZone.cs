// Replacement for the framework's ResourceZone, written from its callers.
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;

namespace SeltaVel.StrategicAi.AIWorld
{
	/// <summary>
	/// A resource zone as the strategic AI sees it: where it is, how big, how much it holds and
	/// how fast it refills.
	/// </summary>
	public class ResourceZone
	{
		public ResourceZone(ObjectId id, Vector3d position, float growth, float radius)
		{
			Id = id;
			Position = position;
			Growth = growth;
			Radius = radius;
		}

		public ObjectId Id { get; set; }

		public Vector3d Position { get; set; }

		public float Growth { get; set; }

		public float Radius { get; set; }

		public bool OnWater { get; set; }

		public float CurrentMaterials { get; set; }

		public float LifeTimeMaterialsLeft { get; set; }

		public float ReplenishmentRate { get; set; }

		/// <summary>Set when the game refreshed the zone this round; zones not refreshed are dropped.</summary>
		public bool Updated { get; set; }
	}
}
