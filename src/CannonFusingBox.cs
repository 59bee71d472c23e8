/*
 * Fusing-box cannon component. When the feeler flows through, it registers itself on its node. It
 * holds a set of fuse settings, opens a configuration window on the secondary action and restores
 * those settings from saved extra info. Shell stats read the node's fusing box and scale shell
 * health by the box's fuse health factor.
 */
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class CannonFusingBox : CannonComponent
{
	public static ILocFile _locFile;

	public CramFusingData FusingData { get; set; } = new CramFusingData(71u);

	public override void FeelerFlowDown(CramFeeler feeler)
	{
		// Each call overwrites the node's slot, so if several boxes are processed, the last one
		// stays registered.
		base.Node.FusingBox = this;
	}

	protected override int ConnectionType => 2;

	protected override void AppendToolTip(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Fusing box"), _locFile.Get("SpecialDescription", "Allows various fuse settings to be packed into shells"));
		base.AppendToolTip(tip);
		if (base.LinkedUp)
		{
			tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToInteract", "Press <<Q>> to configure fusing box"));
		}
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to CRAM Cannon connector or other available linkage");
	}

	public override void Secondary(Transform T)
	{
		// Without a node there is nothing to configure, so no window opens.
		if (base.Node != null)
		{
			new CramFusingUi(this).ActivateGui(GuiActivateType.ShowAsPrimary);
		}
	}

	public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
	{
		base.SetExtraInfo(v);
		v.FindDelimiterAndSpoolToIt();
		// All twelve values must follow the delimiter, read in this exact order: six flags, then
		// six numbers. With fewer values, nothing is read and the current fuse settings stay as
		// they are.
		if (v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot() >= 12)
		{
			FusingData.UseLowAltitude.Us = v.GetNextBool();
			FusingData.UseHighAltitude.Us = v.GetNextBool();
			FusingData.UseTimed.Us = v.GetNextBool();
			FusingData.UseInertial.Us = v.GetNextBool();
			FusingData.UsePenetration.Us = v.GetNextBool();
			FusingData.UseTimeFromSurface.Us = v.GetNextBool();
			FusingData.LowAltitude.Us = v.GetNextFloat();
			FusingData.HighAltitude.Us = v.GetNextFloat();
			FusingData.TimeDelay.Us = v.GetNextFloat();
			FusingData.InertialAngle.Us = v.GetNextFloat();
			FusingData.PenetrationDepth.Us = v.GetNextFloat();
			FusingData.FirstSurfaceTime.Us = v.GetNextFloat();
		}
	}

	static CannonFusingBox()
	{
		_locFile = Loc.GetFile("CRAM_FusingBox");
	}
}
