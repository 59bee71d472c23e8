// Replacement for the framework's buoyancy bit (a point of a construct and the volume of it under water there), written from its callers.
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Core.Buoyancy
{
	public class BuoyancyBit
	{
		public BuoyancyBit(Vector3 localPosition, Volume underwaterVolume)
		{
			LocalPosition = localPosition;
			UnderwaterVolume = underwaterVolume;
		}

		/// <summary>Where the upward force acts, in the construct's space.</summary>
		public Vector3 LocalPosition { get; }

		public Volume UnderwaterVolume { get; }
	}
}
