/*
 * A CRAM connector block: on start it shows one of six alternative meshes chosen at random, and it
 * supplies its own name, description and connection hint before the base tooltip.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class CannonConnector : CannonComponent
{
	public static ILocFile _locFile;

	protected override int ConnectionType => 4;

	public CannonConnector() {
	}

	static CannonConnector() {
		_locFile = Loc.GetFile("CRAM_Connector");
	}


	public override void ComponentStart()
	{
		// Next(6) returns 0 to 5, one case per mesh, so every case is reachable.
		switch (Aux.Rnd.Next(6))
		{
		case 0:
			ChunkStuff.SetMesh(StaticAlternateMeshes.ccConnector1.Get());
			break;
		case 1:
			ChunkStuff.SetMesh(StaticAlternateMeshes.ccConnector2.Get());
			break;
		case 2:
			ChunkStuff.SetMesh(StaticAlternateMeshes.ccConnector3.Get());
			break;
		case 3:
			ChunkStuff.SetMesh(StaticAlternateMeshes.ccConnector4.Get());
			break;
		case 4:
			ChunkStuff.SetMesh(StaticAlternateMeshes.ccConnector5.Get());
			break;
		case 5:
			ChunkStuff.SetMesh(StaticAlternateMeshes.ccConnector6.Get());
			break;
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "CRAM Connector"), _locFile.Get("SpecialDescription", "Connects the different parts of the CRAM cannon together"));
		base.AppendToolTip(tip);
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to another CRAM connector or the firing piece");
	}
}
