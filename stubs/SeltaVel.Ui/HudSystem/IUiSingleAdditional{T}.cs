// Replacement for the framework's IUiSingleAdditional, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>A part of a HUD element drawn about a subject.</summary>
	public interface IUiSingleAdditional<in T>
	{
		void Draw(T subject);
	}
}
