/*
 * Registers a strategic antenna block with its construct's antenna node set and antenna store when
 * it becomes available to the construct, and removes it from both when it is lost. Its tooltip
 * reports how many dish pieces its node has gathered.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using Files = SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.BasicResources.Resources;

public class Antenna : Block, IGoverningBlock<AntennaNode>, IGoverningBlock, IBlockWithNode<AntennaNode>
{
	/// <summary>
	/// Loaded once in the static constructor and shared by every antenna.
	/// </summary>
	public static Files.ILocFile _locFile;

	static Antenna()
	{
		_locFile = Loc.GetFile("Misc_Antenna");
	}

    public AntennaNode Node { get; set; }

    public INode NodeInterface
    {
        get
        {
            return Node;
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Strategic antenna"), _locFile.Get("SpecialDescription", "Reveals fog of war on the strategic map"));
        // Node stays null until one is assigned, so the dish line is skipped until then. The count
        // comes from Dish blocks adding themselves to Node.dishes during feeler flow.
        if (this.Node != null) tip.Add(Position.main, string.Format(_locFile.Get("Tip_HasDishPieces", "Has {0} dish pieces"), Node.dishes.Count));
        tip.InfoOnly = true;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            // The sender registration and the store entry are added together here and removed
            // together below, so the two stay in step.
            this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AntennaNodeSet>().AddSender(this);
            this.MainConstruct.iBlockTypeStorage.AntennaStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AntennaNodeSet>().RemoveSender(this);
            this.MainConstruct.iBlockTypeStorage.AntennaStore.Remove(this);
        }
    }
}
