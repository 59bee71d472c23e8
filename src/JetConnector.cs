/*
 * A jet block that only links other jet parts: it reports its own connection type, supplies the
 * connection instruction text, and builds a tooltip from its localisation file, adding the
 * governing jet's thrust and fuel bar once it belongs to a node.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

public class JetConnector : JetComponent
{
	public static ILocFile _locFile;

	protected override int ConnectionType
	{
		get
		{
			return 9;
		}
	}

	static JetConnector()
	{
		JetConnector._locFile = Loc.GetFile("CJE_Connector");
	}

	public override string GetConnectionInstructions()
	{
		return JetConnector._locFile.Get("Return_Connect", "Connect to combustion chamber", true);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		int width = 500;
		tip.SetSpecial_Name(JetConnector._locFile.Get("SpecialName", "Jet connector", true), JetConnector._locFile.Get("SpecialDescription", "Extends the jet system by connecting combustors to exhausts without performing any function.", true));
		// An unlinked connector has no node and so no governing block, so the tooltip stops after
		// the name and description.
		if (this.Node == null)
		{
			return;
		}
		this.Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
	}
}
