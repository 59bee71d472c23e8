// Replacement for the framework's VelocityReturnVelocity (a velocity worked out by a function, valid while a second function says so), written from its callers.
using System;
using UnityEngine;

namespace SeltaVel.Core.Returns.Velocities
{
	public class VelocityReturnVelocity : IVelocityReturn
	{
		private readonly Func<Vector3> _fnVelocity;
		private readonly Func<bool> _fnValid;

		/// <summary>Without a validity function the velocity is always valid.</summary>
		public VelocityReturnVelocity(Func<Vector3> fnVelocity, Func<bool> fnValid = null)
		{
			_fnVelocity = fnVelocity;
			_fnValid = fnValid;
		}

		public Vector3 Velocity => _fnVelocity != null ? _fnVelocity() : Vector3.zero;

		public bool Valid => _fnVelocity != null && (_fnValid == null || _fnValid());
	}
}
