// Replacement for the framework's IInterpretter, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>One element of a segment: a button, a slider, a line of text...</summary>
	public interface IInterpretter
	{
		bool IsVisible { get; }
	}
}
