/*
 * Cannon interface screen component that changes no stats in this code. It only appends its
 * localised name and description after the base tooltip content.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class CannonInterfaceScreen : CannonComponent
{
	public static ILocFile _locFile;

	protected override int ConnectionType => 2;

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Cannon interface"), _locFile.Get("SpecialDescription", "A screen that serves no particular purpose"));
	}

	static CannonInterfaceScreen()
	{
		_locFile = Loc.GetFile("CRAM_InterfaceScreen");
	}
}
