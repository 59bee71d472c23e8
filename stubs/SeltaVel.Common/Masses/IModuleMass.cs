// Replacement for the framework's IModuleMass, written from its callers.
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Common.Masses
{
	/// <summary>
	/// The mass of one construct's own blocks and its centre, in the construct's space (LCOM)
	/// and in the world (GCOM).
	/// </summary>
	public interface IModuleMass
	{
		Mass TotalMass { get; }

		Vector3 LCOM { get; }

		Vector3 GCOM { get; }
	}
}
