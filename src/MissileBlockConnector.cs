/*
 * Missile connector block that only lengthens the network. It reports connection type 1, adds a
 * name and description to the base tooltip and gives connection instructions.
 */
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ui.Tips;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Effects.Creators;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

/// <summary>
/// Missile connector component.
/// Extends the missile system from the controller or other connectors.
/// </summary>
public class MissileBlockConnector : MissileBlockComponent {
	
	/// <summary>
	/// This static field hides the base class's field of the same name. Code here reads the
	/// "Missile_Block_Connector" file, while base.AppendToolTip reads the base class's own file.
	/// </summary>
	public static ILocFile _locFile;

    protected override int ConnectionType {get {return 1;}}

	//!=============================================================================================
	//! Methods
	//!=============================================================================================
	#region User Interface
	protected override void AppendToolTip (ProTip tip)
	{
		// The base call adds the linked or unlinked title before the special name is set.
		base.AppendToolTip (tip);

        tip.SetSpecial_Name(_locFile.Get("SpecialName","Missile Connector"), _locFile.Get("SpecialDescription","Allows for extension of the missile system by connecting to the missile controller or other connectors."));
	}

	public override string GetConnectionInstructions ()
	{
        return _locFile.Get("Return_Connect", "Connect to a missile controller or connected connector.");
	}
	#endregion

	static MissileBlockConnector()
    {
        _locFile = Loc.GetFile("Missile_Block_Connector");
    }
}
