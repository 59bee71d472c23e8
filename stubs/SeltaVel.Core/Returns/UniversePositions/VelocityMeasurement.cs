// Replacement for the framework's VelocityMeasurement (velocity from the change of a universe position over game time), written from its callers.
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public class VelocityMeasurement : IVelocityMeasurement
	{
		readonly IUniversePositionReturn _position;
		Vector3d _lastPosition;
		float _lastTime = float.NaN;

		public VelocityMeasurement(IUniversePositionReturn position)
		{
			_position = position;
		}

		public Vector3 Velocity { get; private set; }

		public Vector3 Measure()
		{
			if (!_position.Valid)
			{
				return Velocity;
			}
			Vector3d position = _position.Position;
			float now = GameTimer.Instance.TimeCache;
			if (!float.IsNaN(_lastTime) && now > _lastTime)
			{
				Velocity = ((position - _lastPosition) / (now - _lastTime)).ToSingle();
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
