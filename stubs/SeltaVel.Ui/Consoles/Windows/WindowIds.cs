// Replacement for the framework's WindowIds, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Windows
{
	/// <summary>The ids of windows that several GUIs share.</summary>
	public enum WindowIds
	{
		LoadSaveScreen
	}
}
