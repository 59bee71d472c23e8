// Replacement for the framework's IPopup, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>A pop-up window shown over everything until it is answered.</summary>
	public interface IPopup
	{
		string Title { get; }

		bool Finished { get; }
	}
}
