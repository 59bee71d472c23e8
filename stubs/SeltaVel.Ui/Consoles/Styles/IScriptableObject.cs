// Replacement for the framework's IScriptableObject, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Styles
{
	/// <summary>A style asset that sets itself up once it is loaded.</summary>
	public interface IScriptableObject
	{
		void OnLoaded();
	}
}
