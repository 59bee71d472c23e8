// Replacement for the framework's IPositionReturn (gives a position in the game scene while it is valid), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Returns
{
	public interface IPositionReturn
	{
		Vector3 Position { get; }

		bool Valid { get; }

		void CleanUp();
	}
}
