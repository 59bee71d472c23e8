// Replacement for the framework's ThreadedPosition (a position and rotation that any thread may set and read, placed in a universal frame), written from its callers and subclasses.
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public class ThreadedPosition : ISettablePositionAndRotation, ITransformer
	{
		readonly object _sync = new object();
		Vector3 _position;
		Quaternion _rotation = Quaternion.identity;

		public Vector3 Position
		{
			get
			{
				lock (_sync)
				{
					return _position;
				}
			}
		}

		public Quaternion Rotation
		{
			get
			{
				lock (_sync)
				{
					return _rotation;
				}
			}
		}

		public Vector3 SafePosition => Position;

		public Quaternion SafeRotation => Rotation;

		public IGlobalPosition GlobalPosition { get; private set; }

		public void AnyThreadPositionSet(Vector3 position)
		{
			lock (_sync)
			{
				_position = position;
			}
		}

		public void AnyThreadRotationSet(Quaternion rotation)
		{
			lock (_sync)
			{
				_rotation = rotation;
			}
		}

		/// <summary>Moves the position by the step from currentPosition (where the caller found it) to newPosition.</summary>
		public void RequestPositionShift(Vector3 newPosition, Vector3 currentPosition)
		{
			lock (_sync)
			{
				_position += newPosition - currentPosition;
			}
		}

		/// <summary>Sets how the position is placed in the universe; OnFrameShift is then called when the frame's origin moves.</summary>
		public void SetFrame(IGlobalPosition globalPosition)
		{
			if (GlobalPosition != null)
			{
				GlobalPosition.UnregisterForOnShiftedEvent(OnFrameShift);
				GlobalPosition.CleanUp();
			}
			GlobalPosition = globalPosition;
			GlobalPosition?.RegisterForOnShiftedEvent(OnFrameShift);
		}

		public virtual void OnFrameShift()
		{
		}
	}
}
