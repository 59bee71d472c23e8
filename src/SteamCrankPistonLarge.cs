using SeltaVel.Core.Types;

/// <summary>
/// Pistons three cells wide that may chain with aligned neighbours of the same kind.
/// </summary>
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

	/// <summary>
	/// Neighbours must sit exactly 3 cells away along direction with matching up and right axes; a
	/// mirrored partner must have both axes flipped.
	/// </summary>
	protected bool IsLinedUp(SteamCrankPistonLarge piston, Vector3i direction)
	{
		bool flag = this.IsMirror == piston.IsMirror;
		Vector3i v = flag ? piston.LocalUp : (-piston.LocalUp);
		Vector3i v2 = flag ? piston.LocalRight : (-piston.LocalRight);
		return this.LocalUp == v && this.LocalRight == v2 && this.LocalPosition == piston.LocalPosition + direction * 3;
	}
}
