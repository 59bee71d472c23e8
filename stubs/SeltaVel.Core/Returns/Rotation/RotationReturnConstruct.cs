// Replacement for the framework's RotationReturnConstruct (the rotation of a construct, valid while the construct stands), written from its callers.
using SeltaVel.Core.Returns.Interfaces;
using UnityEngine;

namespace SeltaVel.Core.Returns.Rotation
{
	public class RotationReturnConstruct : IRotationReturn
	{
		readonly AllConstruct _construct;

		public RotationReturnConstruct(AllConstruct construct)
		{
			_construct = construct;
		}

		public Quaternion Rotation => _construct == null ? Quaternion.identity : _construct.SafeRotation;

		public bool Valid => _construct != null && !_construct.Destroyed;
	}
}
