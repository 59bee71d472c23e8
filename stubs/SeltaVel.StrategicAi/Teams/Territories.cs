// Replacement for the framework's Territories, written from its callers.
using SeltaVel.Core.Types;

namespace SeltaVel.StrategicAi.Teams
{
	/// <summary>
	/// What a team holds: where its primary headquarters is.
	/// </summary>
	public class Territories
	{
		public Vector3d HQPosition { get; set; }

		public bool HasHQ { get; set; }

		public void SetHQPosition(Vector3d position)
		{
			HQPosition = position;
			HasHQ = true;
		}
	}
}
