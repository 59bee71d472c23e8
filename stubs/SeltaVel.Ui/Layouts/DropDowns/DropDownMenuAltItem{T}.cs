// Replacement for the framework's DropDownMenuAltItem, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Layouts.DropDowns
{
	/// <summary>One item of a drop-down: its name, tip and the object chosen with it.</summary>
	public class DropDownMenuAltItem<T>
	{
		public string Name;

		public string ToolTip;

		public T ObjectForAction;

		public override string ToString()
		{
			return Name;
		}

		public Color TextTint = Color.white;
	}
}
