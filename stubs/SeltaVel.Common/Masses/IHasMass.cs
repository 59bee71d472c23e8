// Replacement for the framework's IHasMass, written from its callers.
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Common.Masses
{
	/// <summary>
	/// Something with a mass at a place in its construct (a block).
	/// </summary>
	public interface IHasMass
	{
		Mass GetTotalMassOfParts();

		Vector3 CalculateLocalPosition();
	}
}
