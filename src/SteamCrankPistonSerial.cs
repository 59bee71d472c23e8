/*
 * Chains serial pistons so that one piston's output storage feeds the next piston's input
 * directly, without a shared group list. Mirroring and search direction decide which side acts as
 * the feeder. Each link marks the feeder as having one more output and the fed piston as having
 * standalone flow, and the chain continues in the same direction.
 */
using SeltaVel.Core.Types;

public class SteamCrankPistonSerial : SteamCrankPistonLarge
{
	public override void CheckForAttachedPistons()
	{
		if (this.WasCheckedAsNeighbour)
		{
			return;
		}
		// For an unmirrored piston, the piston three cells to the left is found with isInput false
		// and feeds this one. The piston three cells to the right is found with isInput true and
		// is fed by this one, matching the −x input and +x output ports.
		this.CheckForAttachedPistons(this.LocalRight, this.IsMirror, true);
		this.CheckForAttachedPistons(-this.LocalRight, !this.IsMirror, true);
	}

	protected void CheckForAttachedPistons(Vector3i direction, bool isInput, bool isStartingPiston = false)
	{
		// Only the starting piston may pass the flag check twice, once for each side.
		if (!isStartingPiston && this.WasCheckedAsNeighbour)
		{
			return;
		}
		this.WasCheckedAsNeighbour = true;
		IAllBasicsRestricted allBasicsRestricted = this.GetConstructableOrSubConstructable().AllBasicsRestricted;
		Vector3i v = this.LocalPosition - 3 * direction;
		Block block = allBasicsRestricted.ElementStorage.ReadAlive(v);
		SteamCrankPistonSerial steamCrankPistonSerial;
		if (block == null || (steamCrankPistonSerial = (block as SteamCrankPistonSerial)) == null)
		{
			return;
		}
		if (!this.IsLinedUp(steamCrankPistonSerial, direction))
		{
			return;
		}
		// When isInput is true, this piston feeds the neighbour. Otherwise the neighbour feeds
		// this piston, and the roles for venting and standalone flow swap to match.
		if (isInput)
		{
			steamCrankPistonSerial.InputConnections.Add(this.OutputStorageModule);
			this.Venting = ((this.Venting == SteamCrankPiston.PistonVenting.hasOutput) ? SteamCrankPiston.PistonVenting.hasAllOutputs : SteamCrankPiston.PistonVenting.hasOutput);
			steamCrankPistonSerial.HasStandaloneFlow = true;
		}
		else
		{
			this.InputConnections.Add(steamCrankPistonSerial.OutputStorageModule);
			steamCrankPistonSerial.Venting = ((steamCrankPistonSerial.Venting == SteamCrankPiston.PistonVenting.hasOutput) ? SteamCrankPiston.PistonVenting.hasAllOutputs : SteamCrankPiston.PistonVenting.hasOutput);
			this.HasStandaloneFlow = true;
		}
		steamCrankPistonSerial.CheckForAttachedPistons(direction, isInput, false);
	}

	protected override Vector3i[] InputPorts { get; } = new Vector3i[]
	{
		new Vector3i(-2, 0, 0)
	};

    protected override Vector3i[] OutputPorts {get;} = new Vector3i[]
	{
		new Vector3i(0, 0, -2),
		new Vector3i(2, 0, 0)
	};
}
