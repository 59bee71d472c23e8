using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
	/// <summary>
	/// Base for the things that give a position in the game scene for as long as they are valid.
	/// </summary>
	public abstract class PositionReturnAbstract : IPositionReturn
	{
		public abstract Vector3 Position { get; }

		public abstract bool Valid { get; }

		/// <summary>
		/// Lets go of whatever the position was taken from.
		/// </summary>
		public virtual void CleanUp()
		{
		}
	}
}
