// Replacement for the framework's DrawResult, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Elements;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>How a HUD element was used when it was drawn.</summary>
	public class DrawResult
	{
		public static readonly DrawResult Nothing = new DrawResult(InputType.None);

		public readonly InputType Input;

		public DrawResult(InputType input)
		{
			Input = input;
		}

		public bool LeftClicked()
		{
			return Input == InputType.Left || Input == InputType.LeftClick || Input == InputType.Lmb;
		}

		public bool RightClicked()
		{
			return Input == InputType.Right || Input == InputType.RightClick;
		}
	}
}
