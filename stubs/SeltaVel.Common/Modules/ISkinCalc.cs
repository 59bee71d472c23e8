// Replacement for the framework's ISkinCalc, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Types;

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// A construct's skin calculation module.
	/// </summary>
	public interface ISkinCalc : ISkinCalcRestricted
	{
		List<Vector3i> right_l { get; }
		List<Vector3i> left_l { get; }
		List<Vector3i> up_l { get; }
		List<Vector3i> down_l { get; }
		List<Vector3i> front_l { get; }
		List<Vector3i> back_l { get; }
	}
}
