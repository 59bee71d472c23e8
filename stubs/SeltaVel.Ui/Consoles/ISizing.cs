// Replacement for the framework's ISizing, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A length on screen, in pixels once worked out.</summary>
	public interface ISizing
	{
		float Pixels { get; }
	}
}
