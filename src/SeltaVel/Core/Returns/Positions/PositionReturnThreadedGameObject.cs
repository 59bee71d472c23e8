using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
	public class PositionReturnThreadedGameObject : PositionReturnAbstract
	{
		private ThreadedGameObject _object;

		public PositionReturnThreadedGameObject(ThreadedGameObject threadedGameObject)
		{
			_object = threadedGameObject;
		}

		/// <summary>A destroyed object compares equal to null, so the return stops being valid with it.</summary>
		public override bool Valid => _object != null;

		/// <summary>The position cached for other threads, so it can be read from any of them.</summary>
		public override Vector3 Position => _object != null ? _object.SafePosition : Vector3.zero;

		public override void CleanUp()
		{
			_object = null;
		}
	}
}
