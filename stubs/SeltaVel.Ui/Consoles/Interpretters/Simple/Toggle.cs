// Replacement for the framework's Toggle, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Simple
{
	/// <summary>An on/off choice read and written through functions.</summary>
	public class Toggle : InterpretterAbstract
	{
		public IV<string> Name;

		public IV<IToolTip> ToolTip;

		public Action<bool> Set;

		public IV<string> Description;

		public Func<bool> Get;

		public Toggle(IV<string> name, IV<IToolTip> toolTip, Action<bool> set, IV<string> description, Func<bool> get, params string[] keys) : base(keys)
		{
			Name = name;
			ToolTip = toolTip;
			Set = set;
			Description = description;
			Get = get;
		}

		public bool Value
		{
			get { return Get != null && Get(); }
		}

		/// <summary>Flips the choice.</summary>
		public void Activate()
		{
			if (Set != null)
			{
				Set(!Value);
			}
		}

		public override IToolTip GetToolTip
		{
			get { return ToolTip == null ? null : ToolTip.Get(); }
		}

		protected override string FormDisplayString()
		{
			return Name == null ? "" : Name.Get();
		}
	}
}
