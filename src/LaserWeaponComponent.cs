/*
 * Base type for blocks that join a laser combiner network. Its tooltip shows either a "not
 * connected" line, which subclasses may override, or the name of the combiner it is linked to.
 */
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Displayer;
using SeltaVel.Core.Types;
using SeltaVel.Core;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;

public abstract class LaserWeaponComponent : BlockComponent<LaserCombinerNode, LaserCombinerFeeler, LaserCombinerConnectedTypeInfo>
{
	public static ILocFile _locFile;

	static LaserWeaponComponent()
	{
		_locFile = Loc.GetFile("Laser_WeaponComponent");
	}

	protected virtual string GetNotConnectedText()
	{
		return _locFile.Get("Return_NotConnected", "<color=red>Not connected</color>. Connect to a Laser Combiner.", true);
	}

	/// <summary>
	/// When linked, the title adds the governing combiner's id, which is read through Node.
	/// </summary>
	protected override void AppendToolTip(ProTip tip)
	{
		if (!LinkedUp)
		{
			tip.Add(Position.Top, new ProTipSegment_TitleSubTitle(Name, GetNotConnectedText()));
			return;
		}
		tip.Add(Position.Top, new ProTipSegment_TitleSubTitle(Name + Node.GoverningBlock.GetIdForName(false), _locFile.Get("Tip_Connected", "Connected to Laser Combiner", true)));
	}
}
