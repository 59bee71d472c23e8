using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
	/// <summary>
	/// The position of a rigidbody (its centre of mass in the world), for as long as the body
	/// exists. Used to point the orbit camera at a vehicle.
	/// </summary>
	public class PositionReturnRigidbody : PositionReturnAbstract
	{
		private Rigidbody _rigidbody;

		public PositionReturnRigidbody(Rigidbody rigidbody)
		{
			_rigidbody = rigidbody;
		}

		public override bool Valid => _rigidbody != null;

		public override Vector3 Position => Valid ? _rigidbody.worldCenterOfMass : Vector3.zero;

		public override void CleanUp()
		{
			_rigidbody = null;
		}
	}
}
