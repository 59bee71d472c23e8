// Replacement for the framework's ITotalMass, written from its callers.
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Common.Masses
{
	/// <summary>
	/// The mass of a construct together with everything it carries, and its centre, in the
	/// construct's space (LCOM) and in the world (GCOM).
	/// </summary>
	public interface ITotalMass
	{
		Mass TotalMass { get; }

		Vector3 LCOM { get; }

		Vector3 GCOM { get; }
	}
}
