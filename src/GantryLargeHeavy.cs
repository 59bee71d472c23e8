/*
 * A large heavy gantry that accepts a missile feeler only when it comes from a LaunchpadLargeHeavy
 * lined up with it, and on success fixes the feeler's tube rotation to its own.
 */
using SeltaVel.Ftd.Missiles;

public class GantryLargeHeavy : GantryAbstract
{
	private static readonly SeltaVel.Core.Types.Vector3i center = new SeltaVel.Core.Types.Vector3i(1, 1, 0);

	public override ComponentContainer Components { get; } = new ComponentContainer(90u, MissileSize.L);

	protected override int ConnectionType => 6;

	protected override bool CheckAccessToFeeler(MissileFeeler Feeler)
	{
		LaunchpadLargeHeavy launchpadLargeHeavy = Feeler.lastLaunchPad as LaunchpadLargeHeavy;
		if (launchpadLargeHeavy == null) return false;
		else
		{
			// Both positions are doubled and offset by up and by a side vector to land on a
			// half-block grid. The gantry flips to the left side when RightJumpToNextBlock is 1,
			// and the launchpad flips when Mirrored is set.
			SeltaVel.Core.Types.Vector3i vector3i = LocalPosition * 2 + LocalUp + ((item.SizeInfo.RightJumpToNextBlock == 1) ? (-LocalRight) : LocalRight);
			SeltaVel.Core.Types.Vector3i vector3i2 = launchpadLargeHeavy.LocalPosition * 2 + launchpadLargeHeavy.LocalUp + ((!launchpadLargeHeavy.Mirrored) ? launchpadLargeHeavy.LocalRight : (-launchpadLargeHeavy.LocalRight));
			// Zeroing the forward axis lets any gantry along the tube's length match the
			// launchpad.
			vector3i2[LocalForward.axis] = 0;
			vector3i[LocalForward.axis] = 0;
			// The rotation must match one already recorded, or none may be recorded yet, and the
			// base check runs only after the cheaper tests pass.
			if ((!Feeler.missileTubeRotation.HasValue || Feeler.missileTubeRotation.Value == LocalRotation) && vector3i == vector3i2 && base.CheckAccessToFeeler(Feeler))
			{
				Feeler.missileTubeRotation = LocalRotation;
				return true;
			}
			return false;
		}
	}
}
