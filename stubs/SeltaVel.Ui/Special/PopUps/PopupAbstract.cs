// Replacement for the framework's PopupAbstract, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>Base of the pop-ups: a title and whether it has been answered.</summary>
	public abstract class PopupAbstract : IPopup
	{
		protected PopupAbstract(string title)
		{
			Title = title ?? "";
		}

		public string Title { get; }

		public bool Finished { get; protected set; }

		public bool DarkenBackground = true;

		/// <summary>Closes the pop-up unanswered.</summary>
		public virtual void Close()
		{
			Finished = true;
		}
	}
}
