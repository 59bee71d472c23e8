// Replacement for the framework's IWind, written from its callers.
using UnityEngine;

namespace SeltaVel.Environments.Specifications
{
	/// <summary>
	/// The wind somewhere: its direction, with its strength as the length.
	/// </summary>
	public interface IWind
	{
		Vector3 Direction { get; }
	}
}
