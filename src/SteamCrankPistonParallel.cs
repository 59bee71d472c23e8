/*
 * Joins lined-up parallel pistons into one group that shares a single AttachedPistons list, so the
 * base port checks attach pipes, valves and boilers to every member. The first piston to run
 * CheckForAttachedPistons creates the list and searches both sideways directions. Each neighbour
 * it finds adopts the list and keeps searching outward, while WasCheckedAsNeighbour stops members
 * from starting a second group or being added twice.
 */
using SeltaVel.Core.Types;
using System.Collections.Generic;

public class SteamCrankPistonParallel : SteamCrankPistonLarge
{
	public override void FeelerFlowDown(SteamCrankFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		List<SteamCrankPistonParallel> attachedPistons = this.AttachedPistons;
		if (attachedPistons == null)
		{
			return;
		}
		attachedPistons.Clear();
	}

	public override void CheckForAttachedPistons()
	{
		if (this.WasCheckedAsNeighbour)
		{
			return;
		}
		// A fresh list is created on each start; the overload below adds this piston to it because
		// its flag is still clear.
		this.AttachedPistons = new List<SteamCrankPistonParallel>();
		this.CheckForAttachedPistons(this.LocalRight, true);
		this.CheckForAttachedPistons(-this.LocalRight, true);
	}

	protected void CheckForAttachedPistons(Vector3i direction, bool isStartingPiston = false)
	{
		if (!this.WasCheckedAsNeighbour)
		{
			this.WasCheckedAsNeighbour = true;
			this.AttachedPistons.Add(this);
		}
		else
		{
			// On its second call, for the opposite side, the starting piston is already flagged,
			// and isStartingPiston lets it search without being added again.
			if (!isStartingPiston)
			{
				return;
			}
		}
		IAllBasicsRestricted allBasicsRestricted = this.GetConstructableOrSubConstructable().AllBasicsRestricted;
		Vector3i v = this.LocalPosition - 3 * direction;
		Block block = allBasicsRestricted.ElementStorage.ReadAlive(v);
		SteamCrankPistonParallel steamCrankPistonParallel;
		if (block == null || (steamCrankPistonParallel = (block as SteamCrankPistonParallel)) == null)
		{
			return;
		}
		if (!this.IsLinedUp(steamCrankPistonParallel, direction))
		{
			return;
		}
		// The neighbour adopts the shared list and continues in the same direction; an
		// already-flagged piston ends the chain.
		steamCrankPistonParallel.AttachedPistons = this.AttachedPistons;
		steamCrankPistonParallel.CheckForAttachedPistons(direction, false);
	}

	protected override Vector3i[] InputPorts { get; } = new Vector3i[]
	{
		new Vector3i(2, -1, 0),
		new Vector3i(-2, -1, 0)
	};

    protected override Vector3i[] OutputPorts { get; } = new Vector3i[]
	{
		new Vector3i(2, 1, 0),
		new Vector3i(-2, 1, 0)
	};
}
