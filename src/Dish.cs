/*
 * Defines a dish piece that adds itself to its node's dish list when a feeler flows through it,
 * and the antenna tooltip counts that list. Its own tooltip names the governing antenna's block
 * once a node is assigned.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using Files = SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.BasicResources.Resources;

public class Dish : DishComponent
{
	public static Files.ILocFile _locFile;
	
	static Dish()
	{
		_locFile = Loc.GetFile("Misc_Dish");
	}

    public override void FeelerFlowDown(AntennaFeeler feeler)
    {
        // Adds itself on every pass, so the count depends on how many feeler passes reach this
        // piece.
        Node.dishes.Add(this);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName"		, "Dish piece"), _locFile.Get("SpecialDescription","Extends the detection ability of the attached strategic antenna"));
        tip.InfoOnly = true;
		// Skipped while Node is null, when there is no antenna to name.
		if(this.Node != null) tip.Add(Position.main, _locFile.Format("Tip_Connected", "<<Connected>> to strategic antenna <color=white>{0}</color>", Node.GoverningBlock.IdSet.ParseName(false)));
    }

    public override string GetConnectionInstructions()
    {
		return _locFile.Get("Return_Connect", "Connect to a strategic antenna or other attached dish piece");
    }

    protected override int ConnectionType
    {
        get
        {
            // Returns -1, different from the battery's 0.
            return -1;
        }
    }
}
