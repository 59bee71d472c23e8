/*
 * Shared base for the large pistons that can link to a matching piston three cells away along
 * their right axis. WasCheckedAsNeighbour is cleared on every feeler pass so that neighbour
 * searching can run again. IsLinedUp tests whether a candidate sits in the right place with
 * compatible orientation.
 */
using SeltaVel.Core.Types;

public abstract class SteamCrankPistonLarge : SteamCrankPiston
{
	protected virtual bool IsMirror
	{
		get
		{
			return false;
		}
	}

	protected bool WasCheckedAsNeighbour { get; set; }

	public override void FeelerFlowDown(SteamCrankFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		this.WasCheckedAsNeighbour = false;
	}

	protected bool IsLinedUp(SteamCrankPistonLarge piston, Vector3i direction)
	{
		bool sameMirroring = this.IsMirror == piston.IsMirror;
		Vector3i expectedUp = sameMirroring ? piston.LocalUp : (-piston.LocalUp);
		Vector3i expectedRight = sameMirroring ? piston.LocalRight : (-piston.LocalRight);
		// When mirroring differs, the up and right axes must be opposite. The neighbour must also
		// sit exactly three cells from this piston along the given direction.
		return this.LocalUp == expectedUp && this.LocalRight == expectedRight && this.LocalPosition == piston.LocalPosition + direction * 3;
	}
}
