/*
 * Base for laser parts on a multipurpose laser network. It shows the linked laser's name in the
 * connection text, adds a Q hint to tooltips when linked, and forwards Q presses to the governing
 * block.
 */
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public abstract class LaserComponent : BlockComponent<LaserNode, LaserFeeler, LaserConnectedTypeInfo>, IHasLaser
{
	public static ILocFile _locFile;

	static LaserComponent()
	{
		_locFile = Loc.GetFile("Laser_Component");
	}

	protected virtual string GetConnectionText()
	{
		if (LinkedUp)
		{
			return _locFile.Format("Return_Connected", " Connected to Multipurpose Laser <color=white>{0}</color>", Node.GoverningBlock.IdSet.ParseName(false));
		}
		return "";
	}


	public override void Secondary(Transform T)
	{
		// With no node, pressing Q does nothing.
		Node?.GoverningBlock.Secondary(T);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(item.DisplayName.ToString(), item.Description.ToString());
		if (LinkedUp)
		{
			tip.SetSpecial_Interaction(_locFile.Get("Tip_QToSeeLaserStats", "Press <<Q>> for laser system stats"));
		}
	}
}
