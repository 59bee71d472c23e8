// Replacement for the framework's PopupConfirmation, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>A yes/no question; the answer goes to the action.</summary>
	public class PopupConfirmation : PopupAbstract
	{
		public readonly string Message;

		public readonly string YesText;

		public readonly string NoText;

		private readonly Action<bool> _answer;

		public PopupConfirmation(string title, string message, Action<bool> answer, string yesText = "Yes", string noText = "No") : base(title)
		{
			Message = message ?? "";
			_answer = answer;
			YesText = yesText;
			NoText = noText;
		}

		public void Answer(bool yes)
		{
			Finished = true;
			if (_answer != null)
			{
				_answer(yes);
			}
		}
	}
}
