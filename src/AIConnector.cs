/*
 * A connector block that links AI components to a mainframe. Its tooltip shows the full common
 * lines, including GPP and the missing-manoeuvre warning, under its own name.
 */
using UnityEngine;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;

public class AIConnector : AIComponent
{
	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("AI_Connector");
	protected override int ConnectionType
	{
		get
		{
			return 0;
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		// base.AppendToolTip is not called, so the inherited tooltip lines are replaced rather
		// than added to.
		this.AppendCommonLines(tip, 500, true, true);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "AI Physical Connector"), _locFile.Get("SpecialDescription", "Connects mainframes to other AI components"));
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to a mainframe directly or via a wireless receiver.");
	}
}
