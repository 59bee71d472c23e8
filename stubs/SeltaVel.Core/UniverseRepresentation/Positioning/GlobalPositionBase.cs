// Replacement for the framework's common part of global positions (a frame, and calls when the frame's origin moves), written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	public abstract class GlobalPositionBase : IGlobalPosition
	{
		readonly List<Action> _onShifted = new List<Action>();
		protected readonly UniversalFrame Frame;

		protected GlobalPositionBase(UniversalFrame frame)
		{
			Frame = frame;
			GameEvents.FrameShifted += OnFrameShifted;
		}

		public abstract Vector3 Position { get; set; }

		public abstract Quaternion Rotation { get; set; }

		public virtual UniversalTransform GetCoord()
		{
			return new UniversalTransform(Frame.FramePositionToUniversalPosition(Position), Frame.FrameRotationToUniversalRotation(Rotation));
		}

		public UniversalTransform GetCoordOfGamePoint(Vector3 gamePoint, Quaternion gameRotation)
		{
			return new UniversalTransform(Frame.FramePositionToUniversalPosition(gamePoint), Frame.FrameRotationToUniversalRotation(gameRotation));
		}

		public virtual void PositionUsingUniversalPosition(Vector3d universalPosition)
		{
			Position = Frame.UniversalPositionToFramePosition(universalPosition);
		}

		public virtual void PositionUsingUniversalPosition(Vector3d universalPosition, Quaternion universalRotation)
		{
			Position = Frame.UniversalPositionToFramePosition(universalPosition);
			Rotation = Frame.UniversalRotationToFrameRotation(universalRotation);
		}

		public UniversalFrame GetFrame()
		{
			return Frame;
		}

		public void RegisterForOnShiftedEvent(Action onShifted)
		{
			_onShifted.Add(onShifted);
		}

		public void UnregisterForOnShiftedEvent(Action onShifted)
		{
			_onShifted.Remove(onShifted);
		}

		void OnFrameShifted(UniversalFrame frame, UniversalTransform newCoord, UniversalTransform oldCoord, Vector3d difference)
		{
			if (frame != Frame)
			{
				return;
			}
			foreach (Action action in _onShifted.ToArray())
			{
				action();
			}
		}

		public virtual void CleanUp()
		{
			GameEvents.FrameShifted -= OnFrameShifted;
			_onShifted.Clear();
		}
	}
}
