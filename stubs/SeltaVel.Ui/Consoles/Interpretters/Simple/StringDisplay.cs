// Replacement for the framework's StringDisplay, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Simple
{
	/// <summary>A line of text with its tip.</summary>
	public class StringDisplay : InterpretterAbstract
	{
		public IV<string> Text;

		public IV<IToolTip> ToolTip;

		public IV<Color> TextColor;

		public StringDisplay(IV<string> text, IV<IToolTip> toolTip = null, params string[] keys) : base(keys)
		{
			Text = text;
			ToolTip = toolTip;
		}

		public StringDisplay(string text, string toolTip = null, params string[] keys)
			: this(new VA<string>(text), string.IsNullOrEmpty(toolTip) ? null : new VA<IToolTip>(new ToolTip(toolTip)), keys)
		{
		}

		public static StringDisplay Quick(string text, string toolTip = null)
		{
			return new StringDisplay(text, toolTip);
		}

		public override IToolTip GetToolTip
		{
			get { return ToolTip == null ? null : ToolTip.Get(); }
		}

		protected override string FormDisplayString()
		{
			return Text == null ? "" : Text.Get();
		}
	}
}
