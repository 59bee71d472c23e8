// Replacement for the framework's Button, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Simple
{
	/// <summary>A button; its action runs when it is activated, which the stand-in GUI only does through Activate.</summary>
	public class Button : InterpretterAbstract
	{
		public IV<string> Name;

		public IV<IToolTip> ToolTip;

		public IV<string> Description;

		public Action Action;

		public IV<Color> Color;

		public IV<Color> TextColor;

		public IV<bool> FadeOut;

		/// <summary>The button's style: a blank one until the caller gives another.</summary>
		public IV<SeltaVel.Ui.Consoles.Styles.StylePlus> Style = new SeltaVel.Ui.Consoles.Styles.StylePlus();

		public Button(IV<string> name, IV<IToolTip> toolTip, IV<string> description, Action action, params string[] keys) : base(keys)
		{
			Name = name;
			ToolTip = toolTip;
			Description = description;
			Action = action;
		}

		public Button(IV<string> name, IV<IToolTip> toolTip, Action action, params string[] keys)
			: this(name, toolTip, null, action, keys)
		{
		}

		public static Button Quick(string name, ToolTip toolTip, Action action)
		{
			return new Button(new VA<string>(name), new VA<IToolTip>(toolTip), null, action);
		}

		public override IToolTip GetToolTip
		{
			get { return ToolTip == null ? null : ToolTip.Get(); }
		}

		/// <summary>Presses the button.</summary>
		public void Activate()
		{
			if (Action != null)
			{
				Action();
			}
		}

		protected override bool ProcessInputOnceKeyFound(List<string> wordsInInputExcludingKey, bool apply, ref string outcome)
		{
			if (apply)
			{
				Activate();
			}
			outcome = FormDisplayString();
			return true;
		}

		protected override string FormDisplayString()
		{
			return Name == null ? "" : Name.Get();
		}
	}
}
