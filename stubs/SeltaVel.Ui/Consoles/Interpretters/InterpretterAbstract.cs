// Replacement for the framework's InterpretterAbstract, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters
{
	/// <summary>Base of the interpretters: the keys that address it from the text prompt, its size and alignment,
	/// and the condition under which it is shown.</summary>
	public abstract class InterpretterAbstract : IScreenInterpretter
	{
		public string[] Keys;

		public ISizing PrescribedWidth;

		public ISizing PrescribedHeight;

		public ISizing PrescribedMinWidth;

		public ISizing PrescribedMinHeight;

		public TextAnchor? Justify;

		public bool? WrapText;

		public bool UseTextArea;

		public float WidthFactor = 1f;

		public string ToolTipCode;

		public Func<bool> ConditionalDisplay;

		protected InterpretterAbstract(params string[] keys)
		{
			Keys = keys ?? new string[0];
		}

		public bool IsVisible
		{
			get { return ConditionalDisplay == null || ConditionalDisplay(); }
		}

		public virtual IToolTip GetToolTip
		{
			get { return null; }
		}

		public InterpretterAbstract SetJustify(TextAnchor justify)
		{
			Justify = justify;
			return this;
		}

		public InterpretterAbstract SetConditionalDisplayFunction(Func<bool> condition)
		{
			ConditionalDisplay = condition;
			return this;
		}

		/// <summary>Draws the interpretter; the stand-in GUI draws nothing.</summary>
		public virtual void Draw(SeltaVel.Ui.Consoles.Styles.SO_BuiltUi styles)
		{
		}

		public virtual string GetKeyString(string key)
		{
			return key;
		}

		protected virtual string FormDisplayString()
		{
			return "";
		}

		/// <summary>Acts on a text command addressed to this interpretter; none by default.</summary>
		protected virtual bool ProcessInputOnceKeyFound(List<string> wordsInInputExcludingKey, bool apply, ref string outcome)
		{
			return false;
		}

		/// <summary>Hands a text command to the interpretter if it starts with one of its keys.</summary>
		public bool ProcessInput(string input, bool apply, ref string outcome)
		{
			if (string.IsNullOrEmpty(input))
			{
				return false;
			}
			List<string> words = new List<string>(input.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			if (words.Count == 0)
			{
				return false;
			}
			foreach (string key in Keys)
			{
				if (string.Equals(key, words[0], StringComparison.OrdinalIgnoreCase))
				{
					words.RemoveAt(0);
					return ProcessInputOnceKeyFound(words, apply, ref outcome);
				}
			}
			return false;
		}

		public override string ToString()
		{
			return FormDisplayString();
		}

		/// <summary>The layout options of the interpretter's size.</summary>
		public GUILayoutOption[] GetOptions()
		{
			List<GUILayoutOption> options = new List<GUILayoutOption>();
			if (PrescribedWidth != null)
			{
				options.Add(GUILayout.Width(PrescribedWidth.Pixels));
			}
			if (PrescribedHeight != null)
			{
				options.Add(GUILayout.Height(PrescribedHeight.Pixels));
			}
			if (PrescribedMinWidth != null)
			{
				options.Add(GUILayout.MinWidth(PrescribedMinWidth.Pixels));
			}
			if (PrescribedMinHeight != null)
			{
				options.Add(GUILayout.MinHeight(PrescribedMinHeight.Pixels));
			}
			return options.ToArray();
		}
	}
}
