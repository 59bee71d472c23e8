// Replacement for the framework's IVibrationRestricted, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Vibrations
{
	/// <summary>
	/// How fast the construct is moving at a point of it.
	/// </summary>
	public interface IVibrationRestricted
	{
		Vector3 GetLinearRate(Vector3 localPosition);
	}
}
