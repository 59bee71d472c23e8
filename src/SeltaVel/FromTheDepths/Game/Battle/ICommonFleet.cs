/*
 * Joins both blockade fleet contracts and adds a current position and a deleted flag.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.FromTheDepths.Game.Battle
{
	public interface ICommonFleet : IBlockadeFleet, IBlockadingFleet
	{
		UnityEngine.Vector3 CurrentPosition { get; }

		bool Deleted { get; }
	}
}
