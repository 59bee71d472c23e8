// Replacement for the framework's ButtonInfo, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.TreeSelection
{
	/// <summary>The look and tip of a button of a tree view.</summary>
	public class ButtonInfo
	{
		public GUIStyle Style;

		public Texture2D Image;

		public string Tooltip = "";

		public string ToolTipIdentifier = "";
	}
}
