using System.Runtime.CompilerServices;
using SeltaVel.Core.DisplayState.DisplayStateDisplayers.Enums;
using SeltaVel.Core.Engines;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Keyboard;
using SeltaVel.Core.Language;
using SeltaVel.Core.Textual;
using SeltaVel.DisplayState.DisplayStateDisplayers.Enums;
using SeltaVel.Engines.Displayer.Types;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Gui.Settings.Menus.Types;
using SeltaVel.Ftd.Constructs.Modules.Blocks.Displays;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Handler;
using SeltaVel.Ui.Tips;
using UnityEngine;

/// <summary>
/// Lets a tooltip be set straight from its enum code.
/// </summary>
public static class TipExtensions
{
	public static void SetTip(this TipDisplayer obj, enumToolTip tipCode)
	{
		// Looks the tip up in the tooltip dictionary and shows it through the displayer.
		var tip = ToolTipDictionary.Instance.GetTip(tipCode);
		obj.SetTip(tip);
	}

}
