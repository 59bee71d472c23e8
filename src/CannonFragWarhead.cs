/*
 * Fragmentation-pellet add-on for the cannon packer. Each refresh of connected-type info adds one
 * to the fragment material count. Its tooltip and tech-info strings are looked up by key in the
 * "CRAM_FragWarhead" localisation file.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class CannonFragWarhead : CannonPackerAddon
{
	public static ILocFile _locFile;

	protected override void SpecialUpdateConnectedTypeInfo(CramConnectedTypeInfo ConnectedTypeInfo)
	{
		ConnectedTypeInfo.fragMaterials++;
	}

	protected override void AppendSpecial(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Fragmentation Pellets"), _locFile.Get("SpecialDescription", "Add damaging fragments to shells"));
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_EachBoxIncreasesFilling", "Increases the filling rate of fragments into the shell"));
	}

	static CannonFragWarhead()
	{
		_locFile = Loc.GetFile("CRAM_FragWarhead");
	}
}
