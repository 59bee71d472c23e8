// Replacement for the framework's IUiSinglePrimary, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>The main part of a HUD element drawn about a subject.</summary>
	public interface IUiSinglePrimary<in T> : IUiSingleAdditional<T>
	{
	}
}
