// Replacement for the framework's ITreeSelectorGuiElement, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.TreeSelection
{
	/// <summary>A tree view of folders and files as other code sees it.</summary>
	public interface ITreeSelectorGuiElement
	{
		bool HasSelection { get; }

		string SelectedName { get; }

		void Refresh();

		void ClearSelection();

		bool SelectIfExists(string name);

		void OnGui(Rect rect);
	}
}
