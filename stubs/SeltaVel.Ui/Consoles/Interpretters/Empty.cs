// Replacement for the framework's Empty, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Interpretters
{
	/// <summary>An empty cell.</summary>
	public class Empty : InterpretterAbstract
	{
		public Empty()
		{
		}
	}
}
