/*
 * Base for propulsion blocks that draw no engine power. StateChanged gives the construct only the
 * propulsion module, the per-update emission callback and the half-second placement check when the
 * block becomes available, and takes back the same set when it is lost. GetTechInfo lists max
 * thrust with no power-scale multiplier, plus top speed and the space-behind requirement.
 */
using System;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public abstract class BlockWithPropulsionButNoEngineUse : CommonPropulsionBlock
{
	protected BlockModule_Hot Hot { get; set; }

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.ThrustersRestricted.AddPropulsion(Propulsion);
			MainConstruct.SchedulerRestricted.RegisterForUpdate(new Action<ITimeStep>(EmissionUpdate));
			MainConstruct.SchedulerRestricted.RegisterForHalfPerSecond(new Action<ITimeStep>(CheckPlacementAndDirectForceFractions));
			MainConstruct.iBlockTypeStorage.PropulsionStore.Add(Propulsion);
			return;
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.ThrustersRestricted.RemovePropulsion(Propulsion);
			MainConstruct.SchedulerRestricted.UnregisterForUpdate(new Action<ITimeStep>(EmissionUpdate));
			MainConstruct.SchedulerRestricted.UnregisterForHalfPerSecond(new Action<ITimeStep>(CheckPlacementAndDirectForceFractions));
			MainConstruct.iBlockTypeStorage.PropulsionStore.Remove(Propulsion);
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		// Unlike the powered base, nothing here is filtered, so an infinite top speed or a zero
		// space requirement is still listed; the square side is 1 + 2 × radius.
		return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_MaxForce", "Max thrust"), MaxThrust).AddSpec(_locFile.Get("TechInfo_TopSpeedIs", "Top speed is"), TopSpeed).AddStatement(_locFile.Get("TechInfo_ReversedRollPropulsionModes", "Can operate in main, thruster, reversed thruster, roll, reversed roll propulsion modes")).AddStatement(_locFile.Format("TechInfo_MinimalEmptySpaceNeeded", "Minimal empty space needed behind {0} is {1} meters with a surface radius of {2}x{2}m²", new object[]
		{
			Name,
			SpaceRequiredBehindPropulsion,
			1 + 2 * RadiusForSpaceRequiredBehindPropulsion
		}));
	}

	public static ILocFile _locFile = Loc.GetFile("Base_BlockWithPropulsionButNoEngineUse");
}
