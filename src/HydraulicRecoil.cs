/*
 * A recoil absorber block whose capacity and refresh scale with its length. ItemSet multiplies
 * per-unit constants by that length, and during feeler flow each absorber adds its share to the
 * node's totals, so several absorbers sum; e.g. a length of 3 contributes three times each
 * constant. Once linked, the tooltip appends the governing block's details.
 */
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class HydraulicRecoil : AdvCannonComponent
{
	public static ILocFile _locFile;

	public int HydraulicLength = 1;

	public float HydraulicCapacity = 0f;

	public float HydraulicRefresh = 0f;

	protected override int ConnectionType => 10;

	static HydraulicRecoil()
	{
		_locFile = Loc.GetFile("APS_CannonRecoil");
	}

	public override void ItemSet()
	{
		base.ItemSet();
		// Length falls back to 1 when the item has no such variable.
		HydraulicLength = item.Code.Variables.GetInt("Length", 1);
		HydraulicCapacity = AdvCannonConstants.HydraulicRecoilCapacity * (float)HydraulicLength;
		HydraulicRefresh = AdvCannonConstants.HydraulicRecoilRefresh * (float)HydraulicLength;
	}

	public override void FeelerFlowDown(AdvCannonFeeler feeler)
	{
		Node.HydraulicCapacity += HydraulicCapacity;
		Node.HydraulicRefresh += HydraulicRefresh;
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_MaxCap", "Maximum capacity"), HydraulicCapacity).AddSpec(_locFile.Get("TechInfo_RecRate", "Recovery rate"), HydraulicRefresh);
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to gauge increasers or coolers.");
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Recoil absorber"), _locFile.Get("SpecialDescription", "Absorbs some of the recoil when fired"));
		if (LinkedUp)
		{
			Node.GoverningBlock.AddToTip(tip);
		}
	}
}
