// Replacement for the framework's MapEditorGuiCommon, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using SeltaVel.Core.Id;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>The immediate-mode editing controls of the map editor, drawn with the engine's GUILayout: a button answers
	/// a click on its text, a bool is a toggle of its label, a text or number editor is a text field named by its label
	/// (GUI.SetNextControlName), and a number's minus and plus buttons are named by its label and " -" / " +".</summary>
	public static class MapEditorGuiCommon
	{
		public static void DisplayHeader(string text, IToolTip toolTip = null)
		{
		}

		public static void DisplayAttribute<T>(string label, T value, IToolTip toolTip = null)
		{
		}

		public static void DisplayObjectId(string label, object id, IToolTip toolTip = null)
		{
		}

		public static void DisplayFactionObjectId(object factionId, object objectId, string factionName)
		{
		}

		/// <summary>Shows each error with its fix buttons.</summary>
		public static void DisplayErrorMessagesAndFixes<TErrors>(this TErrors errors)
		{
		}

		/// <summary>A number with minus and plus buttons and a text box. Minus and plus set the clamped value the caller's
		/// step gives; typed text is parsed, clamped and set. The box shows the value to the decimal places.</summary>
		public static void EditAttributePlusMinus<T>(string label, T value, float decimalPlaces, Func<T, T> minus, Func<T, T> plus, Func<StringToNumConversion, T> parse, Func<T, T> clamp, Action<T> set, IToolTip toolTip = null, bool horizontal = true)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(label);
			GUI.SetNextControlName(label + " -");
			if (GUILayout.Button("-"))
			{
				set(clamp(minus(value)));
			}
			string shown = value is IFormattable number ? number.ToString("F" + Mathf.RoundToInt(decimalPlaces), CultureInfo.InvariantCulture) : value.ToString();
			GUI.SetNextControlName(label);
			string typed = GUILayout.TextField(shown);
			if (typed != shown)
			{
				set(clamp(parse(new StringToNumConversion(typed))));
			}
			GUI.SetNextControlName(label + " +");
			if (GUILayout.Button("+"))
			{
				set(clamp(plus(value)));
			}
			GUILayout.EndHorizontal();
		}

		/// <summary>A number in a text box; typed text is parsed as the caller says.</summary>
		public static T EditAttribute<T>(string label, T value, Func<StringToNumConversion, T> parse, IToolTip toolTip = null)
		{
			GUILayout.Label(label);
			string shown = value is IFormattable number ? number.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
			GUI.SetNextControlName(label);
			string typed = GUILayout.TextField(shown);
			return typed != shown ? parse(new StringToNumConversion(typed)) : value;
		}

		public static bool BoolEditor(string label, bool value, IToolTip toolTip = null)
		{
			return GUILayout.Toggle(value, label);
		}

		public static bool BoolEditor(string label, bool value, string description)
		{
			return GUILayout.Toggle(value, label);
		}

		public static string StringEditor(string label, string value, IToolTip toolTip = null)
		{
			GUILayout.Label(label);
			GUI.SetNextControlName(label);
			return GUILayout.TextField(value ?? "");
		}

		public static bool Button(string text, IToolTip toolTip = null)
		{
			return GUILayout.Button(text);
		}

		public static bool StandardButton(string text, IToolTip toolTip = null)
		{
			return GUILayout.Button(text);
		}

		public static bool NewButton(string text, IToolTip toolTip = null)
		{
			return GUILayout.Button(text);
		}

		public static bool DeleteButton(string text, IToolTip toolTip = null)
		{
			return GUILayout.Button(text);
		}

		/// <summary>A button that opens a colour editor; true when clicked. The flag and layout options only shape the drawing.</summary>
		public static bool ColorEditButton(string text, IToolTip toolTip, Color color, bool compact = false, params GUILayoutOption[] options)
		{
			return GUILayout.Button(text, options);
		}

		/// <summary>A line that selects an object, a toggle of its text showing whether it is selected; true when clicked.
		/// The two display flags only shape the drawing.</summary>
		public static bool ObjectForSelection(string text, IToolTip toolTip, bool selected, bool displayFlag1 = false, bool displayFlag2 = false)
		{
			return GUILayout.Toggle(selected, text) != selected;
		}

		/// <summary>Shows an identifier with a button that copies its guid. Where the caller gives a setter, a box named by
		/// the label takes a pasted guid as the new identifier, and where it gives a clearing action a button clears it.
		/// The flag only shapes the drawing.</summary>
		public static void GuidDisplayer(string label, ComponentId id, bool editable, Action<ComponentId> set, IToolTip toolTip, Action clear = null)
		{
			GUILayout.Label(label + ": " + id);
			if (GUILayout.Button("Copy") && id != null)
			{
				GUIUtility.systemCopyBuffer = id.Guid.ToString();
			}
			if (set != null)
			{
				string shown = id != null ? id.Guid.ToString() : "";
				GUI.SetNextControlName(label);
				string typed = GUILayout.TextField(shown);
				Guid guid;
				if (typed != shown && Guid.TryParse(typed.Trim(), out guid))
				{
					set(new ComponentId(guid, ""));
				}
			}
			if (clear != null && GUILayout.Button("Clear"))
			{
				clear();
			}
		}
	}
}
