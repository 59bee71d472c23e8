// Replacement for the framework's Dimension, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	public enum Dimension
	{
		Width,
		Height,
		Horizontal,
		X,
		W,
		Y,
		Both,
		y,
		x,
		H
	}
}
