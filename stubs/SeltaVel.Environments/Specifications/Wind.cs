// Replacement for the framework's Wind, written from its callers.
using UnityEngine;

namespace SeltaVel.Environments.Specifications
{
	/// <summary>
	/// A wind: its direction, with its strength as the length.
	/// </summary>
	public class Wind : IWind
	{
		public Wind(Vector3 direction)
		{
			Direction = direction;
		}

		public Vector3 Direction { get; private set; }
	}
}
