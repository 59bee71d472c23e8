// Replacement for the framework's GuiPopUp, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>Holds the pop-ups waiting to be answered, the first one shown.</summary>
	public class GuiPopUp
	{
		public static GuiPopUp Instance { get; } = new GuiPopUp();

		public readonly List<IPopup> Popups = new List<IPopup>();

		public bool InUse
		{
			get
			{
				Popups.RemoveAll(p => p.Finished);
				return Popups.Count > 0;
			}
		}

		public IPopup Current
		{
			get { return InUse ? Popups[0] : null; }
		}

		public void Add(IPopup popup)
		{
			if (popup != null)
			{
				Popups.Add(popup);
			}
		}
	}
}
