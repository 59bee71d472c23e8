// Replacement for the framework's TeamRelation, written from its callers.

namespace SeltaVel.StrategicAi.Teams
{
	/// <summary>
	/// How one team stands towards another.
	/// </summary>
	public class TeamRelation
	{
		public float Relation { get; set; }

		public bool Allied { get; set; }

		public bool AtWar { get; set; }
	}
}
