// Replacement for the framework's Blank, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Interpretters;

namespace SeltaVel.Ui.Consoles.Segments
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
