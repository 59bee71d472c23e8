/*
 * Identify friend or foe block. When the missile feeler passes through it, it adds itself to the
 * node's IFF list, and it reports connection type 2. The tooltip and the connection instructions
 * come from its own localisation file.
 */
using UnityEngine;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
/// <summary>
/// Missile identify friend or foe block.
/// Stops seeking missiles from targeting friendly units.
/// </summary>
public class MissileBlockIFF : MissileBlockComponent {
	
	public static ILocFile _locFile;
	//!=============================================================================================
	//! Methods
	//!------------------------------------------------------------------------------------------
	protected override int ConnectionType {get {return 2;}}
	
	public override void FeelerFlowDown (MissileFeeler feeler)
	{
		// Registering with the node is how the controller knows an IFF block is present on its
		// network.
		Node.IFF.Add (this);
	}
	
	protected override void AppendToolTip (ProTip tip)
	{
		base.AppendToolTip (tip);
		
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Missile Identify Friend or Foe"),  _locFile.Get("SpecialDescription","Stops heat seeking, sonar and radar missiles targetting friendly units."));
	}
	
	public override string GetConnectionInstructions ()
	{
		return _locFile.Get("Return_Connect", "Connect to a missile controller or connector.");
	}

    static MissileBlockIFF()
    {
        _locFile = Loc.GetFile("Missile_Block_IFF");
    }
}
