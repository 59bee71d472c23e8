// Replacement for the framework's DropDownMenuItem, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Layouts.DropDowns
{
	/// <summary>An item of a drop-down that acts on a subject: its name, tip, the test of whether it is the chosen one and what choosing it does.</summary>
	public class DropDownMenuItem<T>
	{
		public string Name = "";

		public string ToolTip = "";

		public Func<T, bool> IsSelectedFunction;

		public Action<T> SelectFn;

		public override string ToString()
		{
			return Name;
		}
	}
}
