// Replacement for the framework's OptionsMenu, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Examples.OptionsMenu
{
	/// <summary>The subject of the options menu: the options shown are the profile's own modules.</summary>
	public class OptionsMenu
	{
	}
}
