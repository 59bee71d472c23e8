/*
 * Missile ejector block that attaches to a launchpad. When the feeler passes through it, it raises
 * that launchpad's ejector count and keeps a reference to the pad. It reports connection type 4
 * and gives launchpad-specific connection instructions.
 */
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles;

/// <summary>
/// Missile launch ejector component.
/// </summary>
public class MissileBlockLaunchEjector : MissileBlockComponent
{
	public static ILocFile _locFile;
	/// <summary>
	/// Set from the feeler's most recent launchpad during FeelerFlowDown.
	/// </summary>
	public LaunchpadAbstract launchPad;
	
	//!=============================================================================================
	//! Methods 
	//!=============================================================================================
	
	public override void FeelerFlowDown(MissileFeeler feeler)
	{
		// Each pass through the feeler adds one to the ejector count of the launchpad reached
		// last.
		feeler.lastLaunchPad.EjectorAddOns++;
		launchPad = feeler.lastLaunchPad;
    }
	
	protected override void AppendToolTip (ProTip tip)
	{
		base.AppendToolTip (tip);
		
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Missile Ejector"),  _locFile.Get("SpecialDescription","Helps to eject missiles at a faster speed from the launchpad.  Up to 4 can be used on a single launchpad."));
	}
	
	public override string GetConnectionInstructions ()
	{
		return _locFile.Get("Return_Connect", "Connect to a missile launchpad.");
	}
	
	protected override int ConnectionType {get {return 4;}}

    static MissileBlockLaunchEjector()
    {
        _locFile = Loc.GetFile("Missile_Block_Ejector");
    }
}
