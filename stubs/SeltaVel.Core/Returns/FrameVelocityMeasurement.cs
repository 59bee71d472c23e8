// Replacement for the framework's FrameVelocityMeasurement (velocity from the change of a scene position over game time), written from its callers.
using System;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Returns
{
	public class FrameVelocityMeasurement : IVelocityMeasurement
	{
		readonly Func<Vector3> _position;
		Vector3 _lastPosition;
		float _lastTime = float.NaN;

		public FrameVelocityMeasurement(Func<Vector3> position)
		{
			_position = position;
		}

		/// <summary>Measures the velocity of what the position return points at.</summary>
		public FrameVelocityMeasurement(IPositionReturn position)
			: this(() => position.Position)
		{
		}

		public Vector3 Velocity { get; private set; }

		public Vector3 Measure()
		{
			Vector3 position = _position();
			float now = GameTimer.Instance.TimeCache;
			if (!float.IsNaN(_lastTime) && now > _lastTime)
			{
				Velocity = (position - _lastPosition) / (now - _lastTime);
			}
			if (float.IsNaN(_lastTime) || now > _lastTime)
			{
				_lastPosition = position;
				_lastTime = now;
			}
			return Velocity;
		}

		public void Prime(Vector3 velocity)
		{
			Velocity = velocity;
		}
	}
}
