// Replacement for the framework's ResourceDump, written from its callers.
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;

namespace SeltaVel.StrategicAi.AIWorld
{
	/// <summary>
	/// Resources left lying in the world by a team, as the strategic AI sees them.
	/// </summary>
	public class ResourceDump
	{
		public ResourceDump(Vector3d position, ObjectId id, ObjectId teamId)
		{
			Position = position;
			Id = id;
			TeamId = teamId;
		}

		public Vector3d Position { get; set; }

		public ObjectId Id { get; set; }

		public ObjectId TeamId { get; set; }

		public double Material { get; set; }

		public double Energy { get; set; }

		/// <summary>Set when the game refreshed the dump this round; dumps not refreshed are dropped.</summary>
		public bool Updated { get; set; }
	}
}
