// Replacement for the framework's PopupInfo, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>A message with an OK button.</summary>
	public class PopupInfo : PopupAbstract
	{
		public readonly string Message;

		public PopupInfo(string title, string message) : base(title)
		{
			Message = message ?? "";
		}

		public void Ok()
		{
			Finished = true;
		}
	}
}
