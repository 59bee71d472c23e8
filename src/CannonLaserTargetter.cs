/*
 * Laser-targetter cannon component that owns a LaserTargetterModule. At start it wires the module
 * to this block's liveness, position and construct, and it hands the module to the governing block
 * whenever the feeler flows through. While the block belongs to a construct, it is listed in the
 * construct's laser-targetter store and registered with the restricted scheduler. On each update
 * it feeds the module the current projectile speed and then updates it. The tooltip reports the
 * module's fuse time, and the secondary action opens its settings window.
 */
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class CannonLaserTargetter : CannonComponent
{
	public static ILocFile _locFile;

	public LaserTargetterModule Targetter { get; set; } = new LaserTargetterModule(262u);

	public override void ComponentStart()
	{
		// Liveness is read through a lambda, so the module sees the block's current state each
		// time it asks.
		Targetter.fnIsAlive = () => IsAlive;
		Targetter.fnPosition = new PositionReturnBlock(this);
		Targetter.OurC = MainConstruct;
	}

	public override void SetParameters1(Vector4 p)
	{
		// Maps x, y and z onto the fuse altitude offset, the time offset and the altitude offset,
		// in that order.
		Targetter.AltOffsetForFuseSetting.Us = p.x;
		Targetter.OffsetTime.Us = p.y;
		Targetter.OffsetAltitude.Us = p.z;
	}

	protected override int ConnectionType => 2;

	public override void FeelerFlowDown(CramFeeler feeler)
	{
		base.Node.GoverningBlock.Targetter = Targetter;
	}

	private void UpdateTargetter(ITimeStep dt)
	{
		if (base.Node != null)
		{
			// Speed is set before Update, so each update works with the governing block's current
			// projectile speed.
			Targetter.OurProjectileSpeed = base.Node.GoverningBlock.GetSpeed();
			Targetter.Update();
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Laser Targetter"), _locFile.Get("SpecialDescription", "Gathers time and distance information to target for use with various fuses"));
		// A null quote means no fuse time has been worked out yet, so the tip asks for a target
		// instead.
		if (Targetter.FuseTimeQuote != null)
		{
			tip.Add(Position.Middle, _locFile.Format("Tip_CurrentFuseTime", "Current fuse time is {0} seconds", Targetter.FuseTimeQuote.Variable));
		}
		else
		{
			tip.Add(Position.Middle, _locFile.Get("Tip_NoFuseSet", "No fuse setting time yet. Provide with a target"));
		}
		tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure the targetting module"));
		base.AppendToolTip(tip);
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to firing piece, gauge increaser, gauge cooler unit or 6-way connector.");
	}

	public override void Secondary(Transform T)
	{
		if (base.LinkedUp)
		{
			new LaserTargetterUi(Targetter).ActivateGui(GuiActivateType.ShowAsSecondary);
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// The scheduler callback and the store entry are added together and removed together. The
		// else-if means a single change never does both.
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.SchedulerRestricted.RegisterForUpdate(UpdateTargetter);
			MainConstruct.iBlockTypeStorage.CramCannonLaserTargeterStore.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.SchedulerRestricted.UnregisterForUpdate(UpdateTargetter);
			MainConstruct.iBlockTypeStorage.CramCannonLaserTargeterStore.Remove(this);
		}
	}

	static CannonLaserTargetter()
	{
		_locFile = Loc.GetFile("CRAM_LaserTargetter");
	}
}
