// Replacement for the framework's Blank, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Interpretters
{
	/// <summary>Empty space of a given size.</summary>
	public class Blank : InterpretterAbstract
	{
		public float Space;

		public Blank(float space = 0f)
		{
			Space = space;
		}
	}
}
