// Replacement for the framework's Content, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A name with its tip, e.g. the title of a tab.</summary>
	public class Content
	{
		public string Name;

		public IToolTip ToolTip;

		public string Id;

		public Content(string name, IToolTip toolTip = null, string id = "")
		{
			Name = name ?? "";
			ToolTip = toolTip;
			Id = id ?? "";
		}

		public Content(string name, string toolTip, string id = "")
			: this(name, new ToolTip(toolTip), id)
		{
		}

		public override string ToString()
		{
			return Name;
		}

		public string Display
		{
			get { return Name; }
		}
	}
}
