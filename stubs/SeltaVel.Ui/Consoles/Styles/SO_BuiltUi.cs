// Replacement for the framework's SO_BuiltUi, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Styles
{
	/// <summary>The console styles as built for the screen in use.</summary>
	public class SO_BuiltUi : ConsoleStyle
	{
	}
}
