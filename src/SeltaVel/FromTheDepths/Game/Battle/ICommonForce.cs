/*
 * Shared by battle and offscreen forces: a settable deleted flag, a faction id and a universal
 * position.
 */
namespace SeltaVel.FromTheDepths.Game.Battle
{
	public interface ICommonForce
	{
		bool Deleted { get; set; }

		SeltaVel.Core.Id.ObjectId FactionId { get; }

		SeltaVel.Core.Types.Vector3d GetUniversalPositionOfForce(bool allowConstruct = false);
	}
}
