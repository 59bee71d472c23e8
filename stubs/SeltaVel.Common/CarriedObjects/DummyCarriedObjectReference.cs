// Replacement for the framework's DummyCarriedObjectReference, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// A carried object with no game object (used under unit tests): it keeps its place in the
	/// construct and draws nothing.
	/// </summary>
	public class DummyCarriedObjectReference : CarriedObjectReference
	{
		public DummyCarriedObjectReference(IAlive owner, Vector3 localPosition, Quaternion localRotation, LevelOfDetail levelOfDetail = default(LevelOfDetail))
			: base(owner, null, localPosition, localRotation, levelOfDetail)
		{
		}
	}
}
