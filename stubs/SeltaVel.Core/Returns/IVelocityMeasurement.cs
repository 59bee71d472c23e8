// Replacement for the framework's IVelocityMeasurement (measures how fast something moves), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Returns
{
	public interface IVelocityMeasurement
	{
		/// <summary>The velocity found by the last measurement.</summary>
		Vector3 Velocity { get; }

		/// <summary>Measures the velocity now and gives it.</summary>
		Vector3 Measure();

		/// <summary>Starts the measurement off from a known velocity.</summary>
		void Prime(Vector3 velocity);
	}
}
