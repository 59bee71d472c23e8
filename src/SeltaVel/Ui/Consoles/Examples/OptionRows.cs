/*
 * Each public method checks the named property at once through Find, so a wrong name throws while
 * the tab is being built. It then labels the property with Describe and adds one row to the
 * screen. The row's closures capture the module and the PropertyInfo, and they read or write the
 * property through reflection whenever the row is drawn or changed. Toggle needs a bool property,
 * Choice an enum, and Number an int or a float.
 */
using System;
using System.Reflection;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Examples
{
	/// <summary>
	/// Builds option rows for the settings of a profile module from its public properties: a
	/// toggle for a bool, a button that steps through the values of an enum, and a bar for a
	/// number within the range given.
	/// </summary>
	public static class OptionRows
	{
		public static void Toggle(ConsoleUiScreen screen, object module, string property, string tip)
		{
			PropertyInfo info = Find(module, property);
			string name = Describe(property);
			ScreenSegmentStandardHorizontal row = screen.CreateStandardHorizontalSegment();
			row.AddInterpretter(new SubjectiveToggle<object>(module,
				m => name,
				m => new ToolTip(tip, 250f),
				(m, on) => info.SetValue(m, on),
				(m, on) => on ? "On" : "Off",
				m => (bool)info.GetValue(m)));
		}

		public static void Choice(ConsoleUiScreen screen, object module, string property, string tip)
		{
			PropertyInfo info = Find(module, property);
			string name = Describe(property);
			ScreenSegmentStandardHorizontal row = screen.CreateStandardHorizontalSegment();
			row.AddInterpretter(new SubjectiveButton<object>(module,
				M.m<object>(m => name + ": " + info.GetValue(m)),
				M.m<object>(m => (IToolTip)new ToolTip(tip + " Click for the next choice.", 250f)),
				null,
				m => info.SetValue(m, Next(info.GetValue(m)))));
		}

		public static void Number(ConsoleUiScreen screen, object module, string property, float min, float max, float step, string tip)
		{
			PropertyInfo info = Find(module, property);
			string name = Describe(property);
			bool isInt = info.PropertyType == typeof(int);
			ScreenSegmentStandardHorizontal row = screen.CreateStandardHorizontalSegment();
			row.AddInterpretter(new SubjectiveFloatClampedWithBar<object>(
				M.m<object>(m => min),
				M.m<object>(m => max),
				M.m<object>(m => Convert.ToSingle(info.GetValue(m))),
				M.m<object>(m => step),
				module,
				M.m<object>(m => name + ": {0}"),
				(m, value) => info.SetValue(m, isInt ? (object)(int)Math.Round(value) : value),
				(m, value) => isInt ? ((int)Math.Round(value)).ToString() : value.ToString("0.##"),
				M.m<object>(m => (IToolTip)new ToolTip(tip, 250f))));
		}

		private static PropertyInfo Find(object module, string property)
		{
			PropertyInfo info = module.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance);
			// Both a getter and a setter are required, because every row reads the value to show
			// it and writes it back when it is changed.
			if (info == null || !info.CanRead || !info.CanWrite)
			{
				throw new ArgumentException(module.GetType().Name + " has no settable property " + property);
			}
			return info;
		}

		private static object Next(object current)
		{
			Array values = Enum.GetValues(current.GetType());
			int index = Array.IndexOf(values, current);
			// Steps to the next declared value and wraps around: in an enum of three values, index
			// 2 gives (2 + 1) % 3 = 0, the first value.
			return values.GetValue((index + 1) % values.Length);
		}

		/// <summary>
		/// "HoldToBuildSpeed" becomes "Hold to build speed".
		/// </summary>
		public static string Describe(string property)
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			for (int i = 0; i < property.Length; i++)
			{
				char c = property[i];
				if (i > 0 && char.IsUpper(c) && char.IsLower(property[i - 1]))
				{
					text.Append(' ');
					text.Append(char.ToLowerInvariant(c));
				}
				else
				{
					text.Append(c);
				}
			}
			return text.ToString();
		}
	}
}
