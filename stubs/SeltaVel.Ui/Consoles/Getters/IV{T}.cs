// Replacement for the framework's IV, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Getters
{
	/// <summary>A value that needs no subject.</summary>
	public interface IV<out T>
	{
		T Get();
	}
}
