// Replacement for the framework's IToolTip, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Tips
{
	/// <summary>Anything that can be shown as a tip.</summary>
	public interface IToolTip
	{
		string GetText();

		ISizing TipWidth { get; set; }

		bool InfoOnly { get; set; }

		bool HasContent { get; }

		Vector2? FractionalPositionOverride { get; set; }
	}
}
