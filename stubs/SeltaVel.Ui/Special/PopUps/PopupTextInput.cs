// Replacement for the framework's PopupTextInput, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>Asks for a text; the cleaned text and whether it was accepted go to the action.</summary>
	public class PopupTextInput : PopupAbstract
	{
		public readonly string Message;

		public string Text;

		public readonly string AcceptText;

		private readonly Action<string, bool> _answer;

		public int CharacterCount = 100;

		public Func<string, string> CleanAction;

		public PopupTextInput(string title, string message, string text, string acceptText, Action<string, bool> answer) : base(title)
		{
			Message = message ?? "";
			Text = text ?? "";
			AcceptText = acceptText;
			_answer = answer;
		}

		public void Answer(string text, bool accepted)
		{
			string cleaned = CleanAction != null ? CleanAction(text ?? "") : text ?? "";
			if (cleaned.Length > CharacterCount)
			{
				cleaned = cleaned.Substring(0, CharacterCount);
			}
			Text = cleaned;
			Finished = true;
			if (_answer != null)
			{
				_answer(cleaned, accepted);
			}
		}
	}
}
