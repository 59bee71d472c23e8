// Replacement for the framework's IVS, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Getters
{
	/// <summary>A value read from a subject.</summary>
	public interface IVS<out TValue, in TSubject>
	{
		TValue GetFromSubject(TSubject subject);
	}
}
