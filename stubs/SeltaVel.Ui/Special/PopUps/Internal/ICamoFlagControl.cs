// Replacement for the framework's ICamoFlagControl, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.PopUps.Internal
{
	/// <summary>Camouflage settings a colour pop-up can show beside the colour.</summary>
	public interface ICamoFlagControl
	{
		bool CamoActive { get; set; }

		bool PaintOverCamo { get; set; }
	}
}
