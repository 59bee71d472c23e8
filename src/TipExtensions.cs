/*
 * Adds a TipDisplayer.SetTip overload that takes an enumToolTip code, looks up the tip in
 * ToolTipDictionary and passes it to the existing SetTip.
 */
using System.Runtime.CompilerServices;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public static class TipExtensions
{
	public static void SetTip(this TipDisplayer obj, enumToolTip tipCode)
	{
		var tip = ToolTipDictionary.Instance.GetTip(tipCode);
		obj.SetTip(tip);
	}

}
