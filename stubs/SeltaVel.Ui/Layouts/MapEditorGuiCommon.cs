// Replacement for the framework's MapEditorGuiCommon, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>The immediate-mode editing controls of the map editor. The stand-in GUI draws nothing and nothing is
	/// clicked or typed, so every control hands back the value it was given and no button reports a press.</summary>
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

		/// <summary>A number with minus and plus buttons and a text box; with no input the value stays as it is.</summary>
		public static void EditAttributePlusMinus<T>(string label, T value, float decimalPlaces, Func<T, T> minus, Func<T, T> plus, Func<StringToNumConversion, T> parse, Func<T, T> clamp, Action<T> set, IToolTip toolTip = null, bool horizontal = true)
		{
		}

		public static T EditAttribute<T>(string label, T value, Func<StringToNumConversion, T> parse, IToolTip toolTip = null)
		{
			return value;
		}

		public static bool BoolEditor(string label, bool value, IToolTip toolTip = null)
		{
			return value;
		}

		public static bool BoolEditor(string label, bool value, string description)
		{
			return value;
		}

		public static string StringEditor(string label, string value, IToolTip toolTip = null)
		{
			return value;
		}

		public static bool Button(string text, IToolTip toolTip = null)
		{
			return false;
		}

		public static bool StandardButton(string text, IToolTip toolTip = null)
		{
			return false;
		}

		public static bool NewButton(string text, IToolTip toolTip = null)
		{
			return false;
		}

		public static bool DeleteButton(string text, IToolTip toolTip = null)
		{
			return false;
		}

		/// <summary>A button that opens a colour editor; true when clicked. The flag and layout options only shape the drawing.</summary>
		public static bool ColorEditButton(string text, IToolTip toolTip, Color color, bool compact = false, params GUILayoutOption[] options)
		{
			return false;
		}

		/// <summary>A line that selects an object when clicked; true when clicked. The two display flags only shape the drawing.</summary>
		public static bool ObjectForSelection(string text, IToolTip toolTip, bool selected, bool displayFlag1 = false, bool displayFlag2 = false)
		{
			return false;
		}

		/// <summary>Shows an identifier with a copy button and, when editable, a paste box for a new one.</summary>
		public static void GuidDisplayer<TId>(string label, TId id, bool editable, Action<TId> set, IToolTip toolTip, Action onChange = null)
		{
		}
	}
}
