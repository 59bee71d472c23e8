// Replacement for the framework's IScreenInterpretter, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>An interpretter that is drawn on a screen.</summary>
	public interface IScreenInterpretter : IInterpretter
	{
	}
}
