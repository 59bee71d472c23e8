// Replacement for the framework's GlobalPositionLinkableToTransform (a position kept by itself until a scene transform exists), written from its callers.
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	/// <summary>
	/// The global position of something whose scene object does not exist yet: it keeps its position and rotation
	/// itself until it is linked to a transform, which then takes them and is read and written from then on.
	/// </summary>
	public class GlobalPositionLinkableToTransform : GlobalPositionBase
	{
		Transform _transform;
		Vector3 _position;
		Quaternion _rotation = Quaternion.identity;

		public GlobalPositionLinkableToTransform(UniversalFrame frame)
			: base(frame)
		{
		}

		public bool Linked => _transform != null;

		/// <summary>From now on the position is the transform's; the transform is first moved to the kept pose.</summary>
		public void LinkToTransform(Transform transform)
		{
			_transform = transform;
			if (_transform != null)
			{
				_transform.position = _position;
				_transform.rotation = _rotation;
			}
		}

		public override Vector3 Position
		{
			get { return _transform != null ? _transform.position : _position; }
			set
			{
				_position = value;
				if (_transform != null)
				{
					_transform.position = value;
				}
			}
		}

		public override Quaternion Rotation
		{
			get { return _transform != null ? _transform.rotation : _rotation; }
			set
			{
				_rotation = value;
				if (_transform != null)
				{
					_transform.rotation = value;
				}
			}
		}
	}
}
