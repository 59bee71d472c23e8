// Replacement for the framework's CollisionWarningCollection (the latest collision warning for each moving thing), written from its callers.
using System.Collections.Generic;
using SeltaVel.Ai.ConstructableSpecific;

namespace SeltaVel.Core.Handy.Collisions
{
	public class CollisionWarningCollection
	{
		readonly Dictionary<object, CollisionWarning> _warnings = new Dictionary<object, CollisionWarning>();
		readonly object _sync = new object();

		/// <summary>The warning for the thing; one that warns of nothing when there is none.</summary>
		public CollisionWarning GetWarningForObject(object movingThing)
		{
			lock (_sync)
			{
				CollisionWarning warning;
				return movingThing != null && _warnings.TryGetValue(movingThing, out warning) ? warning : new CollisionWarning();
			}
		}

		/// <summary>Replaces every warning with the new set.</summary>
		public void SetAll(Dictionary<object, CollisionWarning> warnings)
		{
			lock (_sync)
			{
				_warnings.Clear();
				foreach (KeyValuePair<object, CollisionWarning> pair in warnings)
				{
					_warnings[pair.Key] = pair.Value;
				}
			}
		}
	}
}
