// Replacement for the framework's sums for one frame (altitude and sea height at a scene point), written from its callers.
using System;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public class FrameMath
	{
		readonly Func<UniversalFrame> _frame;

		public FrameMath(Func<UniversalFrame> frame)
		{
			_frame = frame;
		}

		public Vector3d FramePositionToUniversalPosition(Vector3 framePosition)
		{
			return _frame().FramePositionToUniversalPosition(framePosition);
		}

		public Vector3 UniversalPositionToFramePosition(Vector3d universalPosition)
		{
			return _frame().UniversalPositionToFramePosition(universalPosition);
		}

		/// <summary>Height above sea level of a point in the frame's scene.</summary>
		public float GetAltitude(Vector3 framePoint)
		{
			return (float)_frame().FramePositionToUniversalPosition(framePoint).y;
		}

		/// <summary>
		/// The scene height of the sea surface under a scene point: sea level plus a wave travelling the way the settings
		/// say, sharpened by their chop. The accuracy asked for makes no difference to this model.
		/// </summary>
		public float GetWaterHeightAtFramePoint(WaveSettings waves, Vector3 framePoint, QueryType accuracy = QueryType.Accurate)
		{
			UniversalFrame frame = _frame();
			Vector3d universal = frame.FramePositionToUniversalPosition(framePoint);
			double waveHeight = 0;
			if (waves != null && waves.amplitude != 0f)
			{
				double radians = waves.direction * Math.PI / 180.0;
				double along = universal.x * Math.Sin(radians) + universal.z * Math.Cos(radians);
				double phase = 2 * Math.PI * waves.frequency / 100.0 * (along - waves.speed * GameTimer.Instance.TimeCache);
				waveHeight = waves.amplitude * (Math.Sin(phase) + waves.chop * 0.5 * Math.Sin(2 * phase)) / (1 + waves.chop * 0.5);
			}
			Vector3d surface = new Vector3d(universal.x, waveHeight, universal.z);
			return frame.UniversalPositionToFramePosition(surface).y;
		}

		/// <summary>The same point of the frame moved straight up or down to the given height above sea level; the rotation is kept.</summary>
		public PosRot MovePointToAltitude(PosRot framePoint, float altitude)
		{
			UniversalFrame frame = _frame();
			Vector3d universal = frame.FramePositionToUniversalPosition(framePoint.Position);
			universal.y = altitude;
			return new PosRot(frame.UniversalPositionToFramePosition(universal), framePoint.Rotation);
		}
	}
}
