/*
 * EMP-pellet add-on for the cannon packer. Each refresh of connected-type info adds one to the EMP
 * material count. Its tooltip and tech-info text are read from the "CRAM_EMPWarhead" localisation
 * file fetched in the static constructor.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class CannonEmpWarhead : CannonPackerAddon
{
	public static ILocFile _locFile;

	protected override void SpecialUpdateConnectedTypeInfo(CramConnectedTypeInfo ConnectedTypeInfo)
	{
		ConnectedTypeInfo.empMaterials++;
	}

	protected override void AppendSpecial(ProTip tip)
	{
		// Each Get call passes a key and the English text for that key.
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "EMP Pellets"), _locFile.Get("SpecialDescription", "Add EMP damage to shells"));
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_EachBoxIncreasesFilling", "Increases the filling rate of EMP material into the shell"));
	}

	static CannonEmpWarhead()
	{
		_locFile = Loc.GetFile("CRAM_EMPWarhead");
	}
}
