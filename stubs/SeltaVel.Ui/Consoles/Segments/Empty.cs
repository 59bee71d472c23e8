// Replacement for the framework's Empty, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Interpretters;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>An empty cell.</summary>
	public class Empty : InterpretterAbstract
	{
		public Empty()
		{
		}
	}
}
