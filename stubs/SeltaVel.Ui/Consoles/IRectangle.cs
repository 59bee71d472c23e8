// Replacement for the framework's IRectangle, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>Where a window stands on the screen.</summary>
	public interface IRectangle
	{
		Rect GetRect();
	}
}
