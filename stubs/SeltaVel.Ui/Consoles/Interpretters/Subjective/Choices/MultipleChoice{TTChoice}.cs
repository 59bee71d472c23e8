// Replacement for the framework's MultipleChoice, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices
{
	/// <summary>One of several named choices about a subject.</summary>
	public class MultipleChoice<T, TChoice> : SubjectiveInterpretter<T>
	{
		public IVS<string, T> Name;

		public readonly Dictionary<string, TChoice> Choices;

		public Action<T, TChoice> Choose;

		public Func<T, TChoice, string> ChoiceText;

		public Func<T, TChoice> Current;

		public Func<TChoice, TChoice, bool> AreEqual;

		public MultipleChoice(T subject, IVS<string, T> name, IVS<IToolTip, T> toolTip, Dictionary<string, TChoice> choices, Action<T, TChoice> choose, Func<T, TChoice, string> choiceText, Func<T, TChoice> current, Func<TChoice, TChoice, bool> areEqual, params string[] keys) : base(subject, toolTip, keys)
		{
			Name = name;
			Choices = choices ?? new Dictionary<string, TChoice>();
			Choose = choose;
			ChoiceText = choiceText;
			Current = current;
			AreEqual = areEqual;
		}

		/// <summary>Whether the choice is the subject's current one.</summary>
		public bool IsChosen(T subject, TChoice choice)
		{
			return Current != null && AreEqual != null && AreEqual(Current(subject), choice);
		}

		/// <summary>Makes the named choice.</summary>
		public bool Select(string choiceName)
		{
			TChoice choice;
			if (!Choices.TryGetValue(choiceName, out choice))
			{
				return false;
			}
			if (Choose != null)
			{
				Choose(Subject, choice);
			}
			return true;
		}

		protected override bool ProcessInputOnceKeyFound(List<string> wordsInInputExcludingKey, bool apply, ref string outcome)
		{
			if (wordsInInputExcludingKey.Count == 0 || !Choices.ContainsKey(wordsInInputExcludingKey[0]))
			{
				return false;
			}
			if (apply)
			{
				Select(wordsInInputExcludingKey[0]);
			}
			outcome = FormDisplayString();
			return true;
		}

		protected override string FormDisplayString()
		{
			string name = Name == null ? "" : Name.GetFromSubject(Subject);
			foreach (KeyValuePair<string, TChoice> choice in Choices)
			{
				if (IsChosen(Subject, choice.Value))
				{
					return name + " " + choice.Key;
				}
			}
			return name;
		}
	}
}
