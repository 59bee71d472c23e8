// Replacement for the framework's TextInput, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts
{
	/// <summary>A text box about a subject: the text is read from it and written back, cleaned and checked first.</summary>
	public class TextInput<T> : SubjectiveInterpretter<T>
	{
		public IVS<string, T> Text;

		public IVS<string, T> Label;

		public Action<T, string> Set;

		public IVS<string, T> Description;

		public Func<string, string> Clean;

		public Func<T, string, string> Check;

		public ISizing PrescribedWidthForLabel;

		public string FocusName { get; private set; }

		public TextInput(T subject, IVS<string, T> text, IVS<string, T> label, IVS<IToolTip, T> toolTip, Action<T, string> set, IVS<string, T> description = null, Func<string, string> clean = null, Func<T, string, string> check = null, params string[] keys) : base(subject, toolTip, keys)
		{
			Text = text;
			Label = label;
			Set = set;
			Description = description;
			Clean = clean;
			Check = check;
		}

		public TextInput(T subject, Func<T, string> text, Func<T, string> label, Func<T, IToolTip> toolTip, Action<T, string> set, Func<T, string> description = null, Func<string, string> clean = null, Func<T, string, string> check = null, params string[] keys)
			: this(subject, M.m(text), M.m(label), toolTip == null ? null : M.m(toolTip), set, description == null ? null : M.m(description), clean, check, keys)
		{
		}

		public TextInput(T subject, IVS<string, T> text, string label, string toolTip, Action<T, string> set)
			: this(subject, text, M.m<T>(label), M.m<T>(new ToolTip(toolTip)), set)
		{
		}

		public static TextInput<T> Quick(T subject, IVS<string, T> text, string label, IToolTip toolTip, Action<T, string> set)
		{
			return new TextInput<T>(subject, text, M.m<T>(label), M.m<T>(toolTip), set);
		}

		public static TextInput<T> Quick(T subject, Func<T, string> text, string label, IToolTip toolTip, Action<T, string> set)
		{
			return Quick(subject, M.m(text), label, toolTip, set);
		}

		/// <summary>Puts the keyboard focus on this box under the given control name.</summary>
		public void FocusUs(string controlName)
		{
			FocusName = controlName;
		}

		/// <summary>Writes text to the subject: cleaned, then written unless the check gives a complaint.</summary>
		public string Enter(string text)
		{
			string cleaned = Clean != null ? Clean(text) : text;
			string complaint = Check != null ? Check(Subject, cleaned) : null;
			if (string.IsNullOrEmpty(complaint) && Set != null)
			{
				Set(Subject, cleaned);
			}
			return complaint;
		}

		protected override bool ProcessInputOnceKeyFound(List<string> wordsInInputExcludingKey, bool apply, ref string outcome)
		{
			string text = string.Join(" ", wordsInInputExcludingKey);
			outcome = apply ? Enter(text) ?? text : text;
			return true;
		}

		protected override string FormDisplayString()
		{
			return Text == null ? "" : Text.GetFromSubject(Subject);
		}
	}
}
