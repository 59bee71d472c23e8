// Replacement for the framework's GlobalPositionRelativeToTransform (the global position of a transform chosen by a callback), written from its callers.
using System;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	public class GlobalPositionRelativeToTransform : GlobalPositionBase
	{
		/// <summary>Whether the transform is wanted for reading the position or for setting it.</summary>
		public enum GetSet
		{
			Get,
			Set
		}

		readonly Transform _transform;
		readonly Func<Transform, GetSet, Transform> _choose;

		/// <summary>The callback gives the transform to use (or null for none) for the given transform and use.</summary>
		public GlobalPositionRelativeToTransform(UniversalFrame frame, Transform transform, Func<Transform, GetSet, Transform> choose)
			: base(frame)
		{
			_transform = transform;
			_choose = choose;
		}

		/// <summary>The transform whose position may be set, or null when it must not be moved.</summary>
		public Transform TransformToSet => _choose(_transform, GetSet.Set);

		Transform TransformToGet => _choose(_transform, GetSet.Get) ?? _transform;

		/// <summary>Setting moves the transform to set; nothing moves when there is none.</summary>
		public override Vector3 Position
		{
			get { return TransformToGet.position; }
			set
			{
				Transform target = TransformToSet;
				if (target != null)
				{
					target.position = value;
				}
			}
		}

		public override Quaternion Rotation
		{
			get { return TransformToGet.rotation; }
			set
			{
				Transform target = TransformToSet;
				if (target != null)
				{
					target.rotation = value;
				}
			}
		}
	}
}
