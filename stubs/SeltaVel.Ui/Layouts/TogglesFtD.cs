// Replacement for the framework's TogglesFtD, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>A row of toggles of which one is on: each has a name and the value it stands for.</summary>
	public static class TogglesFtD
	{
		/// <summary>One toggle: its name, the value it stands for, its tip and its width (negative for the usual width).</summary>
		public class OneToggleFtD
		{
			public readonly string Name;

			public readonly int Value;

			public readonly string ToolTip;

			public readonly float Width;

			public OneToggleFtD(string name, int value, float width = -1f)
				: this(name, value, "", width)
			{
			}

			public OneToggleFtD(string name, int value, string toolTip, float width = -1f)
			{
				Name = name ?? "";
				Value = value;
				ToolTip = toolTip ?? "";
				Width = width;
			}
		}

		/// <summary>One toggle for each value of the enum, named after it.</summary>
		public static IList<OneToggleFtD> AutoGenerateToggles<TEnum>() where TEnum : struct
		{
			List<OneToggleFtD> toggles = new List<OneToggleFtD>();
			foreach (object value in Enum.GetValues(typeof(TEnum)))
			{
				toggles.Add(new OneToggleFtD(value.ToString(), Convert.ToInt32(value)));
			}
			return toggles;
		}

		/// <summary>Lays out the toggles with the current value's one on and gives the value chosen; the stand-in GUI
		/// lays out nothing and nothing is clicked, so the current value stays chosen.</summary>
		public static int LayoutDisplay(int current, IList<OneToggleFtD> toggles, bool horizontal, int width, bool wrap, string label, GUIStyle style, bool allowNone)
		{
			return current;
		}
	}
}
