/*
 * Draws a boolean HUD composite, setting its color change to enabled when the value is true and
 * disabled when false before the base draw.
 */
using System.Runtime.CompilerServices;
using SeltaVel.Core;
using SeltaVel.Ui.HudSystem;
using UnityEngine;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Avatar.HUD
{
	public class UiSelected : UiComposite<bool>
	{
		public UiSelected(string toolTipIdToUse, IToolTip theTip, IUiSinglePrimary<bool> primaryElement) : base(toolTipIdToUse, theTip, primaryElement)
		{
		}

		public override DrawResult Draw(bool subject)
		{
			// This is set again on every draw before calling the base, so it always follows the
			// value being drawn.
			base.ColorChange = (subject ? ColorChange.ToEnabled : ColorChange.ToDisabled);
			return base.Draw(subject);
		}
	}
}
